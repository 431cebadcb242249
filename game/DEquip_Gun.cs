/*
 * Fires a gun while it is in use. On the first equip, Setup spawns the muzzle and shell particle
 * effects for the gun type and caches the aim ray and the checker; after that, UpdateMe calls Fire
 * once per fire interval. Each shot shakes the camera, plays the current barrel's effects and
 * sends a projectile from that muzzle toward the aim point. It then pushes the deer back and moves
 * the barrel index on to the next muzzle.
 */
using System.Collections.Generic;
using UnityEngine;

public class DEquip_Gun : DEquipment
{
    List<float> ZList = new List<float>();
    List<Vector3> LocalPositionList = new List<Vector3>();

    [SerializeField]
    public DAttackType DAttackType;
    [SerializeField]
    public GunType gunType;
    [SerializeField]
    List<Transform> FireFXParent;
    [SerializeField]
    List<Transform> ShellFXParent;
    [SerializeField]
    List<Transform> ShakeGun;

    Effect_Gun effect_Gun;

    List<ParticleSystem> FireFXList = new List<ParticleSystem>();
    List<ParticleSystem> ShellFXList = new List<ParticleSystem>();

    int currentGunIndex = 0;

    float lastFiredTime = 0;
    float impactFire = 0.5f;


    RayController RayCTRL;
    DEquipChecker dEquipChecker;

    void Setup()
    {
        foreach (Transform gun in ShakeGun)
        {
            LocalPositionList.Add(gun.localPosition);
            ZList.Add(gun.localPosition.z);
        }

        // The gun type's int value indexes the effect list, so the enum order must match
        // EffectGunList.
        effect_Gun = ScriptableObjectManager.EffectData.EffectGunList[(int)gunType];

        if (effect_Gun.FireFXPrefab)
        {
            foreach (Transform parent in FireFXParent)
            {
                // One effect is made per parent, in list order, so index i in FireFXList and
                // ShellFXList refers to the i-th barrel's muzzle and its shell ejector.
                GameObject fireFX = Instantiate(effect_Gun.FireFXPrefab, parent);
                fireFX.transform.localPosition = Vector3.zero;
                fireFX.transform.localEulerAngles = Vector3.zero;

                ParticleSystem fireParticle = fireFX.GetComponentInChildren<ParticleSystem>();

                FireFXList.Add(fireParticle);
            }
        }

        if (effect_Gun.ShellFXPrefab)
        {
            foreach (Transform parent in ShellFXParent)
            {
                GameObject shellFX = Instantiate(effect_Gun.ShellFXPrefab, parent);
                shellFX.transform.localPosition = Vector3.zero;
                shellFX.transform.localEulerAngles = Vector3.zero;

                ParticleSystem shellParticle = shellFX.GetComponentInChildren<ParticleSystem>();

                ShellFXList.Add(shellParticle);
            }
        }

        RayCTRL = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.RayCTRL;
        dEquipChecker = SingletonMonoBehaviour<DeeeerManager>.Instance.DEquipCheckerScript;
    }

    public override void OnEquip()
    {
        base.OnEquip();
        // Built on the first equip only, so effects are not added again.
        if (effect_Gun == null) Setup();
    }

    public override void OnUnequip()
    {
        base.OnUnequip();
    }

    public override void UpdateMe()
    {
        if (IsUsing)
        {
            // lastFiredTime starts at 0, so the first shot comes once Time.time passes
            // FireInterval; with an interval of 0.1, holding fire gives a shot about every 0.1 s,
            // and never more than one per frame.
            if (Time.time - lastFiredTime > effect_Gun.FireInterval)
            {
                lastFiredTime = Time.time;
                Fire();
            }
        }
    }

    void Fire()
    {
        SingletonMonoBehaviour<DeeeerManager>.Instance.CameraShakeScript.Shake();

        dEquipChecker.Fire();

        Vector3 start = transform.position;
        // The aim defaults to the ray's target transform and is replaced by the stick point when
        // the ray reports something stickable.
        Vector3 end = RayCTRL.toTra.position;

        if (FireFXList.Count > currentGunIndex)
        {
            FireFXList[currentGunIndex].Play();
            // If there is no muzzle effect at this index, the projectile starts from the gun's own
            // position.
            start = FireFXList[currentGunIndex].transform.position;
        }

        if (ShellFXList.Count > currentGunIndex)
        {
            ShellFXList[currentGunIndex].Emit(1);
        }

        SoundManager.PlaySound_PitchRandom(effect_Gun.FireSFX, 10.0f);

        if (RayCTRL.IsStickable())
        {
            end = RayCTRL.StickPosition();
        }

        ProjectileManager.AddProjectile(this.DAttackType, gunType, start, end);

        DeerBlowOff();

        // The index cycles over the muzzle effects: with two, shots alternate 0, 1, 0; with none,
        // it stays at 0.
        currentGunIndex++;
        if (currentGunIndex >= FireFXList.Count)
        {
            currentGunIndex = 0;
        }
    }


    /// <summary>
    /// Pushes the deer's neck rigidbody away from the direction the main camera faces, using the
    /// small force constant.
    /// </summary>
    public void DeerBlowOff()
    {
        Vector3 force = -Camera.main.transform.forward;

        Rigidbody rb = SingletonMonoBehaviour<DeeeerManager>.Instance.DeeeerPuppetNeckRigidbody;
        float power = ScriptableObjectManager.Constant.FORCE_SMALL;
        DamageManager.BlowOff(rb, force, power);
    }

}
