/*
 * Exercises the city's prop components in isolation on rigidbodies made by Body. Each fact steps
 * the engine, usually with a fixed 0.02 s or 0.03 s delta, and compares velocities, rotations,
 * positions, timer text and counts of spawned copies with values worked out in the comments.
 * Gravity is off on these bodies, so a push reads straight from velocity as force times delta over
 * mass. The last fact alone builds the whole city scene and waits for its opening cutscene to
 * restore time before testing the camera-relative effects.
 */
using System.Linq;
using Exploder;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The city's props: physics pushes, movers, spawners and effects, shaders.</summary>
public class PropsTests : HostTest
{
    // A body of the given mass, without gravity and drag, each at its own place so that none touch.
    static Rigidbody Body(string name, float x, float mass = 1)
    {
        var body = CityHost.Add<Rigidbody>(name, new Vector3(x, 0, 0));
        // Gravity is off so each expected velocity comes from one push alone. Angular drag is zero
        // so the top's spin adds up exactly, step by step.
        body.useGravity = false;
        body.angularDrag = 0;
        body.mass = mass;
        return body;
    }

    /// <summary>
    /// Adds the component on the body's own object and returns it, so a test can set its fields
    /// inline.
    /// </summary>
    static T On<T>(Rigidbody body) where T : Component => body.gameObject.AddComponent<T>();

    [Fact]
    public void PushesMoveTheirBodiesAsTheyCompute()
    {
        Rigidbody floating = Body("Floating", 0), gravity = Body("Gravity", 10), center = Body("Center", 20), rocket = Body("Rocket", 30);
        Rigidbody fast = Body("Fast", 40), ball = Body("Ball", 50, 2);
        On<Floating>(floating);
        // Unity gravity is back on for this body, yet after one 0.02 s step the expected velocity
        // is 0.1 up, which is 5 times 0.02: only the local gravity of 5 shows.
        On<GravityController>(gravity).localGravity = new Vector3(0, 5, 0);
        gravity.useGravity = true;
        // forceUp 10 on mass 1 over 0.02 s gives the 0.2 upward velocity checked below; the centre
        // of mass is expected to drop to -0.2.
        CityScene.Set(On<CenterOfMass>(center), "forceUp", 10f);
        var rocketForce = On<RocketForce>(rocket);
        rocketForce.partcile = CityHost.Add<ParticleSystem>("Flame");
        rocket.transform.parent = CityHost.Add<PuppetMaster>("Puppet").transform;
        // With W held, the test expects the flame playing, the PuppetMaster parent dead and the
        // rocket moving 0.2 up; once W is released, neither the flame nor the death remains.
        rocketForce.head = CityHost.Obj("Head", new Vector3(30, 1, 0)).transform;
        // 150 along z for a body listed in the limiter: after one step its speed is expected at
        // 100.
        fast.velocity = new Vector3(0, 0, 150);
        CityScene.Set(CityHost.Add<SpeedLimitter>("Limiter"), "RigidbodyList", new[] { fast });
        On<BoxCollider>(ball);
        // The trampoline's box top at -0.4 overlaps the ball's bottom at -0.5 from the start, yet
        // the push shows only after the second step.
        CityHost.Add<BoxCollider>("Trampoline", new Vector3(50, -0.9f, 0)).gameObject.AddComponent<Trampoline>();
        EngineHost.HoldKey(KeyCode.W);

        EngineHost.Step(1, 0.02f);
        // Buoyancy at y 0: gravity x min(-1.2, 0 - 1), plus a push of 1 to the right.
        CityHost.Near(new Vector3(1, 9.81f * 1.2f, 0) * 0.02f, floating.velocity);
        CityHost.Near(new Vector3(0, 0.1f, 0), gravity.velocity);
        Assert.Equal(new Vector3(0, -0.2f, 0), center.centerOfMass);
        CityHost.Near(new Vector3(0, 0.2f, 0), center.velocity);
        CityHost.Near(new Vector3(0, 0.2f, 0), rocket.velocity);
        Assert.True(rocketForce.partcile.isPlaying && rocketForce.puppetMaster.state == PuppetMaster.State.Dead);
        CityHost.Near(new Vector3(0, 0, 100), fast.velocity);
        EngineHost.Step(1, 0.02f);
        // 100 x mass 2 up, as a force on a body of mass 2.
        CityHost.Near(new Vector3(0, 2, 0), ball.velocity);

        EngineHost.ReleaseAll();
        EngineHost.Step(1, 0.02f);
        Assert.False(rocketForce.partcile.isPlaying || rocketForce.puppetMaster.state == PuppetMaster.State.Dead);
    }

    [Fact]
    public void SleeperSleepsAfterFiveSecondsAndTheBombBlowsAfterFifteen()
    {
        Rigidbody sleepy = Body("Sleeper", 0);
        var sleeper = On<RigidbodySleep>(sleepy);
        var bomb = On<BombBall>(Body("Bomb", 20));
        bomb.timerText = CityHost.Add<Text>("Timer");
        bomb.explosion = CityHost.Prefab("Explosion");
        var puppet = CityHost.Add<PuppetMaster>("Npc");
        Rigidbody hip = Body("Hip", 22);
        hip.transform.SetParent(puppet.transform);
        bomb.bombPoint = new[] { hip };

        // 290 frames fall just short of the sleeper's five seconds, so the body is still awake.
        EngineHost.Step(290);
        Assert.False(sleepy.IsSleeping());
        EngineHost.Step(10);
        // After 300 frames (five seconds at 60 a second), the fifteen-second bomb shows 10.00
        // left, with two decimals.
        Assert.Equal("10.00", bomb.timerText.text);
        EngineHost.Step(10);
        // The sleeper component removes itself once the body sleeps; a destroyed Unity object
        // compares equal to null.
        Assert.True(sleeper == null);
        Assert.True(sleepy.IsSleeping());

        // Brings the total to 900 frames, fifteen seconds: 310 plus 590.
        EngineHost.Step(10 * 60 - 10);
        Assert.Equal("0.00", bomb.timerText.text);
        Assert.True(bomb == null);
        // Blowing up kills the PuppetMaster that owns the hip in bomb.bombPoint.
        Assert.Equal(PuppetMaster.State.Dead, puppet.state);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
        // 2 units away: 2 x 10000 as a force on a body of mass 1.
        Assert.Equal(2 * 10000 * 0.02f, hip.velocity.x, 2);
    }

    [Fact]
    public void MoversTurnAndTravelAsTheyCompute()
    {
        // A main camera is needed: the log from the first step must name it.
        CityHost.MainCamera();
        var rotor = CityHost.Add<HeliRotor>("Rotor");
        var rod = CityHost.Add<IronRod>("Rod");
        var forward = CityHost.Add<SimpleForward>("Bus");
        forward.speed = new Vector3(0, 0, 2);
        forward.transform.rotation = Quaternion.Euler(0, 90, 0);
        var tracker = CityHost.Add<SmoothTracker>("Tracker");
        tracker.m_target = CityHost.Obj("Target", new Vector3(10, 0, 0)).transform;
        var title = CityHost.Add<TitleHeadMove>("TitleHead");
        EngineHost.MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        var fly = CityHost.Add<Animator>("Bird");
        fly.gameObject.AddComponent<Fly>();
        CityHost.Add<Testes>("Testes");

        Assert.Contains("Name:Main Camera", CityHost.Log(() => EngineHost.Step(1, 0.02f)));
        CityHost.NoErrors();
        // 6 degrees of yaw in 0.02 s is 300 degrees a second for the rotor. The rod turns 3.6
        // degrees about each axis, 180 degrees a second.
        CityHost.Near(Quaternion.Euler(0, 6, 0), rotor.transform.rotation);
        CityHost.Near(Quaternion.Euler(3.6f, 3.6f, 3.6f), rod.transform.rotation);
        // The speed (0, 0, 2) is local. With a 90-degree yaw, local forward is +x, so the bus
        // moves 2 times 0.02, which is 0.04, along x.
        CityHost.Near(new Vector3(0.04f, 0, 0), forward.transform.position);
        // Spring: (10 x 5) x 0.5 x 0.02 = 0.5; toward the mouse at depth 2: (2 x 5) x 0.02 = 0.2.
        CityHost.Near(new Vector3(0.5f, 0, 0), tracker.transform.position);
        CityHost.Near(new Vector3(0, 0, 0.2f), title.transform.position);
        Assert.True(fly.GetBool("isFlying"));
    }

    [Fact]
    public void TopSpinsOnlyNearAndSeenAndWayPointsLeadOn()
    {
        Camera camera = CityHost.MainCamera();
        Rigidbody top = Body("Top", 0);
        On<RoundPlay>(top);
        // A torque of 100 x 0.02 adds 0.04 a step; the first step runs before the first update stops it.
        EngineHost.Step(6, 0.02f);
        Assert.Equal(0.04f, top.angularVelocity.y, 4);
        top.SendMessage("OnBecameVisible");
        EngineHost.Step(5, 0.02f);
        // Only four of these five steps add 0.04 (0.04 plus 4 times 0.04 gives 0.2), since the
        // change shows one step late, as in the first run.
        Assert.Equal(0.2f, top.angularVelocity.y, 4);
        camera.transform.position = new Vector3(30, 0, 0);
        EngineHost.Step(5, 0.02f);
        // Moving the camera 30 away stops the spin again, one step late: a single further 0.04
        // gives 0.24.
        Assert.Equal(0.24f, top.angularVelocity.y, 4);

        WayPoint a = CityHost.Add<WayPoint>("A"), b = CityHost.Add<WayPoint>("B"), lonely = CityHost.Add<WayPoint>("Lonely");
        // A leads on to B or to the dead end Lonely, and B leads back only to A. Lonely has no
        // next point, and the start-up log names it.
        a.NextPoint = new[] { b, lonely };
        b.NextPoint = new[] { a };
        lonely.NextPoint = new WayPoint[0];
        var marker = a.gameObject.AddComponent<MeshRenderer>();
        string log = CityHost.Log(() => EngineHost.Step());
        // A waypoint's own renderer is expected to be switched off after the first step.
        Assert.False(marker.enabled);
        Assert.Equal("Next Point Not Set Lonely", log.Trim());
        // Twenty picks from A, arriving from B, all give Lonely: the point just left is passed
        // over while another exists.
        Assert.All(Enumerable.Range(0, 20), _ => Assert.Same(lonely, a.GetNext(b)));
        // B's only next point is A, so A is returned even though the walker came from A.
        Assert.Same(a, b.GetNext(a));
    }

    [Fact]
    public void AnimatedPlayersCircleTheChairAndGiraffesAttackNowAndThen()
    {
        GameObject group = CityHost.Obj("Players");
        var puppet = CityHost.Add<PuppetMaster>("Puppet", default, group.transform);
        var animator = CityHost.Add<Animator>("Player", new Vector3(5, 0, 0), group.transform);
        var player = animator.gameObject.AddComponent<ChairGamePlayer>();
        player.chair = CityHost.Obj("Chair").transform;
        player.puppet = puppet.gameObject.AddComponent<BehaviourPuppet>();
        var giraffe = CityHost.Add<Animator>("Giraffe");
        giraffe.gameObject.AddComponent<GiraffeFight>();

        EngineHost.Step();
        Assert.True(animator.GetBool("isWalking"));
        // Walking circles the chair at one degree a frame: the player at radius 5 ends at (5, 0,
        // 0) turned one degree about y.
        CityHost.Near(Quaternion.Euler(0, 1, 0) * new Vector3(5, 0, 0), player.transform.position);
        puppet.state = PuppetMaster.State.Dead;
        EngineHost.Step();
        // With the puppet dead, the player holds its place.
        CityHost.Near(Quaternion.Euler(0, 1, 0) * new Vector3(5, 0, 0), player.transform.position);
        puppet.state = PuppetMaster.State.Alive;
        player.start = true;
        Vector3 before = player.transform.position;
        EngineHost.Step(1, 0.02f);
        Assert.True(animator.GetBool("isRunning") && !animator.GetBool("isWalking"));
        // After start the player runs 0.06 in a 0.02 s step, a speed of 3.
        Assert.Equal(0.06f, Vector3.Distance(before, player.transform.position), 4);

        int attacks = 0;
        // Over 600 frames, each attack must switch on from off, and between two and five starts
        // are expected.
        for (int i = 0; i < 600; i++)
        {
            bool wasOn = giraffe.GetBool("attack");
            EngineHost.Step();
            if (giraffe.GetBool("attack"))
            {
                Assert.False(wasOn);
                attacks++;
            }
        }
        Assert.InRange(attacks, 2, 5);
    }

    [Fact]
    public void DoorOpensOnEntryAndClosesASecondAfterItOpenedOnceLeft()
    {
        var door = CityHost.Add<BoxCollider>("Door");
        door.isTrigger = true;
        Transform bone = CityHost.Obj("DoorBone").transform;
        bone.localRotation = Quaternion.Euler(0, 0, -90);
        CityScene.Set(door.gameObject.AddComponent<DoorOpener>(), "doorBoneTra", bone);
        Rigidbody walker = Body("Walker", 0);
        On<BoxCollider>(walker);

        // The walker starts inside the trigger for 18 frames, then leaves. 24 frames later the
        // bone has turned to 120 degrees of yaw.
        EngineHost.Step(18);
        walker.position = new Vector3(10, 0, 0);
        EngineHost.Step(24);
        CityHost.Near(Quaternion.Euler(0, 120, -90), bone.localRotation);
        // Still open 84 frames in, though the walker left at 18; 48 frames after that, the door is
        // shut.
        EngineHost.Step(42);
        CityHost.Near(Quaternion.Euler(0, 120, -90), bone.localRotation);
        EngineHost.Step(48);
        CityHost.Near(Quaternion.Euler(0, 0, -90), bone.localRotation);
        // Staying past the delay keeps the door open until the walker leaves.
        walker.position = Vector3.zero;
        // Staying 120 frames, two seconds, keeps the door open; after leaving, it closes within 48
        // frames.
        EngineHost.Step(120);
        CityHost.Near(Quaternion.Euler(0, 120, -90), bone.localRotation);
        walker.position = new Vector3(10, 0, 0);
        EngineHost.Step(48);
        CityHost.Near(Quaternion.Euler(0, 0, -90), bone.localRotation);
    }

    /// <summary>
    /// Counts live instances by the (Clone) suffix that Unity gives to copies made with
    /// Instantiate.
    /// </summary>
    static int Copies(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    [Fact]
    public void SpawnersMakeTheirCopiesOnTime()
    {
        var birth = CityHost.Add<BirthChild>("Mother");
        birth.prefab = CityHost.Prefab("Child");
        var gun = CityHost.Add<GunFire>("Gun");
        var machineGun = CityHost.Add<MichinGun>("MachineGun");
        // The machine gun faces +x, so its bullets fly along x; their prefabs lose gravity so the
        // velocity can be compared flat.
        machineGun.transform.rotation = Quaternion.Euler(0, 90, 0);
        foreach (var prefab in new[] { gun.bulletEffect = CityHost.Prefab("Shell"), machineGun.bulletEffect = CityHost.Prefab("Bullet") })
        {
            prefab.AddComponent<Rigidbody>().useGravity = false;
        }
        var touch = CityHost.Add<BoxCollider>("Touch", new Vector3(20, 0, 0));
        touch.isTrigger = true;
        CityScene.Set(touch.gameObject.AddComponent<TouchAndEffect>(), "effectObj", CityHost.Prefab("Spark"), "targetTag", "Player");
        // Both boxes overlap the touch box, the player's from 20.3 and the stranger's up to 19.7;
        // only the tagged player should spawn a spark.
        Rigidbody player = Body("Player", 20.8f), stranger = Body("Stranger", 19.2f);
        On<BoxCollider>(player).tag = "Player";
        On<BoxCollider>(stranger);
        EngineHost.HoldKey(KeyCode.W);

        // At 0.03 s a frame: a child every fourth frame, a bullet at once and every 0.5 s after.
        EngineHost.Step(40, 0.03f);
        // 40 frames of 0.03 s is 1.2 s: ten children, and bullets at 0, 0.5 and 1.0 s.
        Assert.Equal(10, Copies("Child"));
        // Holding W alone spawns no shell from GunFire.
        Assert.Equal(0, Copies("Shell"));
        Assert.Equal(3, Copies("Bullet"));
        Assert.All(Object.FindObjectsOfType<Rigidbody>().Where(b => b.name == "Bullet(Clone)").Take(2),
            b => CityHost.Near(new Vector3(3000 * 0.02f, 0, 0), b.velocity));
        // 20.3 is the player box's near face, inside the touch box's far edge at 20.5.
        Assert.Equal(new Vector3(20.3f, 0, 0), Object.FindObjectsOfType<Transform>().Single(t => t.name == "Spark(Clone)").position);
    }

    [Fact]
    public void ChildrenAreChosenAtRandomAndExplodersBlowUpAtStart()
    {
        var switcher = CityHost.Add<ModelSwitcher>("Models");
        var hider = CityHost.Add<RandomActiveChildren>("Crowd");
        for (int i = 0; i < 100; i++)
        {
            CityHost.Obj("Model", default, switcher.transform);
            CityHost.Obj("Person", default, hider.transform);
        }
        // A switcher with no children must start without error, which the empty Errors list
        // confirms.
        CityHost.Add<ModelSwitcher>("Empty");
        var wreck = CityHost.Add<DestroyOnStart>("Wreck");
        EngineHost.Step();

        Assert.Single(switcher.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        // About half the crowd is hidden; 35 to 65 of 100 leaves room for the random draw.
        Assert.InRange(hider.transform.Cast<Transform>().Count(t => !t.gameObject.activeSelf), 35, 65);
        Assert.Equal(new Vector4(1, 1, 1, 1), wreck.GetComponent<ExploderOption>().CrossSectionUV);
        // The wreck's exploder option is expected to get a CrossSectionUV of all ones, and its
        // object to be deactivated.
        Assert.False(wreck.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EffectsAndShadersFollowTheCameraTheDeerAndContacts()
    {
        CityScene.Parts scene = CityScene.Build();
        // The opening cutscene stops the time for a while.
        EngineHost.Step();
        Assert.True(CityHost.StepUntil(() => Time.timeScale == 1));
        Transform camera = Camera.main.transform;
        var fade = CityHost.Add<TransparentShaderController>("Ghost", default, camera);
        // Half a unit in front of the camera, the skin is expected at alpha 0.5; at 2 units it
        // returns to plain white.
        fade.transform.localPosition = new Vector3(0, 0, 0.5f);
        var skin = CityHost.Add<SkinnedMeshRenderer>("Skin", default, fade.transform);
        skin.sharedMaterial = new Material((Shader)null);
        CityScene.Set(fade, "smeshRenderer", skin);
        // The material is shared, so the position the component writes can be read back from this
        // same object.
        var shared = new Material((Shader)null);
        var organs = CityHost.Add<MeshRenderer>("Organs", new Vector3(50, 0, 0));
        organs.sharedMaterial = shared;
        // The shader takes Target's (1, 2, 3) normally and Damaged's (4, 5, 6) once the scene's
        // hitbox is invincible.
        CityScene.Set(organs.gameObject.AddComponent<PosToShader>(), "positionTargetTransform", CityHost.Obj("Target", new Vector3(1, 2, 3)).transform,
            "positionTargetTransform_Damaged", CityHost.Obj("Damaged", new Vector3(4, 5, 6)).transform, "RendererList", new[] { organs });
        Rigidbody fly = Body("Fly", 100);
        On<BoxCollider>(fly);
        On<FlyEffect>(fly);
        // The wall's box overlaps the fly's from 100.3 to 100.5, and the clap is expected at
        // 100.4, the middle of that overlap.
        CityHost.Add<BoxCollider>("Wall", new Vector3(100.8f, 0, 0));

        EngineHost.Step(4);
        Assert.Equal(0.5f, skin.material.GetColor("_Color").a, 4);
        Assert.Equal(new Vector4(1, 2, 3, 0), shared.GetVector("_ObjectPosition"));
        ParticleSystem clap = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "Effect_Clap(Clone)");
        Assert.True(clap.isPlaying);
        CityHost.Near(new Vector3(100.4f, 0, 0), clap.transform.position);

        fade.transform.localPosition = new Vector3(0, 0, 2);
        scene.Hitbox.IsInvincible = true;
        // Ten units from the wall the contact ends, and the clap is expected to stop.
        fly.position = new Vector3(110, 0, 0);
        EngineHost.Step(4);
        Assert.Equal(Color.white, skin.material.color);
        Assert.Equal(new Vector4(4, 5, 6, 0), shared.GetVector("_ObjectPosition"));
        Assert.False(clap.isPlaying);
    }
}
