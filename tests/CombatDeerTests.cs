/*
 * Tests combat on the deer in a city scene built anew for each test, driven through held and
 * released buttons, with private state read by reflection. Helpers build kinematic triggers,
 * equipment with pickup prefabs, and guns with effects and bullets registered for every gun type;
 * each item goes into the equip checker's table so a dropped copy of its pickup can be collected
 * with Mount. Tests then check hits, sounds, effects and HP through the scene's parts, and count
 * shots from what Heard reports.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static DeerHost;

/// <summary>
/// Combat jobs on the deer, in the city scene the example builds: melee hits, equipment and guns, grabbing.
/// </summary>
public class CombatDeerTests : HostTest
{
    readonly CityScene.Parts scene;

    public CombatDeerTests()
    {
        // Marks first play as done in the save before the scene is built, then runs 10 frames so
        // it settles before each test.
        ES3.Save(SaveKeyUtility.FirstPlay, false);
        scene = CityScene.Build();
        EngineHost.Step(10);
    }

    static Transform Effects => EffectManager.Instance.transform;

    /// <summary>
    /// Walks from the runtime type up through its base types until one declares the field, public
    /// or not; if none does, t ends as null and the next GetField call throws a
    /// NullReferenceException.
    /// </summary>
    static object Get(object target, string field)
    {
        for (System.Type t = target.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f.GetValue(target);
        }
    }

    static DEquipChecker Checker => DeeeerManager.Instance.DEquipCheckerScript;

    /// <summary>
    /// A kinematic body with a box collider, a trigger unless asked otherwise, so it moves only
    /// when the test moves it; T is the existing collider or body if it names one, else a new
    /// component.
    /// </summary>
    static T Thing<T>(string name, Vector3 position, string tag = "Untagged", bool trigger = true) where T : Component
    {
        GameObject go = new GameObject(name, typeof(BoxCollider), typeof(Rigidbody));
        go.tag = tag;
        go.transform.position = position;
        go.GetComponent<Collider>().isTrigger = trigger;
        go.GetComponent<Rigidbody>().isKinematic = true;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static Transform Part(GameObject parent, string name)
    {
        Transform part = new GameObject(name).transform;
        part.SetParent(parent.transform, false);
        return part;
    }

    // Equipment of a type, inactive until the caller has set it up: worn on the deer's mount, or loose (and
    // equipped) elsewhere. Its pickup prefab's EquipTrigger child gives it.
    static T Wear<T>(DEquipType type, bool onDeer = true) where T : DEquipment
    {
        // Created inactive so the equipment's Awake and OnEnable wait until the caller has filled
        // its fields and activated it.
        GameObject go = new GameObject(type.ToString());
        go.SetActive(false);
        go.transform.SetParent(onDeer ? (Transform)Get(Checker, "EquipParent") : null, false);
        T item = go.AddComponent<T>();
        item.IsEquipped = !onDeer;

        // The pickup sits under the inactive prefab root; its kinematic body keeps a dropped copy
        // where it is placed.
        GameObject pickup = CityHost.Prefab(type + " pickup", typeof(Rigidbody));
        pickup.GetComponent<Rigidbody>().isKinematic = true;
        GameObject trigger = new GameObject("EquipTrigger", typeof(BoxCollider), typeof(DEquipChanger));
        trigger.tag = "EquipTrigger";
        trigger.GetComponent<Collider>().isTrigger = true;
        trigger.GetComponent<DEquipChanger>().EquipType = type;
        trigger.transform.SetParent(pickup.transform, false);
        // Registering replaces any earlier entry for the type; Drop reads the prefab back from
        // here.
        Checker.DEquipments[type] = new DEquipChecker.DEquipInfo { Equipment = item, Prefab = pickup };
        return item;
    }

    // A pickup of the type dropped in the deer's reach.
    static GameObject Drop(DEquipType type)
    {
        // (0, 1, 0.5) is in front of the deer, within its equip reach; two frames let the new
        // trigger be noticed.
        GameObject pickup = Object.Instantiate(Checker.DEquipments[type].Prefab, new Vector3(0f, 1f, 0.5f), Quaternion.identity);
        EngineHost.Step(2);
        return pickup;
    }

    // A gun with two muzzles and one shell port: every gun type has its effects (0.1 s apart) and pooled bullet.
    static DEquip_Gun Gun<T>(DEquipType type, GunType gunType, bool onDeer = true) where T : DEquip_Gun
    {
        // One effect entry and one bullet resource for every GunType, in enum order, each with a
        // fire clip named Fire_ plus the type, which Shots counts.
        foreach (GunType t in System.Enum.GetValues(typeof(GunType)))
        {
            ScriptableObjectManager.EffectData.EffectGunList.Add(new Effect_Gun { FireFXPrefab = CityHost.Prefab("Muzzle", typeof(ParticleSystem)),
                ShellFXPrefab = CityHost.Prefab("Shell", typeof(ParticleSystem)), FireSFX = new AudioClip { name = "Fire_" + t }, FireInterval = 0.1f });
            EngineHost.SetResource("Projectiles/" + t, CityHost.Prefab("Bullet", typeof(DefaultBullet)));
        }
        DEquip_Gun gun = Wear<T>(type, onDeer);
        gun.gunType = gunType;
        // Two muzzles and one shell port are set by reflection while the gun is still inactive;
        // ShakeGun gets an empty array.
        EngineHost.SetField(gun, "FireFXParent", new[] { Part(gun.gameObject, "Muzzle 0"), Part(gun.gameObject, "Muzzle 1") });
        EngineHost.SetField(gun, "ShellFXParent", new[] { Part(gun.gameObject, "Shell 0") });
        EngineHost.SetField(gun, "ShakeGun", new Transform[0]);
        gun.gameObject.SetActive(true);
        return gun;
    }

    /// <summary>
    /// Counts how often the fire clip of that gun type appears among the sounds Heard returns.
    /// </summary>
    static int Shots(GunType gunType) => Heard().Count(n => n == "Fire_" + gunType);

    [Fact]
    public void AttackHitsTheEnemyOncePerActivationWithEffectShakeAndPush()
    {
        // Single fails the test unless the deer has exactly one hitbox; it starts disabled.
        Collider attack = scene.Deer.DAttackScript.GetComponentsInChildren<DHitCollider>().Single().GetComponent<Collider>();
        Assert.False(attack.enabled);

        Hold("Attack", 3);
        Assert.True(attack.enabled);
        // 10 damage through the hitbox (durability 1) and the police enemy (durability 1).
        Assert.Equal(90f, scene.Enemy.HP);
        Assert.Equal("Effect_Clap(Clone)", Effects.GetChild(0).name);
        // A positive remaining shake time shows the hit also started the camera shake.
        Assert.True((float)Get(scene.Deer.CameraShakeScript, "remainShakeTime") > 0f);

        Release("Attack", 3);
        Assert.False(attack.enabled);
        // A second hold after the release leaves HP at 90.
        Hold("Attack", 3);
        Assert.Equal(90f, scene.Enemy.HP);
        Release("Attack", 3);

        // A parked car with HP in reach. The scene's Enable starts a new activation, which forgets who was hit.
        GameObject car = new GameObject("Parked car", typeof(BoxCollider), typeof(ObjectHasHealthBar), typeof(VehicleChanger));
        car.transform.position = new Vector3(0.4f, 0.8f, 1f);
        car.transform.localScale = Vector3.one * 0.5f;
        CarPath path = car.AddComponent<CarPath>();
        WayPoint point = new GameObject("Way point").AddComponent<WayPoint>();
        // A way point that leads to itself and a speed of 0 give the car's path a target without
        // moving it.
        point.NextPoint = new[] { point };
        EngineHost.SetField(path, "nextPoint", point);
        EngineHost.SetField(path, "speed", 0f);
        attack.GetComponent<DHitCollider>().Enable();
        EngineHost.Step(3);

        // Both are hit in the new activation: the enemy drops another 10 to 80, the car from 100
        // to 90.
        Assert.Equal(80f, scene.Enemy.HP);
        Assert.Equal(90f, car.GetComponent<ObjectHasHealthBar>().HP);
        // The car was made without a Rigidbody; after the hit one of mass 1000 is expected, its
        // path stopped, and a push forward along z with a spin about y.
        Rigidbody body = car.GetComponent<Rigidbody>();
        Assert.Equal(1000f, body.mass);
        Assert.False(path.IsRunning);
        Assert.True(body.velocity.z > 0f && body.angularVelocity.y > 0f);
        CityHost.NoErrors();
    }

    [Fact]
    public void AttackSkipsTriggersAndDeadEnemies()
    {
        // HP 0 counts the enemy as dead, and the sign is a trigger, as Thing makes by default;
        // neither is damaged and no hit effect appears.
        scene.Enemy.HP = 0f;
        ObjectHasHealthBar sign = Thing<ObjectHasHealthBar>("Sign", new Vector3(-0.4f, 0.8f, 1f));

        Hold("Attack", 3);

        Assert.Equal(100f, sign.HP);
        Assert.Equal(0, Effects.childCount);
    }

    [Fact]
    public void AreaDamageHitsHealthBarsElseEnemiesElseBlowsTheDeerOff()
    {
        // Prop and Other layer both sit 1.5 from the blast center (0, 1, 1), equal to the radius,
        // and Far sits 5 away; only layer 5 keeps Other layer unharmed.
        ObjectHasHealthBar prop = Thing<ObjectHasHealthBar>("Prop", new Vector3(-1.5f, 1f, 1f));
        ObjectHasHealthBar far = Thing<ObjectHasHealthBar>("Far", new Vector3(-5f, 1f, 1f));
        ObjectHasHealthBar otherLayer = Thing<ObjectHasHealthBar>("Other layer", new Vector3(1.5f, 1f, 1f));
        otherLayer.gameObject.layer = 5;
        // The deer's blow-off ignores the first second.
        EngineHost.Step(60);

        AreaDamage.DamageFromDeer(DAttackType.Normal, 1.5f, new Vector3(0f, 1f, 1f));
        EngineHost.Step();

        // Prop and enemy each lose 10 from the Normal attack, and the deer ends in Ragdoll.
        Assert.Equal((90f, 100f, 100f, 90f), (prop.HP, far.HP, otherLayer.HP, scene.Enemy.HP));
        Assert.Equal(DSTATE.Ragdoll, DeeeerManager.CurrentSTATEValue);
        Assert.Equal("Effect_Clap(Clone)", Effects.GetChild(0).name);
    }

    [Fact]
    public void SpecialHitboxSharesOneCooldownAndIgnoresHitsWhileInactive()
    {
        GameObject ram = new GameObject("Ram", typeof(BoxCollider));
        ram.transform.position = new Vector3(10f, 0f, 0f);
        // Scaled to 3 on z, the ram trigger spans z from -1.5 to 1.5, so A at z 1, B at z -1 and C
        // at 0 all lie inside it.
        ram.transform.localScale = new Vector3(1f, 1f, 3f);
        ram.GetComponent<Collider>().isTrigger = true;
        DHitColliderSpecial special = ram.AddComponent<DHitColliderSpecial>();
        ObjectHasHealthBar a = Thing<ObjectHasHealthBar>("A", new Vector3(10f, 0f, 1f), trigger: false);
        EngineHost.Step(3);
        ObjectHasHealthBar b = Thing<ObjectHasHealthBar>("B", new Vector3(10f, 0f, -1f), trigger: false);
        EngineHost.Step(2);
        // B enters two frames after A's three and is spared: one cooldown covers every target.
        Assert.Equal((90f, 100f), (a.HP, b.HP));

        EngineHost.Step(6);
        ObjectHasHealthBar c = Thing<ObjectHasHealthBar>("C", new Vector3(10f, 0f, 0f), trigger: false);
        EngineHost.Step(3);
        // Eight frames later the cooldown is over and C, new at the center, takes 10.
        Assert.Equal(90f, c.HP);

        // While inactive, leaving and re-entering does not hit C again.
        special.IsActive = false;
        EngineHost.Step(6);
        c.transform.position = new Vector3(20f, 0f, 0f);
        EngineHost.Step(3);
        c.transform.position = new Vector3(10f, 0f, 0f);
        EngineHost.Step(3);
        Assert.Equal(90f, c.HP);
    }

    [Fact]
    public void MountEquipsThePickupInReachAndHoldingItOneSecondDropsIt()
    {
        DEquip_Gun gun = Gun<DEquip_DesertEagle>(DEquipType.DesertEagle, GunType.DesertEagle);
        // Away from the car, whose ride would take the Mount button.
        scene.Car.gameObject.SetActive(false);
        GameObject antlers = ((Transform)Get(Checker, "AntlersParent")).gameObject;
        GameObject pickup = Drop(DEquipType.DesertEagle);

        // Three frames of Mount collect the pickup in reach: the gun turns on, the antlers hide,
        // the pickup is destroyed and the equip cutscene plays.
        Hold("Mount", 3);
        Assert.True(gun.IsEquipped && gun.gameObject.activeSelf);
        Assert.False(antlers.activeSelf);
        Assert.True(pickup == null);
        Assert.True(CityTimelineManager.Instance.IsTimelinePlaying());
        Assert.Contains("SFX_" + SEType.Deer_Equip, Heard());
        Release("Mount", 3);
        // Waits up to 300 frames, 5 s at the 1/60 s step, for the cutscene to end.
        Assert.True(CityHost.StepUntil(() => !CityTimelineManager.Instance.IsTimelinePlaying(), 300));
        // Input rests 0.1 s after the cutscene.
        EngineHost.Step(10);

        Hold("Mount", 30);
        // 30 frames of 1/60 s is half of the 1 s hold, so the unequip timer fill is near 0.5.
        Assert.InRange(scene.UI.UnequipTimer.fillAmount, 0.45f, 0.55f);
        Assert.True(gun.IsEquipped);
        // 31 more frames make 61, past 1 s, and the gun comes off. The one active DEquipChanger
        // left is the new pickup's; the prefab's own copy sits under the inactive root, which
        // FindObjectsOfType skips.
        EngineHost.Step(31);
        Assert.False(gun.IsEquipped || gun.gameObject.activeSelf);
        Assert.True(antlers.activeSelf);
        Assert.Single(Object.FindObjectsOfType<DEquipChanger>());
        Assert.Contains("SFX_" + SEType.Deer_Unequip, Heard());
        CityHost.NoErrors();
    }

    [Fact]
    public void EquippedGunFiresEveryIntervalFromAlternateMuzzlesAtTheAimedEnemy()
    {
        DEquip_Gun gun = Gun<DEquip_AK47>(DEquipType.AK47, GunType.AK47);
        Drop(DEquipType.AK47);
        Hold("Mount", 3);
        Release("Mount", 3);
        Rigidbody neck = scene.Deer.DeeeerPuppetNeckRigidbody;
        // The neck becomes a free body without gravity so the push from firing shows as velocity.
        neck.isKinematic = false;
        neck.useGravity = false;
        // Aim the deer's ray at the enemy.
        Transform ray = scene.Head.GetComponentInChildren<RaycastDraw>().transform;
        ray.rotation = Quaternion.LookRotation(scene.Enemy.transform.position - ray.position);

        Hold("Attack", 30);
        Release("Attack", 30);

        // 60 frames a second: a shot on frames 1, 8, 15, 22, 29 of the hold.
        Assert.Equal(5, Shots(GunType.AK47));
        ParticleSystem[] muzzles = gun.GetComponentsInChildren<ParticleSystem>().Where(p => p.name.StartsWith("Muzzle")).ToArray();
        // Both muzzles have played, so shots alternate between them.
        Assert.True(muzzles.Length == 2 && muzzles.All(m => m.isPlaying));
        Assert.Equal(3, gun.GetComponentsInChildren<ParticleSystem>().Single(p => p.name.StartsWith("Shell")).particleCount);
        // Five shots take the enemy from 100 to 50, 10 each.
        Assert.Equal(50f, scene.Enemy.HP);
        Assert.True(neck.velocity.z < 0f);
        CityHost.NoErrors();
    }

    [Fact]
    public void EquippedChainSawRunsItsBladeWhileAttackIsHeld()
    {
        DEquip_ChainSaw saw = Wear<DEquip_ChainSaw>(DEquipType.ChainSaw);
        GameObject blade = new GameObject("Blade", typeof(BoxCollider));
        blade.GetComponent<Collider>().isTrigger = true;
        blade.transform.SetParent(saw.transform, false);
        blade.transform.position = new Vector3(0f, 0.5f, 1.4f);
        AudioSource engine = saw.gameObject.AddComponent<AudioSource>();
        // The blade's hitbox and engine sound are set on the saw's controller while the saw is
        // still inactive, so it starts with them.
        EngineHost.SetField(saw.GetComponent<ChainSaw_Controller>(), "bladeCollider", blade.AddComponent<DHitCollider>());
        EngineHost.SetField(saw.GetComponent<ChainSaw_Controller>(), "engineSound", engine);
        saw.gameObject.SetActive(true);
        Drop(DEquipType.ChainSaw);
        Hold("Mount", 3);
        Release("Mount", 3);

        Hold("Attack", 3);
        // While Attack is held the blade collider is on and the engine plays; one hit costs the
        // enemy 10.
        Assert.True(blade.GetComponent<Collider>().enabled && engine.isPlaying);
        Assert.Equal(90f, scene.Enemy.HP);
        Release("Attack", 3);
        Assert.False(blade.GetComponent<Collider>().enabled || engine.isPlaying);
        CityHost.NoErrors();
    }

    [Fact]
    public void VehicleGunFiresWhileAttackIsHeld()
    {
        DEquip_Gun gun = Gun<DEquip_Rpg>(DEquipType.Rpg, GunType.Rpg, onDeer: false);
        GameObject vehicle = new GameObject("Tank");
        // The vehicle stays inactive while its equipment field is set, so it starts with the gun
        // already in place.
        vehicle.SetActive(false);
        EngineHost.SetField(vehicle.AddComponent<VehicleItemController>(), "dEquipment", gun);
        vehicle.SetActive(true);
        EngineHost.Step();

        Hold("Attack", 30);
        Release("Attack", 30);

        // As with the AK47, 30 held frames at a 0.1 s interval give 5 shots.
        Assert.Equal(5, Shots(GunType.Rpg));
        CityHost.NoErrors();
    }

    [Fact]
    public void RandomDropGivesTheFirstListedItemThenGunsOrKatanas()
    {
        Gun<DEquip_DesertEagle>(DEquipType.DesertEagle, GunType.DesertEagle);
        GameObject go = new GameObject("ItemDropManager");
        go.SetActive(false);
        ItemDropManager drops = go.AddComponent<ItemDropManager>();
        EngineHost.SetField(drops, "DropEquipList", new[] { DEquipType.DesertEagle });
        EngineHost.SetField(drops, "prefab_katana", CityHost.Prefab("Katana pickup"));
        go.SetActive(true);
        // Counts active clones of a name; prefabs under the inactive root are not found.
        System.Func<string, int> count = name => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

        // The first drop gives the first listed item, placed 1 above the drop point.
        drops.DropItem_Random(new Vector3(5f, 0f, 5f));
        Transform first = Object.FindObjectsOfType<Transform>().Single(t => t.name == "DesertEagle pickup(Clone)");
        CityHost.Near(new Vector3(5f, 1f, 5f), first.position);
        for (int i = 0; i < 19; i++)
        {
            drops.DropItem_Random(Vector3.zero);
        }
        // Among the other 19 drops the test accepts anywhere from 3 to 17 katanas.
        Assert.InRange(count("Katana pickup"), 3, 17);

        int katanas = count("Katana pickup");
        // With an empty list every drop is a katana, so two drops add exactly two.
        EngineHost.SetField(drops, "DropEquipList", new DEquipType[0]);
        drops.DropItem_Random(Vector3.zero);
        drops.DropItem_Random(Vector3.zero);
        Assert.Equal(katanas + 2, count("Katana pickup"));
    }

    static DGrabChecker Grabber => DeeeerManager.Instance.DGrabCheckerScript;

    [Fact]
    public void HumanHoldsTheKatanaInReachOnTheJointUntilReleased()
    {
        Katana katana = Thing<Katana>("Katana", new Vector3(0f, 1f, 0.5f), "Grabbable");
        GameObject model = Part(katana.gameObject, "Model").gameObject;
        EngineHost.SetField(katana, "katana", model);
        // The joint and the full-body IK are private fields read by reflection; held is the katana
        // object shown in the hand.
        HingeJoint joint = (HingeJoint)Get(Grabber, "joint");
        Behaviour ik = (Behaviour)Get(Grabber, "fullBody");
        GameObject held = Grabber.GrabObjects[GrabType.Katana];
        EngineHost.Step(2);
        // After two frames the katana is in reach and the button offering it is shown.
        Assert.True(scene.UI.HaveButton.gameObject.activeSelf);

        Hold("Human", 3);
        Assert.Equal(DSTATE.Human, DeeeerManager.CurrentSTATEValue);
        // Holding Human connects the katana's body to the joint, turns on the IK and the held
        // copy, and hides the katana's own model and the button; the last two sounds are the grab
        // and a click.
        Assert.Same(katana.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.True(ik.enabled && held.activeSelf);
        Assert.False(model.activeSelf || scene.UI.HaveButton.gameObject.activeSelf);
        Assert.Equal(new[] { "SFX_" + SFXType.SE_shinilu, "SFX_" + SEType.ClickAttack }, Heard().Skip(Heard().Length - 2));

        // Releasing undoes each of these and plays the charged sound last.
        Release("Human", 3);
        Assert.True(joint.connectedBody == null);
        Assert.False(ik.enabled || held.activeSelf);
        Assert.True(model.activeSelf);
        Assert.Equal("SFX_" + SEType.AttackCharged, Heard().Last());
        CityHost.NoErrors();
    }

    [Fact]
    public void AGrabbedEnemyIsRefusedToOthersAndSparedFromDamageUntilReleased()
    {
        Grabbable arm = Thing<Grabbable>("Enemy arm", new Vector3(0f, 1f, 0.5f), "Grabbable");
        EngineHost.SetField(arm, "_enemyController", scene.Enemy);
        // An enemy already marked Grabbed is not offered as a target.
        scene.Enemy.Grabbed = true;
        EngineHost.Step(2);
        Assert.True(Grabber.CurrentTarget == null);

        scene.Enemy.Grabbed = false;
        EngineHost.Step(2);
        Hold("Human", 3);
        Assert.True(scene.Enemy.Grabbed);
        // While held, deer damage to it is refused and returns false; after release the same call
        // succeeds and costs 10.
        Assert.False(DamageManager.DamageFromDeer(scene.Enemy.transform, 10f, 0f, false));

        Release("Human", 3);
        Assert.False(scene.Enemy.Grabbed);
        Assert.True(DamageManager.DamageFromDeer(scene.Enemy.transform, 10f, 0f, false));
        Assert.Equal(90f, scene.Enemy.HP);
        CityHost.NoErrors();
    }
}
