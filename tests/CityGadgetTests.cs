/*
 * Checks assorted gadgets on small hand-built scenes: the cow pushed by keys and its milk, the
 * milk-powered flight and the pusher, the switches that call the robot, the neck rope, step-up,
 * the UFO beam, the developing area and the animator state hooks. Body and Trigger make
 * gravity-free box bodies and trigger boxes, so the velocities in the asserts come only from the
 * code under test, and City builds the whole city scene and waits out its opening cutscene. Input
 * comes from EngineHost.HoldKey and ReleaseAll, and Step takes a frame count and, where given, a
 * frame length.
 */
using System.Collections.Generic;
using Obi;
using RootMotion.Dynamics;
using ThirdPersonEngineController;
using UnityEngine;
using Xunit;

/// <summary>The cow's milk, the robot switches, the neck rope, step-up, the UFO, the
/// developer boundary, the animator state hooks.</summary>
public class CityGadgetTests : HostTest
{
    /// <summary>
    /// Gravity off and no angular drag, so a body's velocities come only from the pushes being
    /// checked and keep their value between frames.
    /// </summary>
    static Rigidbody Body(string name, Vector3 position, Transform parent = null)
    {
        var body = CityHost.Add<BoxCollider>(name, position, parent).gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.angularDrag = 0;
        return body;
    }

    static BoxCollider Trigger(string name, Vector3 position, Transform parent = null)
    {
        var box = CityHost.Add<BoxCollider>(name, position, parent);
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Returns the built city only once Time.timeScale is back at 1, so callers start in normal
    /// time.
    /// </summary>
    static CityScene.Parts City()
    {
        CityScene.Parts scene = CityScene.Build();
        // The opening cutscene stops the time for a while.
        EngineHost.Step();
        Assert.True(CityHost.StepUntil(() => Time.timeScale == 1));
        return scene;
    }

    [Fact]
    public void StickPushesAndTurnsTheCowWhileItSpraysMilk()
    {
        // The main camera sets the directions the keys push in.
        CityHost.MainCamera();
        Rigidbody cow = Body("Cow", Vector3.zero);
        var special = CityHost.Add<DHitColliderSpecial>("Special", default, cow.transform);
        var spray = CityHost.Add<ParticleSystem>("Milk");
        var moo = CityHost.Add<AudioSource>("Moo");
        CityScene.Set(cow.gameObject.AddComponent<CowMilkController>(), "rig", cow, "forceMode", ForceMode.VelocityChange,
            "force", 50f, "force_r", 50f, "milk", spray, "randomizer", moo.gameObject.AddComponent<ETFXPitchRandomizer>());
        cow.GetComponent<DVehicle>().dHitColliderSpecial = special;
        // One frame at 0.02 s before any key is held.
        EngineHost.Step(1, 0.02f);

        EngineHost.HoldKey(KeyCode.W);
        EngineHost.HoldKey(KeyCode.D);
        EngineHost.Step(2, 0.02f);
        // Camera up and right, 50 x 0.02 each.
        Assert.Equal(new Vector3(1, 1, 0), cow.velocity);
        Assert.Equal(new Vector3(0, 1, 0), cow.angularVelocity);
        Assert.True(spray.isPlaying && special.IsActive && moo.isPlaying);
        Assert.InRange(moo.pitch, 0.9f, 1.1f);
        EngineHost.ReleaseAll();
        EngineHost.Step(2, 0.02f);
        Assert.False(spray.isPlaying || special.IsActive);
        // The velocity still rises from (1,1,0) to (2,2,0) across the two frames after release,
        // one more push of 50 x 0.02 per axis, and then holds on the gravity-free body; spray and
        // special collider are already off.
        Assert.Equal(new Vector3(2, 2, 0), cow.velocity);
    }

    [Fact]
    public void MilkThrowsTheLimpCowAlongItsNozzleAndPushesBodiesAway()
    {
        var puppet = CityHost.Add<PuppetMaster>("Puppet");
        // A milking every 3 s that pushes for 2 s, with force 2 along the one nozzle from Top at
        // the origin to Tip at (0,0,1).
        var fly = CityHost.Add<MilkFly>("Cow");
        fly.moveByPhysics = true;
        fly.puppet = puppet;
        fly.body = Body("Body", Vector3.zero);
        fly.milkIntervalMin = fly.milkIntervalMax = 3;
        fly.pushMilkTime = 2;
        fly.chikubis = new[] { new MilkFly.Chikubi { top = CityHost.Obj("Top").transform, angle = CityHost.Obj("Tip", Vector3.forward).transform } };
        fly.forces = new[] { 2f };
        fly.particles = new[] { CityHost.Add<ParticleSystem>("Spray") };
        Trigger("Pusher", new Vector3(20, 0, 0)).gameObject.AddComponent<MilkPusher>();
        var npc = CityHost.Add<PuppetMaster>("Npc");
        Rigidbody pushed = Body("Pushed", new Vector3(20.5f, 0, 0), npc.transform);

        // 183 frames, just past 3 s, have started the milk while the puppet is still alive and the
        // body at 20.5 is untouched.
        EngineHost.Step(183);
        Assert.Equal(Vector3.zero, pushed.velocity);
        Assert.True(fly.particles[0].isPlaying && puppet.state == PuppetMaster.State.Alive);
        // A second later the puppet is dead, so the cow flies limp.
        EngineHost.Step(60);
        Assert.Equal(PuppetMaster.State.Dead, puppet.state);
        // (0,0,1) x 2 x (5 - 0) = 10 a second, for 2 s; dead 2 s more.
        EngineHost.Step(120);
        Assert.False(fly.particles[0].isPlaying);
        // z velocity 20 after 2 s at 10 a second; it holds through the next 2 s on the
        // gravity-free body while the puppet comes back to life.
        Assert.Equal(20f, fly.body.velocity.z, 0);
        EngineHost.Step(120);
        Assert.Equal(PuppetMaster.State.Alive, puppet.state);
        Assert.Equal(20f, fly.body.velocity.z, 0);

        // Any key: 0.5 away from the pusher x 300.
        EngineHost.HoldKey(KeyCode.W);
        // The pushed body sits 0.5 from the pusher inside its trigger and stays still until a key
        // is held; then the NPC's puppet goes dead and the body gains 0.5 x 300 x 0.02 = 3 along
        // x.
        EngineHost.Step(2, 0.02f);
        Assert.Equal(PuppetMaster.State.Dead, npc.state);
        Assert.Equal(0.5f * 300 * 0.02f, pushed.velocity.x, 3);
    }

    [Fact]
    public void PressingEverySwitchCallsTheRobotOnceAndItStaysAfterAReload()
    {
        City();
        GameObject robo = CityHost.Obj("Robo");
        var switches = new List<Switch>();
        for (int i = 0; i < 2; i++)
        {
            switches.Add(Trigger("Switch", new Vector3(100 + 10 * i, 0, 0)).gameObject.AddComponent<Switch>());
        }
        var key = switches[0].gameObject.AddComponent<SwitchKey>();
        CityScene.Set(CityHost.Add<SwitchCallRobo>("RoboCaller"), "robo", robo, "Switches", switches);
        EngineHost.Step();
        Assert.False(robo.activeSelf);
        // SwitchKey moves its switch onto the DeerHitCollider layer.
        Assert.Equal(LayerMask.NameToLayer("DeerHitCollider"), key.gameObject.layer);

        // A kinematic stone placed on a switch presses it; with only the first pressed, 120 frames
        // later the robot is not yet saved as called.
        Body("Stone", new Vector3(100, 0, 0)).isKinematic = true;
        EngineHost.Step(120);
        Assert.False(ES3.Load(SaveKeyUtility.Robo, false));
        Body("Stone", new Vector3(110, 0, 0)).isKinematic = true;
        // Pressing the second saves the call within 61 frames and stops time with timeScale 0.
        EngineHost.Step(61);
        Assert.True(ES3.Load(SaveKeyUtility.Robo, false));
        Assert.Equal(0f, Time.timeScale);

        // After Reset a new inactive robot, with one unpressed switch, is shown within 120 frames
        // because of the saved call.
        EngineHost.Reset();
        robo = CityHost.Obj("Robo");
        robo.SetActive(false);
        CityScene.Set(CityHost.Add<SwitchCallRobo>("RoboCaller"), "robo", robo, "Switches", new[] { CityHost.Add<Switch>("Switch") });
        EngineHost.Step(120);
        Assert.True(robo.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NeckRopeFollowsItsLengthWhileShown(bool obiOn)
    {
        var setting = ScriptableObject.CreateInstance<DEEEERSettingScriptable>();
        setting.IsObiOn = obiOn;
        CityScene.Set(CityHost.Add<ScriptableObjectManager>("Data"), "dEEEERSetting", setting);
        var rope = CityHost.Add<ObiRope>("Rope");
        rope.gameObject.AddComponent<ObiRopeCursor>();
        var renderer = rope.gameObject.AddComponent<MeshRenderer>();
        var hook = CityScene.Set(rope.gameObject.AddComponent<DeerHook>(), "hLength", 2f);
        EngineHost.Step();
        // With Obi off the hook's object is deactivated; with it on, the rope starts hidden with
        // its renderer off and rest length 0, though hLength is 2.
        Assert.Equal(obiOn, hook.gameObject.activeSelf);
        Assert.Equal(obiOn, !renderer.enabled && rope.restLength == 0);
        if (obiOn)
        {
            // MeshShow and ChangeLength(3) take effect after a frame, showing the rope at length
            // 3; MeshHide then hides it again with length 0.
            hook.MeshShow();
            hook.ChangeLength(3);
            EngineHost.Step();
            Assert.True(renderer.enabled && rope.restLength == 3);
            hook.MeshHide();
            EngineHost.Step();
            Assert.False(renderer.enabled || rope.restLength != 0);
        }
    }

    /// <summary>
    /// The character is lifted only while W is held and the StepUpChild probe is clear of the step:
    /// with the probe at y = 5 it rises to 1.4, with it at the step's own height 0.3 it stays at 0.
    /// </summary>
    [Theory]
    [InlineData(true, 5f, 1.4f)]
    [InlineData(false, 5f, 0f)]
    [InlineData(true, 0.3f, 0f)]
    public void StepUpLiftsAMovingCharacterOntoAStep(bool moving, float childY, float liftedY)
    {
        var character = CityHost.Add<ThirdPersonEngine>("Character");
        character.isGrounded = true;
        character.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var child = Trigger("StepUpChild", new Vector3(0, childY, 0), character.transform).gameObject.AddComponent<StepUpChild>();
        CityScene.Set(Trigger("StepUp", Vector3.up, character.transform).gameObject.AddComponent<StepUp>(),
            "stepUpChild", child, "layerMask", new LayerMask { value = 1 << 8 });
        // The step is the only collider on layer 8, the one layer in StepUp's mask.
        CityHost.Add<BoxCollider>("Step", new Vector3(0, 0.3f, 0)).gameObject.layer = 8;
        if (moving)
        {
            EngineHost.HoldKey(KeyCode.W);
        }
        // Nothing moves in the first 11 frames; the lift shows in the 30 after.
        EngineHost.Step(11);
        Assert.Equal(0f, character.transform.position.y);
        EngineHost.Step(30);
        Assert.Equal(liftedY, character.transform.position.y, 4);
    }

    /// <summary>
    /// Each part gets its own NPC and PuppetMaster, tagged as given, and State reads that puppet
    /// through the part's root.
    /// </summary>
    static Rigidbody NpcPart(string tag, float x)
    {
        var npc = CityHost.Add<NPCRoot>("Npc");
        CityHost.Add<PuppetMaster>("Puppet", default, npc.transform);
        Rigidbody part = Body("Part", new Vector3(x, 0, 0), npc.transform);
        part.tag = tag;
        return part;
    }

    static PuppetMaster.State State(Rigidbody part) => part.transform.root.GetComponentInChildren<PuppetMaster>().state;

    [Fact]
    public void UfoBeamLiftsGrabbableNpcsLimpAndLetsThemGo()
    {
        var ufo = CityHost.Add<UFO>("UFO");
        ufo.body = CityHost.Obj("Saucer", new Vector3(0, 20, 0), ufo.transform);
        ufo.beam = Trigger("Beam", Vector3.zero, ufo.transform).gameObject.AddComponent<UFOBeam>();
        ufo.beam.beamScale = Vector3.one * 4;
        ufo.beam.gravitationPoint = ufo.body.transform;
        Rigidbody part = NpcPart("Grabbable", 0), other = NpcPart("Untagged", 0.4f);

        // The Grabbable part at the beam's centre is lifted: on its first rising frame its puppet
        // is dead and its velocity is straight up at 300 x 0.02 = 6.
        Assert.True(CityHost.StepUntil(() => part.velocity.y > 0));
        Assert.Equal(PuppetMaster.State.Dead, State(part));
        Assert.Equal(new Vector3(0, 300 * 0.02f, 0), part.velocity);
        // It comes alive again once above the beam's collider, while the Untagged part at x = 0.4
        // is neither moved nor made limp.
        Assert.True(CityHost.StepUntil(() => State(part) == PuppetMaster.State.Alive));
        Assert.True(part.position.y > ufo.beam.GetComponent<Collider>().bounds.max.y);
        Assert.True(other.velocity == Vector3.zero && State(other) == PuppetMaster.State.Alive);

        // Steps to frame 300 however many frames StepUntil took; the beam has then reached its
        // beamScale of 4 and the saucer 30 x 5 = 150 degrees about z.
        EngineHost.Step(300 - Time.frameCount);
        CityHost.Near(Vector3.one * 4, ufo.beam.transform.localScale);
        Assert.Equal(30f * 5, ufo.body.transform.localEulerAngles.z, 0);
    }

    [Fact]
    public void DeveloperFollowsTheDeerOutsideTheAreaAndALostDeerGoesBackToStart()
    {
        CityScene.Parts scene = City();
        Transform hitbox = scene.Hitbox.transform;
        // The area is centred 25 units along x from the deer's hitbox and scaled to 40; the
        // developer starts at its centre with a child figure.
        var area = CityHost.Add<DevelopingArea>("Area", hitbox.position + new Vector3(25, 0, 0));
        area.transform.localScale = Vector3.one * 40;
        GameObject developper = CityHost.Obj("Developper", area.transform.position);
        Transform figure = CityHost.Obj("Figure", area.transform.position, developper.transform).transform;
        CityScene.Set(area, "developper", developper.transform);

        EngineHost.Step(600);
        Assert.True(scene.UI.DevelopperComment.gameObject.activeSelf);
        // After 600 frames the comment shows, the developer stands 2 units on the -x side of the
        // hitbox and the figure is turned 90 degrees about y.
        CityHost.Near(hitbox.position + new Vector3(-2, 0, 0), developper.transform.position, 0.01f);
        CityHost.Near(new Vector3(0, 90, 0), figure.localEulerAngles);
        // Moving the area to 10 units from the hitbox hides the comment within a frame.
        area.transform.position = hitbox.position + new Vector3(10, 0, 0);
        EngineHost.Step();
        Assert.False(scene.UI.DevelopperComment.gameObject.activeSelf);
        // A deer 300 units from the area is put back at (0,1,0) within a frame.
        scene.Deer.transform.position = area.transform.position + new Vector3(300, 0, 0);
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 1, 0), scene.Deer.transform.position);
    }

    [Fact]
    public void AnimatorStatesCallTheirEventsAndEndAttacks()
    {
        City();
        var hooks = ScriptableObject.CreateInstance<AnimStateBehavior>();
        var calls = new List<string>();
        hooks.EnterEvents.AddListener(() => calls.Add("enter"));
        hooks.UpdateEvents.AddListener(() => calls.Add("update"));
        hooks.ExitEvents.AddListener(() => calls.Add("exit"));
        var animator = CityHost.Add<Animator>("Fighter");
        var fist = CityHost.Add<BoxCollider>("Fist", default, animator.transform);
        CityScene.Set(animator.gameObject.AddComponent<Fighter>(), "hitCollider", fist.gameObject.AddComponent<HitCollider>());

        // Calls the three hooks directly, in Unity's enter, update, exit order, and captures what
        // they log; the exit hook writes the line the Contains check finds.
        string log = CityHost.Log(() =>
        {
            hooks.OnStateEnter(animator, default, 0);
            hooks.OnStateUpdate(animator, default, 0);
            hooks.OnStateExit(animator, default, 0);
        });
        Assert.Equal(new[] { "enter", "update", "exit" }, calls);
        Assert.Contains("起き上がるよ", log);
        var attack = ScriptableObject.CreateInstance<AttackStateMachineBehaviour>();
        // The attack behaviour's exit turns off the Fighter's hit collider, the Fist box.
        attack.OnStateExit(animator, default, 0);
        Assert.False(fist.enabled);
        // On an Animator with no Fighter the exit must not throw, since any exception would fail
        // the test.
        attack.OnStateExit(CityHost.Add<Animator>("Plain"), default, 0);
    }
}
