/*
 * Builds a city scene by calling Data, Managers, Canvas, DeerObject, World and LevelManagers in
 * that order, all sharing one Parts object and two static fields. The first static field is the
 * list of top-level objects that Build later activates in order. The second is the inactive holder
 * for templates. Components are wired through Add and Set, which pass each name/value pair to
 * EngineHost.SetField. Play registers the manager container resource and two scene builders with
 * EngineHost, so that loading City runs Build. Later steps depend on earlier ones: LevelManagers
 * reuses the canvas and its TutorialPanel made by Canvas.
 */
using System.Collections.Generic;
using Cinemachine;
using EnergyBarToolkit;
using Guirao.UltimateTextDamage;
using I2.Loc;
using MalbersAnimations;
using MalbersAnimations.HAP;
using MoreMountains.HighroadEngine;
using Obi;
using RootMotion.Dynamics;
using RootMotion.FinalIK;
using ThirdPersonEngineController;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Builds in code what the city gameplay scene holds: the data assets, the managers, the UI canvas,
/// the deer with all its parts, one police enemy in reach of the deer's attack, a parked car to ride,
/// a wall to shoot the neck at and a deadly river. Every object is made inactive, its serialized
/// fields are set the way the scene sets them, and then the objects are activated in order, so Awake
/// runs as when the scene loads. Call again after EngineHost.Reset() for a fresh scene.
/// </summary>
public static class CityScene
{
    /// <summary>Handles to what the example and the tests look at or drive.</summary>
    public sealed class Parts
    {
        /// <summary>
        /// Build fills these handles step by step: Input in Managers, UI in Canvas, the deer
        /// handles in DeerObject, Enemy, Car and Wall in World, and Clock, Money and Thrill in
        /// LevelManagers.
        /// </summary>
        public DeeeerManager Deer;
        public HeadController Head;
        public DHuman Human;
        public DHitbox Hitbox;
        public DStatus Status;
        public DInputManager Input;
        public TimeManager Clock;
        public MoneyManager Money;
        public ThrillManager Thrill;
        public UIManager UI;
        public EnemyController Enemy;
        public VehicleChanger Car;
        public GameObject Wall;

        /// <summary>
        /// Plays the part of the human form's animator controller, which the Animator stand-in leaves
        /// to the host: once the attack bool is off the controller goes back to its idle state, and
        /// that state's DHumanBehaviour ends the animation.
        /// </summary>
        public void ReturnHumanToIdle()
        {
            // The human animator comes from the deer manager's Animator_Human field, which
            // DeerObject sets from the Human object's Animator.
            Animator animator = Deer.Animator_Human;
            // This does nothing unless the human animation is running and the attack bool has
            // already been released, so calling it every step is harmless.
            if (Human.IsPlayingAnim && !animator.GetBool("IsAttacking"))
            {
                // Each call makes a fresh behaviour instance and passes layer 0's current state
                // info with layer index 0.
                ScriptableObject.CreateInstance<DHumanBehaviour>().OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        /// <summary>
        /// Plays the event of the deer's attack animation, also left to the host: the attack's
        /// DHitCollider is switched on afresh, which forgets whom it hit, so each attack can hit again.
        /// </summary>
        public void PlayAttackEvent()
        {
            // Under the deer root, this code adds a DHitCollider only to the AttackCollider child,
            // so this call reaches that one.
            Deer.GetComponentInChildren<DHitCollider>().Enable();
        }
    }

    /// <summary>
    /// Top-level objects in creation order; Build activates them in this order, so
    /// ScriptableObjectManager from Data wakes first and the level managers wake last.
    /// </summary>
    static List<GameObject> roots;
    /// <summary>
    /// Parent of all templates. Its children are active themselves but inactive in the hierarchy,
    /// so they stay asleep while copies can still wake.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Starts the player on the city, as the built game does: the startup methods find the manager
    /// container's prefab, and each time the city loads it is built afresh and handed to loaded; the
    /// Load Scene holds its loader.
    /// </summary>
    public static void Play(System.Action<Parts> loaded)
    {
        // Play runs before any Build, so it cannot use Root, which needs the roots list; the
        // holder is made and deactivated by hand.
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        GameObject container = new GameObject("ManagerContainer (DontDestroy)");
        // Placed under the inactive holder, the container stays asleep, so its ManagerContainer
        // does not run until a copy is made.
        container.transform.SetParent(assets.transform, false);
        container.AddComponent<ManagerContainer>();
        EngineHost.SetResource("Prefabs/ManagerContainer (DontDestroy)", container);
        EngineHost.SetScene("Load Scene", () => new GameObject("Loader").AddComponent<SceneLoader>());
        // Every load of City builds a new scene and hands its Parts to loaded, so the callback can
        // receive more than one Parts in one run.
        EngineHost.SetScene("City", () => loaded(Build()));
        EngineHost.Start(typeof(SpawnManagerContainer).Assembly, "City");
    }

    public static Parts Build()
    {
        // A new list for each build; objects from an earlier scene are only dropped from it, not
        // destroyed here.
        roots = new List<GameObject>();
        // Templates that Instantiate copies: kept under an object that is never activated.
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // The stand-in physics moves bodies but has no contacts, so no ground could hold one up:
        // the project's gravity is off.
        Physics.gravity = Vector3.zero;
        // One Parts object is passed through every build step, and each step fills its own
        // handles.
        var p = new Parts();
        // Data comes first, so its ScriptableObjectManager is the first root and is activated
        // before any manager that reads the data assets.
        Data();
        Managers(p);
        // Canvas must run before LevelManagers, which adds its texts and images under this canvas
        // and looks up its TutorialPanel by name.
        Canvas(p);
        DeerObject(p);
        World(p);
        LevelManagers(p);
        // Activation follows creation order, so the deer wakes before the street objects and the
        // level managers.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
        return p;
    }

    // ---- data assets ----

    static void Data()
    {
        var setting = ScriptableObject.CreateInstance<DEEEERSettingScriptable>();
        // Obi is switched off in the settings even though the deer hook still gets Obi components.
        setting.IsObiOn = false;
        setting.UIActive = true;

        var attacks = ScriptableObject.CreateInstance<DeerAttackDataScriptable>();
        // The deer has a single attack: a Clap effect with 10 damage, an interval of 0 and ragdoll
        // activation on.
        attacks.AttackList.Add(new DeerAttack { effectType = EffectType.Clap, Damage = 10, DamageInterval = 0, activateRagdoll = true });

        var enemies = ScriptableObject.CreateInstance<EnemyDataScriptable>();
        // One template is shared as the dead ragdoll of both enemy entries.
        GameObject body = Prefab("PoliceBody");
        // Entry 0 is a police enemy with durability 1, and entry 1 is a non-police enemy with
        // durability 0.5.
        enemies.EnemyList.Add(Enemy(true, 1, body));
        enemies.EnemyList.Add(Enemy(false, 0.5f, body));
        // Four spawn steps, rising together in hour and in NecessaryThrill.
        enemies.EnemySpawnList = new[]
        {
            new EnemySpawn { Hour = 8, NecessaryThrill = 10 },
            new EnemySpawn { Hour = 12, NecessaryThrill = 30 },
            new EnemySpawn { Hour = 16, NecessaryThrill = 60 },
            new EnemySpawn { Hour = 20, NecessaryThrill = 100 },
        };

        var effects = ScriptableObject.CreateInstance<EffectDataScriptable>();
        // GetNames returns names in order of their values, so EffectList entry i holds the prefab
        // and clip for the i-th EffectType member.
        foreach (string name in System.Enum.GetNames(typeof(EffectType)))
        {
            GameObject particle = Prefab("Effect_" + name);
            particle.AddComponent<ParticleSystem>();
            effects.EffectList.Add(new Effect { ParticleObject = particle, SoundEffect = Clip("SE_" + name) });
        }
        // Fourteen SFX clips named SFX_0 through SFX_13, each an empty clip carrying only its
        // name.
        for (int i = 0; i < 14; i++)
        {
            effects.SFXList.Add(Clip("SFX_" + i));
        }

        var constant = ScriptableObject.CreateInstance<ConstantScriptable>();
        constant.FORCE_SMALL = 5;
        constant.FORCE_MEDIUM = 10;
        constant.FORCE_LARGE = 20;
        constant.NormalMappingWeight = 0;
        // Two resolution choices, full HD first.
        constant.Resolutions = new[] { new Vector2Int(1920, 1080), new Vector2Int(1280, 720) };

        // The field names and data assets alternate; the TV man data is a blank instance.
        Add<ScriptableObjectManager>(Root("ScriptableObjectManager"),
            "dEEEERSetting", setting, "deerAttackData", attacks, "enemyData", enemies,
            "effectData", effects, "constant", constant, "tvManData", ScriptableObject.CreateInstance<TVManData>());
    }

    /// <summary>
    /// Builds one enemy entry; the name Enemy is shared by this helper and the type it returns.
    /// </summary>
    static Enemy Enemy(bool police, float durability, GameObject deadRagdoll)
    {
        var enemy = new Enemy { IsPolice = police, Durability = durability, DeadRagdoll = deadRagdoll };
        // Every enemy gets the same single attack: Clap, 10 damage, an interval of 1.
        enemy.EnemyAttackList.Add(new EnemyAttack { effectType = EffectType.Clap, Damage = 10, DamageInterval = 1 });
        return enemy;
    }

    // ---- managers ----

    static void Managers(Parts p)
    {
        GameObject settings = Root("SettingsManager");
        // The language source sits on the same object as the settings manager that refers to it.
        Add<SettingsManager>(settings, "source", settings.AddComponent<LanguageSource>());

        GameObject sound = Root("SoundManager");
        // Each of the two one-shot pools is a single AudioSource on its own child object.
        Add<SoundManager>(sound, "audioMixer", new AudioMixer(), "audioMixer_SE", new AudioMixerGroup(),
            "pool_OneShot", Child(sound, "OneShot").AddComponent<AudioSource>(),
            "pool_OneShot_Soft", Child(sound, "OneShotSoft").AddComponent<AudioSource>());

        GameObject bgm = Root("BGMManager");
        // The music source plays at half volume from the start.
        bgm.AddComponent<AudioSource>().volume = 0.5f;
        Add<BGMManager>(bgm, "BGM_E", Clip("BGM_E"), "BGM_D", Clip("BGM_D"), "BGM_C", Clip("BGM_C"),
            "BGM_B", Clip("BGM_B"), "BGM_KOALA", Clip("BGM_KOALA"));

        p.Input = Root("DInputManager").AddComponent<DInputManager>();
        Root("TimeScaleManager").AddComponent<TimeScaleManager>();
        Root("EffectManager").AddComponent<EffectManager>();
        Root("MenuManager").AddComponent<MenuManager>();
        Root("EnemyEditorManager").AddComponent<EnemyEditorManager>();

        // Template for health bars, copied per enemy and carrying both the bar and its follower.
        GameObject bar = Prefab("HealthBar");
        bar.AddComponent<EnergyBar>();
        bar.AddComponent<EnergyBarFollowObject>();
        GameObject health = Root("HealthBarManager");
        // The text damage manager sits on the same object as the health bar manager that uses it.
        Add<HealthBarManager>(health, "healthBarPrefab", bar, "ultimateTextDamageManager", health.AddComponent<UltimateTextDamageManager>());

        GameObject zones = Root("ZoneManager");
        zones.AddComponent<ZoneManager>();
        GameObject enemyEditor = Child(zones, "CanUse_EnemyEditor");
        // The enemy editor marker starts inactive.
        enemyEditor.SetActive(false);
        // Zones is read back with GetComponent and is not added here. Other and EnemyEditor both
        // lead to City, with spawn points at x 0 and x -30; Othello's spawn point is at x 30, and
        // all three are 1 m up.
        Set(zones.GetComponent<Zones>(), "CanUse_EnemyEditor", enemyEditor, "ZoneInfos", new Dictionary<ZoneType, Zones.ZoneInfo>
        {
            { ZoneType.Other, new Zones.ZoneInfo { SceneName = "City", SpawnTransform = Child(zones, "Spawn_Other", 0, 1, 0).transform } },
            { ZoneType.Othello, new Zones.ZoneInfo { SceneName = "Othello", SpawnTransform = Child(zones, "Spawn_Othello", 30, 1, 0).transform } },
            { ZoneType.EnemyEditor, new Zones.ZoneInfo { SceneName = "City", SpawnTransform = Child(zones, "Spawn_EnemyEditor", -30, 1, 0).transform } },
        });

        GameObject vehicles = Root("VehicleManager");
        // The city has one vehicle prefab, and only VehicleType.Other has a camera distance, 4.
        Add<VehicleManager>(vehicles, "CityVehicleList", new[] { CarPrefab() },
            "VehicleCamZs", new Dictionary<VehicleType, float> { { VehicleType.Other, 4 } });
        // Spawned vehicles are placed under the Vehicles root.
        Add<SpawnParentManager>(Root("SpawnParentManager"), "Parent_Vehicles", Root("Vehicles").transform);
    }

    // The car that replaces a parked one while it is ridden; the stick drives it.
    static GameObject CarPrefab()
    {
        GameObject car = Prefab("Car");
        car.AddComponent<SolidController>();
        // The ram box is 1.5 high and centred 0.75 up, so it spans from the car's origin to 1.5 m.
        GameObject ram = Child(car, "RamCollider", 0, 0.75f, 0);
        Box(ram, new Vector3(2, 1.5f, 4.4f), true);
        // The rider sits 1 m above the car's origin.
        Add<DVehicleController>(car, "ridePosition", Child(car, "Seat", 0, 1, 0).transform);
        // DVehicle is read back with GetComponent and is not added here; its special hit collider
        // is the ram trigger.
        Set(car.GetComponent<DVehicle>(), "dHitColliderSpecial", ram.AddComponent<DHitColliderSpecial>());
        return car;
    }

    // ---- UI ----

    static void Canvas(Parts p)
    {
        // UIManager lives on the canvas, so every UI child below is under the same object that
        // holds its references.
        GameObject canvas = Root("Canvas");
        var ui = canvas.AddComponent<UIManager>();
        p.UI = ui;
        // Each UI child is made inline and handed straight to its field. FadeIn's image is a
        // separate child, FadeImage.
        Set(ui, "MenuParent", UI(canvas, "Menu").AddComponent<SelectableButtonParent>(),
            "EnemyEditorParent", UI(canvas, "EnemyEditor").AddComponent<SelectableButtonParent>(),
            "ZoneImages", new Dictionary<ZoneType, GameObject> { { ZoneType.Othello, UI(canvas, "Zone_Othello") }, { ZoneType.EnemyEditor, UI(canvas, "Zone_EnemyEditor") } },
            "ShotTargetImage", UI(canvas, "ShotTarget").AddComponent<Image>(),
            "HPBar", UI(canvas, "HPBar").AddComponent<EnergyBar>(),
            "FadeIn", Add<FadeIn>(UI(canvas, "FadeIn"), "image", UI(canvas, "FadeImage").AddComponent<Image>()),
            "CivilPanel", UI(canvas, "CivilPanel").transform,
            "CivilDeerifyTexts", new[] { UI(canvas, "CivilText_Deerify"), UI(canvas, "CivilText_Undeerify") },
            "UnequipTimer", UI(canvas, "UnequipTimer").AddComponent<ProceduralImage>());
        // Each name is both the child's name and the UIManager field it fills, so renaming one
        // means renaming the other. TutorialPanel must keep its name, because LevelManagers finds
        // it by name.
        foreach (string name in new[] { "MenuGuid", "RideButton", "GetOffButton", "HaveButton", "GetUpButton", "DiedPanel", "ZoneButton",
            "EquipButton", "UnequipButton", "DevelopperComment", "EnemyEditorVoice", "UnderDevMark", "DebugPanel", "CivilButtonsPanel",
            "TutorialPanel", "ThirilLevel", "TargetRobo", "RoboButton", "CamDistanceButton" })
        {
            Set(ui, name, UI(canvas, name).AddComponent<UIAnimation>());
        }
    }

    // ---- the deer ----

    static void DeerObject(Parts p)
    {
        // The deer root is at the world origin; the other deer objects are children of it.
        GameObject root = Root("DEEEER");
        var deer = root.AddComponent<DeeeerManager>();
        root.AddComponent<DPosition>();
        p.Deer = deer;

        // The deer's body, its pivot at the pelvis a metre above the ground: the animal the player
        // drives, its bones and the points others attach to.
        GameObject body = Child(root, "Deer");
        // The body carries the head controller together with input, steps and gravity components.
        var head = body.AddComponent<HeadController>();
        body.AddComponent<MalbersInput>();
        body.AddComponent<StepsManager>();
        // No extra gravity either (see Build).
        body.AddComponent<GravityController>();
        p.Head = head;
        // The pelvis sits at the body's origin, and every bone offset below is measured from it.
        GameObject pelvis = Child(body, "Pelvis");
        // Going down the chain, the neck is 0.3 up and 0.5 forward of the pelvis. The head is then
        // 0.6 up and 0.8 forward, and the antlers 0.9 up and 0.8 forward.
        GameObject neck = Child(pelvis, "Neck", 0, 0.3f, 0.5f);
        GameObject headBone = Child(neck, "Head", 0, 0.3f, 0.3f);
        // The head bone already has a kinematic body when the head controller's SpringJoint is
        // added to it later.
        headBone.AddComponent<Rigidbody>().isKinematic = true;
        GameObject antlers = Child(headBone, "Antlers", 0, 0.3f, 0);
        GameObject headNormal = Child(headBone, "Head_Normal");
        GameObject equipParent = Child(headNormal, "EquipParent");
        GameObject hitboxNormal = Child(body, "HitboxPoint_Normal");
        // The attack trigger is centred at y -0.2 and z 1.2 with a size of 1.2. It spans y -0.8 to
        // 0.4 and z 0.6 to 1.8 around the deer.
        GameObject attack = Child(body, "AttackCollider", 0, -0.2f, 1.2f);
        Box(attack, new Vector3(1.2f, 1, 1.2f), true);
        attack.AddComponent<DHitCollider>();
        GameObject rays = Child(body, "Rays", 0, 1, 0.5f);
        // The ray's draw distance of 20 matches the RayTo point 20 m ahead.
        Add<RaycastDraw>(Child(rays, "Ray"), "distance", 20f);
        var deerMesh = Child(body, "DeerMesh").AddComponent<SkinnedMeshRenderer>();
        var rideMesh = Child(body, "RideMesh").AddComponent<SkinnedMeshRenderer>();
        // The same mesh instance becomes the renderer's shared mesh and the head controller's
        // mesh_normal, so both refer to one object.
        var meshNormal = new Mesh { name = "Deer" };
        deerMesh.sharedMesh = meshNormal;
        GameObject hook = Child(body, "DeerHook");
        hook.AddComponent<ObiRope>();
        hook.AddComponent<ObiRopeCursor>();
        hook.AddComponent<ObiSolver>();
        hook.AddComponent<ObiCatmullRomCurve>();
        hook.AddComponent<MeshRenderer>();

        // The human form, the rider and the puppet (the physics ragdoll).
        GameObject human = Child(root, "Human");
        // The human's body is kinematic, so physics does not move it.
        human.AddComponent<Rigidbody>().isKinematic = true;
        p.Human = human.AddComponent<DHuman>();
        var tpe = human.AddComponent<ThirdPersonEngine>();
        // The third-person engine starts out marked as grounded.
        tpe.isGrounded = true;
        var humanMesh = Child(human, "HumanMesh").AddComponent<SkinnedMeshRenderer>();
        GameObject katana = Child(human, "Katana");

        GameObject rider = Child(root, "Rider");
        var dRider = rider.AddComponent<DRider>();
        var rider3rd = rider.AddComponent<Rider3rdPerson>();

        GameObject puppet = Child(root, "Puppet");
        // With mapping weight 0, the puppet starts out not mapped onto the animation.
        var puppetMaster = Add<PuppetMaster>(puppet, "mappingWeight", 0f);
        var bPuppet = puppet.AddComponent<BehaviourPuppet>();
        GameObject puppetPelvis = Child(puppet, "PuppetPelvis");
        // The puppet pelvis weighs 10 with a drag of 1; with gravity off, drag alone slows a push
        // from DAddForce.
        var pelvisBody = puppetPelvis.AddComponent<Rigidbody>();
        pelvisBody.mass = 10;
        pelvisBody.drag = 1;
        puppetPelvis.AddComponent<DAddForce>();
        GameObject puppetNeck = Child(puppetPelvis, "PuppetNeck", 0, 0.3f, 0.5f);
        // The puppet neck is kinematic, unlike the pelvis.
        puppetNeck.AddComponent<Rigidbody>().isKinematic = true;

        // The hitbox: the deer's body collider, moved onto the current form's hitbox point.
        GameObject hitboxObj = Child(root, "Hitbox");
        // The hitbox is a solid box of 0.8 by 1.2 by 1.6. Being a collider rather than a trigger,
        // it is what the other objects' triggers detect.
        Box(hitboxObj, new Vector3(0.8f, 1.2f, 1.6f), false);
        var blowOff = hitboxObj.AddComponent<DBlowOff>();
        // The human's hitbox point is 0.4 up on the human. The voice list is empty.
        var hitbox = Add<DHitbox>(hitboxObj, "HitboxPoint_Normal", hitboxNormal.transform,
            "HitboxPoint_Human", Child(human, "HitboxPoint_Human", 0, 0.4f, 0).transform, "blowOff", blowOff, "voices", new AudioClip[0]);
        var vehicleChecker = hitboxObj.AddComponent<DVehicleChecker>();
        // There is one head anchor per form: normal on the head bone, human 0.7 up, and ride 0.6
        // up and 0.4 forward on the rider. LookAt is read back with GetComponent and is not added
        // here.
        var equipChecker = Add<DEquipChecker>(hitboxObj, "EquipParent", equipParent.transform,
            "Head_Normal", headNormal.transform, "Head_Human", Child(human, "Head_Human", 0, 0.7f, 0).transform,
            "Head_Ride", Child(rider, "Head_Ride", 0, 0.6f, 0.4f).transform, "AntlersParent", antlers.transform,
            "lookAt", body.GetComponent<MalbersAnimations.Utilities.LookAt>(), "gunAnimator", Child(equipParent, "Gun").AddComponent<Animator>());
        // The grab joint is a HingeJoint 0.2 up and 0.4 forward on the human. Only the katana is
        // registered as a grab object.
        var grabChecker = Add<DGrabChecker>(hitboxObj, "joint", Child(human, "GrabJoint", 0, 0.2f, 0.4f).AddComponent<HingeJoint>(),
            "fullBody", human.AddComponent<FullBodyBipedIK>(), "GrabObjects", new Dictionary<GrabType, GameObject> { { GrabType.Katana, katana } });
        p.Hitbox = hitbox;

        // The camera rig behind the deer, with its targets per form.
        GameObject rig = Child(root, "CameraRig");
        // The camera is 1.5 up and 5 behind the rig.
        GameObject cameraObj = Child(rig, "Main Camera", 0, 1.5f, -5);
        // The MainCamera tag lets Camera.main find this camera.
        cameraObj.tag = "MainCamera";
        var camera = cameraObj.AddComponent<Camera>();
        var shake = Add<CameraShake>(cameraObj, "returnSpeed", 5f);
        var vcam = Child(rig, "VCam").AddComponent<CinemachineVirtualCamera>();
        // The starting field of view of 60 matches FOV_Normal below.
        vcam.m_Lens.FieldOfView = 60;
        GameObject camTargetNormal = Child(body, "CamTarget_Normal", 0, 0.5f, 0);
        // CamTargetController is read back from the root and is not added here. There is one
        // target parent per form, each with its own field of view: 60 normal, 70 ragdoll, 65 ride
        // and 55 human.
        Set(root.GetComponent<CamTargetController>(), "camTarget", Child(camTargetNormal, "CamTarget").transform,
            "camPivot", Child(rig, "CamPivot").transform, "VCam", vcam,
            "inNormalCamTargetParent", camTargetNormal.transform,
            "inPuppetCamTargetParent", Child(puppetPelvis, "CamTarget_Puppet").transform,
            "inRideCamTargetParent", Child(rider, "CamTarget_Ride", 0, 0.5f, 0).transform,
            "inHumanCamTargetParent", Child(human, "CamTarget_Human", 0, 0.7f, 0).transform,
            "FOVChangeSpeed", 0.5f, "FOV_Normal", 60f, "FOV_Ragdoll", 70f, "FOV_Ride", 65f, "FOV_Human", 55f);

        // Speed effects: camera lines, the human's rocket, attack box, trails and drum.
        var drum = Child(root, "Drum").AddComponent<AudioSource>();
        // SpeedEffect gets the human's third-person engine, the drum source with its start and
        // finish clips, and one trail per side.
        Add<SpeedEffect>(root, "camEffect", Child(cameraObj, "CamEffect"), "humanRocket", Child(human, "HumanRocket").AddComponent<ParticleSystem>(),
            "attackBox", Child(human, "AttackBox"), "humanTPE", tpe, "drum_Call", drum, "drum_Start", Clip("Drum_Start"), "drum_Finish", Clip("Drum_Finish"),
            "trail_R", Child(human, "Trail_R").AddComponent<TrailRenderer>(), "trail_L", Child(human, "Trail_L").AddComponent<TrailRenderer>());

        // Template for the stuck position marker.
        GameObject marker = Prefab("StuckMarker");
        // The long head target is 10 m ahead and the short one 2 m ahead, both 0.6 up. The head is
        // pulled back by 30 and forward by 20 on x.
        Set(head, "headTransform", headBone.transform, "neckTransform", neck.transform, "pelvisTransform", pelvis.transform,
            "target_long", Child(body, "Target_Long", 0, 0.6f, 10), "target_short", Child(body, "Target_Short", 0, 0.6f, 2),
            "deerHook", hook.AddComponent<DeerHook>(), "meshRenderer", deerMesh, "mesh_normal", meshNormal, "mesh_noNeck", new Mesh { name = "DeerNoNeck" },
            "bPuppet", bPuppet, "humanHeadTransform", Child(human, "HumanHead", 0, 0.7f, 0).transform,
            "spring", headBone.AddComponent<SpringJoint>(), "backAnimBuffer", new Vector3(-30, 0, 0), "frontAnimBuffer", new Vector3(20, 0, 0),
            "stuckPosiObj_original", marker);
        // The mask is one bit at the layer's index. Ignore Raycast is Unity's built-in layer 2, so
        // the mask is 4. Rays run from 1 up to 20 ahead, with a minimum point 1 ahead.
        Set(body.GetComponent<RayController>(), "ignoreLayer", (LayerMask)(1 << LayerMask.NameToLayer("Ignore Raycast")), "IgnoreTagList", new List<string> { "Player" },
            "fromTra", Child(body, "RayFrom", 0, 1, 0).transform, "toTra", Child(body, "RayTo", 0, 1, 20).transform,
            "toTra_min", Child(body, "RayToMin", 0, 1, 1).transform, "raycastDrawsParent", rays.transform, "marks", new RayController.Marks());

        // DMesh gets one skinned renderer per form and empty collider and material sets.
        Set(root.GetComponent<DMesh>(), "NormalSMRSet", new[] { deerMesh }, "RideSMRSet", new[] { rideMesh }, "HumanSMRSet", new[] { humanMesh },
            "CharacterCol", new Collider[0], "RagdollCol", new Collider[0], "AntlersMaterialSet", new Material[0]);
        // The antlers are hidden in photos.
        Set(root.GetComponent<DPhoto>(), "SelfieObj", Child(root, "Selfie"), "HideObjsInPhoto", new[] { antlers });
        // DAttack uses the attack trigger. Beams start at the head bone, and the beam and event
        // lists are empty.
        Set(root.GetComponent<DAttack>(), "InAttackCollider", attack.GetComponent<Collider>(), "BeamList", new DAttack.Beam[0],
            "beamStartTransform", headBone.transform, "neck", neck.transform, "EffectEventList", new UnityEngine.Events.UnityEvent[0]);
        Set(root.GetComponent<DPosition>(), "RiderPosiTra", Child(body, "RiderPosition", 0, 0.2f, 0).transform);
        Set(dRider, "DVehicleCheckerScript", vehicleChecker, "Rider3rdPersonScript", rider3rd);

        // A solid box of 1 by 2 by 2, handed to the deer manager as its pause collider.
        GameObject pause = Child(root, "InPauseCollider");
        Box(pause, new Vector3(1, 2, 2), false);
        var dead = Child(root, "PostProcess_Dead").AddComponent<PostProcessVolume>();
        // The death post-process volume starts switched off.
        dead.enabled = false;
        // Wires the deer manager to every part made above. The two Animators are read back with
        // GetComponent and are not added here.
        Set(deer, "HeadControllerScript", head, "DRiderScript", dRider, "DHumanScript", p.Human, "DHitboxScript", hitbox,
            "SpeedEffectScript", root.GetComponent<SpeedEffect>(), "DEquipCheckerScript", equipChecker, "DGrabCheckerScript", grabChecker,
            "CameraShakeScript", shake, "PostProcessVolume_Dead", dead, "Animator_Normal", body.GetComponent<Animator>(),
            "Animator_Human", human.GetComponent<Animator>(), "DeeeerCamera", camera, "DeeeerPuppet", puppetMaster,
            "DeeeerPuppetPelvisRigidbody", pelvisBody, "DeeeerPuppetNeckRigidbody", puppetNeck.GetComponent<Rigidbody>(),
            "inPauseCollider", pause.GetComponent<Collider>());
        // DStatus is read back from the root and is not added here.
        p.Status = root.GetComponent<DStatus>();
    }

    // ---- the street: one enemy, a parked car and a wall ----

    static void World(Parts p)
    {
        // A police car in front of the deer, inside its attack collider; kinematic, so it stays put.
        GameObject enemy = Root("PoliceCar");
        // The car box spans y 0 to 1 and z 1.5 to 2.5. It overlaps the attack trigger, which spans
        // y -0.8 to 0.4 and z 0.6 to 1.8, in y 0 to 0.4 and z 1.5 to 1.8.
        enemy.transform.position = new Vector3(0, 0.5f, 2);
        Box(enemy, Vector3.one, false);
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        // The enemy type is set to Car_Panda; the Animator is added to the same object.
        p.Enemy = Add<EnemyController>(enemy, "enemyType", EnemyType.Car_Panda, "animator", enemy.AddComponent<Animator>());
        enemy.AddComponent<EnemyHitBox>();

        // A parked car beside the deer; its ride trigger reaches the deer's hitbox.
        GameObject car = Root("ParkedCar");
        // The car sits 3 m to the side, its 1.5 m high box resting on y 0.
        car.transform.position = new Vector3(3, 0.75f, 0);
        Box(car, new Vector3(2, 1.5f, 4), false);
        car.AddComponent<Rigidbody>().isKinematic = true;
        p.Car = car.AddComponent<VehicleChanger>();
        GameObject trigger = Child(car, "RideTrigger");
        trigger.tag = "RideTrigger";
        // The ride trigger spans x -0.5 to 6.5 and z -3 to 3 around the car. It covers the deer
        // hitbox, which spans x -0.4 to 0.4 around the origin.
        Box(trigger, new Vector3(7, 2, 6), true);

        // A wall ahead, above the enemy, for the neck shot.
        p.Wall = Root("Wall");
        // The wall spans x -5 to 5, y 0 to 6 and z 11.5 to 12.5, inside the deer's 20 m ray.
        p.Wall.transform.position = new Vector3(0, 3, 12);
        Box(p.Wall, new Vector3(10, 6, 1), false);

        // The river behind the deer, deadly to enter.
        GameObject river = Root("River");
        // The river trigger spans z -10 to -6 and x -20 to 20, so backing up about 6 m enters it.
        river.transform.position = new Vector3(0, 0, -8);
        Box(river, new Vector3(40, 4, 4), true);
        river.AddComponent<DeadCollider>();
    }

    // ---- the level's managers (their Start runs after the deer's) ----

    static void LevelManagers(Parts p)
    {
        // This depends on Canvas having run, because p.UI is set there.
        GameObject canvas = p.UI.gameObject;

        GameObject time = Root("TimeManager");
        // A single schedule entry at 08:01.
        var bell = new Schedule { name = "Morning bell", hour = 8, minute = 1 };
        p.Clock = Add<TimeManager>(time, "scheduler", new List<Schedule> { bell });
        // timeDisplay is a plain field, set directly instead of through Set.
        p.Clock.timeDisplay = UI(canvas, "Time").AddComponent<Text>();

        GameObject money = Root("MoneyManager");
        GameObject coin = Prefab("Money");
        coin.AddComponent<Money>();
        var moneyManager = money.AddComponent<MoneyManager>();
        p.Money = moneyManager;
        moneyManager.moneyDisplay = UI(canvas, "Money").AddComponent<Text>();
        moneyManager.moneyIcon = UI(canvas, "MoneyIcon").transform;
        moneyManager.moneyEffect = Child(money, "MoneyEffect").AddComponent<ParticleSystem>();
        moneyManager.sound = Clip("Coin");
        // The coin template is the one made just above, with its Money component.
        moneyManager.moneyPregab = coin;

        GameObject enemies = Root("EnemyManager");
        // Enemies spawn at x 10 and x -10, 20 m ahead. Live and dead bodies have separate parents.
        Add<EnemyManager>(enemies, "EnemySpawnPositionList", new[] { Child(enemies, "Spawn_0", 10, 0, 20).transform, Child(enemies, "Spawn_1", -10, 0, 20).transform },
            "EnemyParent", Child(enemies, "Enemies").transform, "DiedBodiesParent", Child(enemies, "DiedBodies").transform,
            "ExtinctionAnimator", UI(canvas, "Extinction").AddComponent<Animator>(), "ExtinctTime", UI(canvas, "ExtinctTime").AddComponent<TextMeshProUGUI>());

        // Find looks only at the canvas's direct children, so TutorialPanel must be one; if it is
        // missing, reading gameObject throws.
        GameObject tutorialPanel = canvas.transform.Find("TutorialPanel").gameObject;
        var checkMarks = new List<GameObject>();
        // Five check marks, CheckMark_0 to CheckMark_4, under the tutorial panel.
        for (int i = 0; i < 5; i++)
        {
            checkMarks.Add(UI(tutorialPanel, "CheckMark_" + i));
        }
        Add<TutorialManager>(Root("TutorialManager"), "content", UI(tutorialPanel, "Content").transform, "CheckMarks", checkMarks);

        // The cutscenes: no timeline asset here, so each director only has a length.
        GameObject timelines = Root("CityTimelineManager");
        var police = new Dictionary<DisasterLevel, PlayableDirector>();
        // There is one police director per DisasterLevel, each 1.5 s long.
        foreach (DisasterLevel level in System.Enum.GetValues(typeof(DisasterLevel)))
        {
            police[level] = Director(timelines, "Police_" + level, 1.5f);
        }
        var normal = new Dictionary<PlayableType, PlayableDirector>();
        // There is one director per PlayableType, each 1 s long.
        foreach (PlayableType type in System.Enum.GetValues(typeof(PlayableType)))
        {
            normal[type] = Director(timelines, "Timeline_" + type, 1f);
        }
        Add<CityTimelineManager>(timelines, "PolicePlayables", police, "NormalPlayables", normal);

        var letters = new List<Sprite>();
        // There is one blank sprite per DisasterLevel, named after it and listed in order of
        // value.
        foreach (string level in System.Enum.GetNames(typeof(DisasterLevel)))
        {
            letters.Add(new Sprite { name = level });
        }
        p.Thrill = Add<ThrillManager>(Root("ThrillManager"), "AlphabetSprites", letters,
            "DisasterLVImage_Front", UI(canvas, "DisasterLV_Front").AddComponent<Image>(), "DisasterLVImage_Back", UI(canvas, "DisasterLV_Back").AddComponent<Image>());
    }

    /// <summary>
    /// Makes a PlayableDirector on a new child; the only thing it sets is a fixed duration.
    /// </summary>
    static PlayableDirector Director(GameObject parent, string name, float duration)
    {
        var director = Child(parent, name).AddComponent<PlayableDirector>();
        director.duration = duration;
        return director;
    }

    // ---- helpers ----

    // A top-level object, inactive until the whole scene is built.
    static GameObject Root(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        // Root needs the roots list that Build creates, so it only works during a build.
        roots.Add(g);
        return g;
    }

    static GameObject Prefab(string name)
    {
        var g = new GameObject(name);
        // Passing false keeps the local transform; the object stays active itself and asleep only
        // through its inactive parent.
        g.transform.SetParent(prefabs, false);
        return g;
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        // The position is local to the parent, so offsets stack along a chain of children.
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject UI(GameObject parent, string name)
    {
        // A RectTransform is made with the object, and no position is set.
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        // The trigger flag decides between overlap detection and a solid body, as the world
        // objects above rely on.
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A clip that carries only a name, with no sample data.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        // The component is added first, and its fields are set afterwards.
        T component = g.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>Serialized fields as name/value pairs, set the way the scene file sets them.</summary>
    public static T Set<T>(T target, params object[] fields)
    {
        // Reads the array two at a time, as a name and then its value. The length must be even, or
        // fields[i + 1] runs out of range.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Each name must be a string, or the cast throws.
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
        // Returning the target lets a Set call be used inline as a field value.
        return target;
    }
}
