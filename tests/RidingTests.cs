/*
 * Runs riding jobs on the city scene built by DeerHost's Scene, whose State gives the deer's
 * DSTATE. Input comes by key, button, attached pad stick and axis. Several facts edit CarPrefab,
 * the first entry of VehicleManager's city vehicle list, before pressing Mount, so the copy
 * spawned under Vehicles carries the edits. Getting off is expected to deactivate that copy and
 * lift it 1000 up, while the parked car reappears where the ride ended, with the ridden mesh. Most
 * facts end by requiring EngineHost.Errors to be empty.
 */
using InControl;
using MalbersAnimations;
using MalbersAnimations.HAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DeerHost;

/// <summary>
/// Riding jobs on the city scene: boarding a parked car, driving and ramming,
/// creature mounts, the robot's HUD and the zebra, the segway.
/// </summary>
public class RidingTests : HostTest
{
    // The rideable prefab the parked car turns into, and where spawned vehicles go.
    static GameObject CarPrefab => SingletonSerializedMonoBehaviour<VehicleManager>.Instance.CityVehicleList[0];
    /// <summary>
    /// Parent of spawned vehicles: facts read the ridden car as its first child and count its
    /// children.
    /// </summary>
    static Transform Vehicles => SingletonMonoBehaviour<SpawnParentManager>.Instance.Parent_Vehicles;

    /// <summary>
    /// Attaches a fresh InControl device whose left stick a fact can set and whose vibration it can
    /// read.
    /// </summary>
    static InputDevice Pad()
    {
        var pad = new InputDevice("Pad");
        InControl.InputManager.AttachDevice(pad);
        return pad;
    }

    /// <summary>
    /// The deer's visible mesh, expected hidden while riding and shown again afterwards.
    /// </summary>
    static SkinnedMeshRenderer DeerMesh(CityScene.Parts s) => s.Deer.transform.Find("Deer/DeerMesh").GetComponent<SkinnedMeshRenderer>();

    /// <summary>
    /// Four vertices on the local x and z axes; vertex 0, at (1, 0, 0), is the one the rock dents.
    /// </summary>
    static Mesh Quad() => new Mesh { vertices = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 2), new Vector3(0, 0, -2) } };

    [Fact]
    public void MountSwapsTheParkedCarForTheVehicleAndBackWithItsDents()
    {
        CityScene.Parts s = Scene();
        // The prefab: a body to be hit, two mesh variants, a deformer; the parked car: its mesh and a door.
        GameObject prefab = CarPrefab;
        // The box reaches x plus and minus 1, so its right face at x 1 is where the rock strikes.
        prefab.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        prefab.AddComponent<DVehicleDeformer>();
        var meshes = new GameObject("Meshes").transform;
        meshes.SetParent(prefab.transform, false);
        for (int i = 0; i < 2; i++)
        {
            var variant = new GameObject("Mesh" + i);
            variant.transform.SetParent(meshes, false);
            variant.AddComponent<MeshFilter>().sharedMesh = Quad();
        }
        EngineHost.SetField(prefab.GetComponent<DVehicleController>(), "meshTransform", meshes);
        var parkedMesh = s.Car.gameObject.AddComponent<MeshFilter>();
        parkedMesh.sharedMesh = Quad();
        EngineHost.SetField(s.Car, "meshFilter", parkedMesh);
        // meshIndex 1 picks the second variant, so the ridden car shows Mesh1 and hides Mesh0.
        EngineHost.SetField(s.Car, "meshIndex", 1);
        var door = new GameObject("Door").transform;
        door.SetParent(s.Car.transform, false);
        EngineHost.SetField(s.Car.gameObject.AddComponent<VehiclePostionSetter>(), "Targets", new System.Collections.Generic.List<Transform> { door });
        EngineHost.Step();
        // The door moves after the first frame; getting off is expected to put it back at its
        // parent's origin.
        door.localPosition = new Vector3(1, 0, 0);

        MenuHost.Press("Mount");

        Assert.Equal(DSTATE.Ride, State);
        Assert.False(s.Car.gameObject.activeSelf);
        Assert.False(DeerMesh(s).enabled);
        Transform car = Vehicles.GetChild(0);
        Assert.True(car.GetComponent<DVehicle>().isRiding);
        Assert.False(car.Find("Meshes/Mesh0").gameObject.activeSelf);
        Assert.True(car.Find("Meshes/Mesh1").gameObject.activeSelf);
        // The rider is expected half a unit above the car's Seat.
        CityHost.Near(car.Find("Seat").position + Vector3.up / 2, s.Deer.DRiderScript.transform.position);
        EngineHost.Step(60);
        // VehicleCamZs: 4 for Other.
        CityHost.Near(-4, s.Deer.transform.Find("CameraRig/CamPivot").localPosition.z);

        // Driving 5 m ahead (20 m/s for a quarter second).
        EngineHost.HoldKey(KeyCode.W);
        EngineHost.Step(15);
        EngineHost.ReleaseKey(KeyCode.W);
        Vector3 pose = car.position;
        // Allows some lag: more than 4 of the 5 metres.
        Assert.True(pose.z > 4);

        // A rock thrown at the car's right side dents the shown mesh near (1, 0, 0).
        var rock = new GameObject("Rock");
        // The rock's 0.2 box, centred at 1.05, already reaches 0.95, inside the car's face at 1,
        // and moves inward at 10 metres a second.
        rock.transform.position = car.position + new Vector3(1.05f, 0, 0);
        rock.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        var body = rock.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(-10, 0, 0);
        EngineHost.Step(2);
        Object.Destroy(rock);
        Vector3[] dented = car.Find("Meshes/Mesh1").GetComponent<MeshFilter>().mesh.vertices;
        // Vertex 0 started at x 1, so a value under 0.9 means it has been pushed in.
        Assert.True(dented[0].x < 0.9f);

        MenuHost.Press("Mount");

        Assert.Equal(DSTATE.Normal, State);
        Assert.True(s.Car.gameObject.activeSelf);
        Assert.False(car.gameObject.activeSelf);
        Assert.False(car.GetComponent<DVehicle>().isRiding);
        // The ridden copy is parked 1000 above where it stopped, and the parked car takes that
        // spot with the dented vertices.
        CityHost.Near(pose + Vector3.up * 1000, car.position);
        CityHost.Near(pose, s.Car.transform.position);
        Assert.Equal(dented, parkedMesh.mesh.vertices);
        CityHost.Near(Vector3.zero, door.localPosition);
        Assert.True(DeerMesh(s).enabled);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RidingNeedsTheTriggerAndTheNormalOrHumanForm()
    {
        CityScene.Parts s = Scene();
        Vector3 parked = s.Car.transform.position;

        // Fifty away, the car's trigger is out of reach, so Mount leaves the deer in Normal.
        s.Car.transform.position = new Vector3(50, 0, 0);
        EngineHost.Step();
        MenuHost.Press("Mount");
        Assert.Equal(DSTATE.Normal, State);

        s.Car.transform.position = parked;
        EngineHost.Step();
        // In ragdoll, Mount is ignored and no vehicle is spawned.
        s.Head.ActivateRagDoll();
        MenuHost.Press("Mount");
        Assert.Equal(DSTATE.Ragdoll, State);
        Assert.Equal(0, Vehicles.childCount);

        s.Head.DisactivateRagDoll();
        // The human form lasts while Human is held.
        EngineHost.HoldButton("Human");
        EngineHost.Step();
        Assert.Equal(DSTATE.Human, State);
        // A car without a ram (the optional special hit collider) is ridden too.
        CarPrefab.GetComponent<DVehicle>().dHitColliderSpecial = null;
        MenuHost.Press("Mount");
        Assert.Equal(DSTATE.Ride, State);
        // Exactly one vehicle exists, spawned by this mount.
        Assert.Equal(1, Vehicles.childCount);
        EngineHost.Step();
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AVehicleSpawnedOutsideRideDestroysItself()
    {
        // Spawned by the scene's 8:01 schedule, within UpdateManager's pass.
        GameObject car = null;
        // The schedule listener instantiates the prefab straight under Vehicles, without any
        // mount.
        CityScene.Build().Clock.scheduler[0].callMethod.AddListener(() => car = Object.Instantiate(CarPrefab, Vehicles));
        Assert.True(CityHost.StepUntil(() => TimeManager.Minute == 2));
        // is not null checks that the C# reference was set, while == null uses Unity's equality,
        // which is true once the object is destroyed.
        Assert.True(car is not null && car == null);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheStickDrivesTheCarWhichRamsWhenFast()
    {
        CityScene.Parts s = Scene();
        InputDevice pad = Pad();
        MenuHost.Press("Mount");
        Transform car = Vehicles.GetChild(0);
        DHitColliderSpecial ram = car.GetComponent<DVehicle>().dHitColliderSpecial;
        // Half a stick: 10 m/s, not above half of full throttle (20); the ram stays off and passes the police car.
        s.Enemy.transform.position = car.position + new Vector3(0, -0.25f, 4);
        pad.LeftStick.Set(new Vector2(0, 0.5f));
        EngineHost.Step(30);
        Assert.False(ram.IsActive);
        // Vibration is expected as stick over 20 plus 0.01: 0.5 over 20 plus 0.01 is 0.035 here,
        // and 1 over 20 plus 0.01 is 0.06 at full stick.
        CityHost.Near(0.5f / 20 + 0.01f, pad.LeftVibration);
        Assert.Equal(100, s.Enemy.HP);

        // Ahead again, short of the wall: the ram's one cooldown would skip a hit within 0.1 s of the wall's.
        s.Enemy.transform.position = car.position + new Vector3(0, -0.25f, 4);
        pad.LeftStick.Set(new Vector2(0, 1));
        EngineHost.Step(2);
        Assert.True(ram.IsActive);
        CityHost.Near(0.06f, pad.LeftVibration);
        Assert.True(CityHost.StepUntil(() => s.Enemy.HP < 100, 120));
        // Exactly one 10-point hit lands.
        Assert.Equal(90, s.Enemy.HP);

        // Steering right turns the car clockwise.
        pad.LeftStick.Set(new Vector2(1, 0));
        EngineHost.Step(30);
        // Clockwise seen from above means a growing yaw in Unity's left-handed axes.
        Assert.True(car.eulerAngles.y > 10);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AMountTriggerLetsTheRiderMountJumpAndAttack()
    {
        CityScene.Parts s = Scene();
        Rider3rdPerson rider = s.Deer.DRiderScript.Rider3rdPersonScript;
        EngineHost.SetField(s.Hitbox.gameObject.AddComponent<DMountChecker>(), "rider", rider);
        var horse = new GameObject("Horse");
        horse.AddComponent<Animal>();
        horse.AddComponent<Animator>();
        horse.AddComponent<Rigidbody>().isKinematic = true;
        var seat = new GameObject("Seat");
        seat.transform.SetParent(horse.transform, false);
        var montura = seat.AddComponent<Mountable>();
        var canBeMounted = new System.Collections.Generic.List<bool>();
        // Records each value OnCanBeMounted sends: true on entering, then false on leaving.
        montura.OnCanBeMounted.AddListener(canBeMounted.Add);
        var trigger = new GameObject("MountTrigger");
        trigger.transform.SetParent(seat.transform, false);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        var mountTrigger = trigger.AddComponent<MountTriggers>();

        // Entering registers the mount, leaving clears it.
        horse.transform.position = new Vector3(0, 1, 0);
        EngineHost.Step();
        Assert.Same(montura, rider.Montura);
        Assert.Same(mountTrigger, rider.MountTrigger);
        horse.transform.position = new Vector3(-10, 0, 0);
        EngineHost.Step();
        Assert.Null(rider.Montura);
        Assert.Equal(new[] { true, false }, canBeMounted);

        horse.transform.position = new Vector3(0, 1, 0);
        EngineHost.Step();
        MenuHost.Press("Mount");
        Assert.True(rider.IsRiding);
        MenuHost.Press("Jump");
        Assert.True(horse.GetComponent<Animator>().GetBool("Jump"));
        // Nothing in the scripts sets Ride for a creature mount; the attack is routed only in Ride.
        s.Deer.CurrentSTATE.SetValueIfNotEqual(DSTATE.Ride);
        MenuHost.Press("Attack");
        Assert.True(horse.GetComponent<Animator>().GetBool("Attack"));

        // Leaving the trigger while riding keeps the mount.
        horse.transform.position = new Vector3(-10, 0, 0);
        EngineHost.Step();
        Assert.Same(montura, rider.Montura);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RidingTheRobotShowsItsHudWithSpeedAndTarget()
    {
        CityScene.Parts s = Scene();
        InputDevice pad = Pad();
        GameObject robo = CarPrefab;
        // The prefab becomes a robot with a hitbox point before mounting, so the spawned copy
        // carries both.
        EngineHost.SetField(robo.GetComponent<DVehicle>(), "vehicleType", VehicleType.Robo);
        var hitboxPoint = new GameObject("HitboxPoint").transform;
        hitboxPoint.SetParent(robo.transform, false);
        EngineHost.SetField(robo.GetComponent<DVehicle>(), "dHitBoxTransform", hitboxPoint);
        UIAnimation target = s.UI.TargetRobo;
        var meter = target.gameObject.AddComponent<Image>();
        EngineHost.SetField(target.gameObject.AddComponent<RoboSpeedMeter>(), "speedMeter", meter);
        // A maxSpeed of 10: a quarter stick, 5 metres a second, should fill the meter halfway.
        EngineHost.SetField(target.GetComponent<RoboSpeedMeter>(), "maxSpeed", 10f);
        target.gameObject.AddComponent<RoboTargetRotate>();
        // With the camera's yaw at 30, the target is expected at 30 minus 90 plus 360, which is
        // 300 degrees.
        Camera.main.transform.rotation = Quaternion.Euler(0, 30, 0);

        MenuHost.Press("Mount");
        Assert.True(target.gameObject.activeSelf);
        Assert.True(s.UI.RoboButton.gameObject.activeSelf);

        // A quarter stick: 5 m/s against maxSpeed 10.
        pad.LeftStick.Set(new Vector2(0, 0.25f));
        EngineHost.Step(10);
        CityHost.Near(0.5f, meter.fillAmount);
        CityHost.Near(Camera.main.transform.eulerAngles.y - 90 + 360, target.transform.eulerAngles.y);

        pad.LeftStick.Set(Vector2.zero);
        // The stick is released before getting off, and both HUD pieces are expected to hide
        // again.
        MenuHost.Press("Mount");
        Assert.False(target.gameObject.activeSelf);
        Assert.False(s.UI.RoboButton.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheZebraRunsFasterWhileRidden()
    {
        Scene();
        GameObject zebra = CarPrefab;
        EngineHost.SetField(zebra.GetComponent<DVehicle>(), "vehicleType", VehicleType.Zebra);
        var skin = new GameObject("Skin");
        skin.transform.SetParent(zebra.transform, false);
        Animator animator = skin.AddComponent<Animator>();
        EngineHost.SetField(skin.AddComponent<ZebraSkin>(), "animator", animator);

        MenuHost.Press("Mount");
        // The spawned copy's animator sits on its Skin child.
        Animator ridden = Vehicles.GetChild(0).GetComponentInChildren<Animator>();
        // Animator speed is expected at 2 while ridden and back at 1 after getting off.
        Assert.Equal(2f, ridden.speed);
        MenuHost.Press("Mount");
        Assert.Equal(1f, ridden.speed);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SegwayTiresTurnWithTheAxesAndTheBodyLeans()
    {
        Transform left = null, right = null, body = null;
        // The setup callback makes each part a child of the ride and stores it in the ride's field
        // of the same name.
        MenuHost.Make<SegwayRide>("Segway", ride =>
        {
            Transform Part(string name)
            {
                var part = new GameObject(name);
                part.transform.SetParent(ride.transform, false);
                EngineHost.SetField(ride, name, part);
                return part.transform;
            }
            (left, right, body) = (Part("tire_l"), Part("tire_r"), Part("segwayBody"));
        });

        // Full forward and half right on the input axes, for one step of 1/60 s.
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.SetAxis("Horizontal", 0.5f);
        EngineHost.Step(1, 1f / 60);

        // 1000 °/s: (1 ± 0.5) / 60 s.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 25, 0), left.localRotation) < 0.01f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 1000f / 120, 0), right.localRotation) < 0.01f);
        // The body's expected lean is compared as a whole rotation, within 0.01 degrees.
        Assert.True(Quaternion.Angle(Quaternion.Euler(-180, 70, 90), body.localRotation) < 0.01f);
    }
}

