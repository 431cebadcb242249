/*
 * Drives the menu components one fact at a time. Objects are built with MenuHost, frames are
 * advanced with EngineHost.Step, and input is fed with MenuHost.Press. State is then read from the
 * components and from static members such as SelectableButtonManager.CurrentButtonIndex,
 * MenuManager.IsOpen, Time.timeScale and Cursor.visible. Because that state is static and changes
 * with every press, each fact's assertions depend on the exact order of its presses and steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    // The cursor wraps both ways with sound 0, OK fires the button, closing unregisters.
    [Fact]
    public void CursorWrapsAndOkFiresTheSelectedButton()
    {
        // Only clips[0] is checked later. The five one-shots at the end match the five presses:
        // two downs, one down, one up and Jump.
        AudioSource source = MenuHost.Sound(out AudioMixer _, out AudioClip[] clips);
        MenuHost.Make<SelectableButtonManager>();
        int chosen = -1;
        var marks = new GameObject[3];
        var buttons = new SelectableButton[3];
        for (int i = 0; i < 3; i++)
        {
            // Copies i so each listener stores its own index. Capturing the loop variable directly
            // would leave every listener with its final value, 3.
            int index = i;
            var choosed = new UnityEvent();
            choosed.AddListener(() => chosen = index);
            // Each button gets its own mark object, kept in marks so the current selection can be
            // read back through activeSelf.
            buttons[i] = MenuHost.Make<SelectableButton>("selectedMark", marks[i] = new GameObject(), "ChoosedEvent", choosed);
        }
        SelectableButtonParent parent = MenuHost.Panel(buttons);
        EngineHost.Step();
        parent.SetActive(true);
        parent.SetActive(true); // opening again registers the buttons once
        // Only the first mark is lit, so the cursor starts at index 0.
        Assert.Equal(new[] { true, false, false }, marks.Select(m => m.activeSelf));

        MenuHost.Press(KeyCode.DownArrow, 2);
        Assert.Equal(2, SelectableButtonManager.CurrentButtonIndex);
        MenuHost.Press(KeyCode.DownArrow);
        // With three buttons, index 2 plus one wraps to 0. Had the second SetActive registered the
        // buttons again, there would be six entries and this press would land on 3.
        Assert.Equal(0, SelectableButtonManager.CurrentButtonIndex);
        MenuHost.Press(KeyCode.UpArrow);
        // Up from 0 wraps to the last index, 2, and only that button's mark is lit.
        Assert.Equal(new[] { false, false, true }, marks.Select(m => m.activeSelf));
        MenuHost.Press("Jump");
        // Jump acts as OK here. It invokes button 2's ChoosedEvent, whose listener wrote its
        // captured index.
        Assert.Equal(2, chosen);
        Assert.Equal(Enumerable.Repeat(clips[0], 5), EngineHost.OneShots(source));

        parent.SetActive(false);
        // Closing sets the CanvasGroup alpha to 0 and leaves the manager reporting no registered
        // buttons.
        Assert.Equal((0f, false), (parent.GetComponent<CanvasGroup>().alpha, SelectableButtonManager.ExistButtons()));
    }

    // From the city scene the host plays, Menu pauses and resumes the game.
    [Fact]
    public void MenuPausesAndResumesTheCity()
    {
        CityScene.Parts city = CityScene.Build();
        // Runs 120 frames of the city scene before checking that the menu guide shows and the zone
        // button is hidden.
        EngineHost.Step(120);
        Assert.True(city.UI.MenuGuid.gameObject.activeSelf);
        Assert.False(city.UI.ZoneButton.gameObject.activeSelf);

        MenuHost.Press("Menu");
        // A single press both stops time and hides the guide, before any further frame runs.
        Assert.Equal((0f, true, false), (Time.timeScale, MenuManager.IsOpen, city.UI.MenuGuid.gameObject.activeSelf));
        EngineHost.Step(10); // input is off for 0.1 s, then the cursor is freed
        Assert.True(Cursor.visible);
        MenuHost.Press("Menu");
        EngineHost.Step(10);
        Assert.Equal((1f, false, false), (Time.timeScale, MenuManager.IsOpen, Cursor.visible));
    }

    // The title panels swap, the version is shown, the credits keep their first and last.
    [Fact]
    public void TitlePanelsSwapVersionShowsAndCreditsKeepTheirEnds()
    {
        SelectableButtonParent start = MenuHost.Panel(), title = MenuHost.Panel(), delete = MenuHost.Panel();
        start.SetActive(true);
        // Only start is open at this point; the manager receives the three panels by field name.
        var manager = MenuHost.Make<TitleManager>("panel_Start", start, "panel_Title", title, "panel_DeleteData", delete);
        Text version = MenuHost.Make<VersionText>().GetComponent<Text>();
        Transform credits = new GameObject("Credits").transform;
        string[] names = { "Head", "A", "B", "C", "D", "Tail" };
        foreach (string name in names)
        {
            new GameObject(name).transform.SetParent(credits);
        }
        // With startIndex 1 and six children, the assertions require only that the first and last
        // keep their places; the middle four may move.
        MenuHost.Make<CreditsSort>("targetParent", credits, "startIndex", 1);
        // Hidden beforehand, so the true read after the step shows that start-up made the cursor
        // visible.
        Cursor.visible = false;
        EngineHost.Step();
        Assert.Equal((true, "version : " + Application.version), (Cursor.visible, version.text));
        string[] order = credits.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Equal(("Head", "Tail"), (order[0], order[5]));
        // Comparing both lists sorted checks that no credit was lost or duplicated, whatever order
        // the middle took.
        Assert.Equal(names.OrderBy(n => n), order.OrderBy(n => n));

        manager.StartTitle();
        Assert.Equal((false, true), (start.IsOpen, title.IsOpen));
        // Opening the delete panel closes title, and closing it reopens title, so the two act as a
        // swap.
        manager.ShowDeleteDataPanel(true);
        Assert.Equal((false, true), (title.IsOpen, delete.IsOpen));
        manager.ShowDeleteDataPanel(false);
        Assert.Equal((true, false), (title.IsOpen, delete.IsOpen));
    }

    // A click counts only on an opaque pixel; a scene with no EventSystem gets one.
    [Fact]
    public void ClicksPassOnOpaquePixelsAndAnEventSystemIsMadeOnce()
    {
        var texture = new Texture2D(256, 128);
        // Rows are 256 pixels wide, so i % 256 is the column: columns below 128 are opaque and the
        // rest fully transparent.
        texture.SetPixels32(Enumerable.Range(0, 256 * 128).Select(i => new Color32(255, 255, 255, (byte)(i % 256 < 128 ? 255 : 0))).ToArray());
        Image image = MenuHost.Make<Image>();
        image.sprite = Sprite.Create(texture, new Rect(0, 0, 256, 128), new Vector2(0.5f, 0.5f));
        // The 256 by 128 sprite is drawn at 200 by 100 around a centred pivot. Local x -50
        // therefore falls at a quarter of the width, column 64 (opaque), and x 50 at three
        // quarters, column 192 (transparent).
        image.rectTransform.sizeDelta = new Vector2(200, 100);
        var mask = image.gameObject.AddComponent<AlphaButtonClickMask>();
        EngineHost.Step();
        Assert.True(mask.IsRaycastLocationValid(new Vector2(-50, 0), null));
        Assert.False(mask.IsRaycastLocationValid(new Vector2(50, 0), null));

        MenuHost.Make<EventSystemChecker>();
        MenuHost.Make<EventSystemChecker>();
        // Two checkers still leave one EventSystem: Single throws on zero or on more than one.
        var system = Object.FindObjectsOfType<EventSystem>().Single();
        Assert.True(system.GetComponent<StandaloneInputModule>().forceModuleActive);
    }
}
