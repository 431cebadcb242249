/*
 * Checks how buttons, keys, mouse and pads reach the deer in the city scene. Each button is tested
 * for what it does in each state, and the checks for the opening cutscene, the menu, open settings
 * and death are tested for the order they run in. InputUtility is tested for combining keyboard,
 * mouse and pad into two sticks and button edges. The glyph UI and StickInputManager's menu
 * directions are tested against the attached pads.
 */
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static DeerHost;

/// <summary>
/// Input of the deer: DInputManager's routing and its order of checks, InputUtility's merge of
/// keyboard, mouse and pad, and the controller glyphs.
/// </summary>
public class DeerInputTests : HostTest
{
    /// <summary>
    /// Human plus Attack attacks in human form, releasing Attack clears it, and releasing Human
    /// after the animation idles returns to Normal. In Normal, two frames of Attack bring the enemy
    /// to 90 HP, Neck ragdolls the deer, Jump recovers it and Mount rides. W then moves the deer
    /// along +z with MoveInput (0, 1).
    /// </summary>
    [Fact]
    public void ButtonsDriveTheDeerByItsState()
    {
        CityScene.Parts s = Scene();
        DeeeerManager d = s.Deer;

        Hold("Human");
        Hold("Attack");
        Assert.Equal(DSTATE.Human, State);
        Assert.True(d.Animator_Human.GetBool("IsAttacking"));
        Release("Attack");
        Assert.False(d.Animator_Human.GetBool("IsAttacking"));
        s.ReturnHumanToIdle();
        Release("Human");
        Assert.Equal(DSTATE.Normal, State);

        Hold("Attack", 2);
        Assert.True(d.Animator_Normal.GetBool("IsAttacking"));
        Assert.Equal(90f, s.Enemy.HP);
        Release("Attack");
        Hold("Neck");
        Assert.Equal(DSTATE.Ragdoll, State);
        Release("Neck");
        Hold("Jump");
        Assert.Equal(DSTATE.Normal, State);
        Release("Jump");

        Hold("Mount");
        Assert.Equal(DSTATE.Ride, State);
        EngineHost.HoldKey(KeyCode.W);
        Assert.True(CityHost.StepUntil(() => DeeeerManager.DPosition.z > 1, 60));
        Assert.Equal(new Vector2(0, 1), DeeeerManager.MoveInput);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void InputChecksRunInTheirOrder()
    {
        CityScene.Parts s = Scene(1);
        // The opening cutscene takes every button; Menu skips it.
        Hold("Human");
        Assert.Equal(DSTATE.Normal, State);
        Release("Human");
        Hold("Menu");
        Release("Menu", 120);
        Assert.False(CityTimelineManager.Instance.IsTimelinePlaying());

        // Releases still count in the menu; the pause takes the rest.
        Hold("Human");
        Hold("Menu");
        Assert.True(MenuManager.IsOpen);
        Assert.Equal(0, TimeScaleManager.TimeScale);
        Release("Menu", 10);
        Release("Human");
        Assert.Equal(DSTATE.Normal, State);
        Hold("Human");
        Assert.Equal(DSTATE.Normal, State);
        Release("Human");
        Hold("Menu");
        Assert.False(MenuManager.IsOpen);
        Release("Menu", 10);

        // Open settings take Menu, which closes them instead of opening the menu.
        var settings = CityHost.Obj("Settings");
        settings.SetActive(false);
        var panel = CityHost.Add<SelectableButtonParent>("SettingsPanel", default, settings.transform);
        EngineHost.SetField(settings.AddComponent<SettingsGUIManager>(), "SettingParent", panel);
        settings.SetActive(true);
        EngineHost.Step();
        panel.SetActive(true);
        Hold("Menu");
        Assert.False(SettingsGUIManager.IsOpen || MenuManager.IsOpen);
        Release("Menu");

        // Dead: only Menu, which reloads; F1 still toggles the debug panel.
        s.Status.KillDeer();
        EngineHost.HoldKey(KeyCode.W);
        Assert.Equal(Vector2.zero, DeeeerManager.MoveInput);
        s.Deer.SetStartPosition();
        Assert.Equal((DSTATE.Normal, 0f), (State, s.Status.DeerHP));
        Hold("Human");
        Assert.Equal(DSTATE.Normal, State);
        bool debug = s.UI.DebugPanel.gameObject.activeSelf;
        EngineHost.HoldKey(KeyCode.F1);
        EngineHost.Step();
        Assert.NotEqual(debug, s.UI.DebugPanel.gameObject.activeSelf);
        EngineHost.SetResource("Prefabs/Load Canvas", CityHost.Prefab("Load Canvas"));
        Hold("Menu");
        Assert.Equal("Load Scene", SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name);
    }

    [Fact]
    public void InputUtilityMergesKeyboardMouseAndPad()
    {
        var pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        EngineHost.HoldKey(KeyCode.W);
        EngineHost.HoldKey(KeyCode.D);
        EngineHost.SetAxis("Mouse X", 5);
        pad.RightStick.Set(new Vector2(0.5f, 0.5f));
        EngineHost.Step();
        // W and D give (1, 1) without normalizing. Mouse X of 5 takes over from the pad's right
        // stick and reads as (1, 0).
        Assert.Equal(new Vector2(1, 1), InputUtility.LeftStick);
        Assert.Equal(new Vector2(1, 0), InputUtility.RightStick);

        EngineHost.SetAxis("Mouse X", 0);
        pad.LeftStick.Set(new Vector2(0.2f, 0));
        pad.LeftBumper.SetPressed(true);
        EngineHost.Step();
        // With the mouse still, the pad's sticks come through, with the right stick's y flipped:
        // (0.5, 0.5) reads (0.5, -0.5). The left bumper acts as Neck: it is down on its first
        // frame only and held after that.
        Assert.Equal(new Vector2(0.2f, 0), InputUtility.LeftStick);
        Assert.Equal(new Vector2(0.5f, -0.5f), InputUtility.RightStick);
        Assert.True(InputUtility.GetButtonDown("Neck"));
        EngineHost.Step();
        Assert.False(InputUtility.GetButtonDown("Neck"));
        Assert.True(InputUtility.GetButton("Neck"));
    }

    /// <summary>
    /// The glyph slot and sprite follow the pad type. No pad shows Keyboard, and an Xbox pad shows
    /// Xbox. Adding a PlayStation pad keeps Xbox, removing the Xbox pad shows PS, and removing all
    /// pads returns to Keyboard.
    /// </summary>
    [Fact]
    public void ControllerGlyphsShowTheSlotOfTheAttachedPadType()
    {
        new GameObject("ControllerManager").AddComponent<ControllerManager>();
        GameObject ui = CityHost.Obj("Glyphs");
        ui.SetActive(false);
        GameObject[] slots = new[] { "Keyboard", "Xbox", "PS" }.Select(n => CityHost.Obj(n, default, ui.transform)).ToArray();
        Sprite[] sprites = slots.Select(g => new Sprite { name = g.name }).ToArray();
        EngineHost.SetField(ui.AddComponent<ControllerTypeUGUI>(), "UGUIs", slots);
        Image image = ui.AddComponent<Image>();
        ControllerDropDown dropDown = ui.AddComponent<ControllerDropDown>();
        EngineHost.SetField(dropDown, "image", image);
        EngineHost.SetField(dropDown, "sprites", sprites);
        ui.SetActive(true);

        void Shows(int slot)
        {
            EngineHost.Step();
            // Exactly one slot is active, and the image shows the sprite with the same index.
            Assert.Equal(new[] { slot == 0, slot == 1, slot == 2 }, slots.Select(g => g.activeSelf));
            Assert.Equal(sprites[slot], image.sprite);
        }
        Shows(0);
        var xbox = new InputDevice("Xbox", InputDeviceStyle.XboxOne);
        InputManager.AttachDevice(xbox);
        Shows(1);
        var ps = new InputDevice("PS", InputDeviceStyle.PlayStation3);
        InputManager.AttachDevice(ps);
        Shows(1);
        InputManager.DetachDevice(xbox);
        Shows(2);
        InputManager.DetachDevice(ps);
        Shows(0);

        // Menu directions: an arrow or the D-pad once, the stick every frame it is past half.
        EngineHost.HoldKey(KeyCode.LeftArrow);
        EngineHost.Step();
        Assert.True(StickInputManager.IsPressed_LeftStick_Left);
        EngineHost.Step();
        Assert.False(StickInputManager.IsPressed_LeftStick_Left);
        InputManager.AttachDevice(ps);
        ps.DPadUp.SetPressed(true);
        // -0.6 is past half downward, so Down stays true on the next frame, while the D-pad's Up
        // lasts only one frame.
        ps.LeftStick.Set(new Vector2(0, -0.6f));
        EngineHost.Step();
        Assert.True(StickInputManager.IsPressed_LeftStick_Up && StickInputManager.IsPressed_LeftStick_Down);
        EngineHost.Step();
        Assert.True(!StickInputManager.IsPressed_LeftStick_Up && StickInputManager.IsPressed_LeftStick_Down);
    }
}
