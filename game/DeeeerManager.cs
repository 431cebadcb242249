/*
 * Singleton hub for the player deer. It holds references to the deer's sub-scripts, animators,
 * puppet and camera, and it owns the form state. Awake runs global pool, projectile and impact
 * setup, caches the required sibling components, applies the Normal state, and then subscribes
 * StateChanged to CurrentSTATE so that every later change runs it. StateChanged closes any selfie,
 * attack and grab, then switches the hitbox, camera, mesh and human script for the new form.
 * Static helpers read the state and position and fall back to Normal or the origin when no
 * instance exists.
 */
using Sirenix.OdinInspector;

using RootMotion.Dynamics;

using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[RequireComponent(typeof(CamTargetController), typeof(DMesh), typeof(DPhoto))]
[RequireComponent(typeof(DAttack), typeof(DStatus))]
public class DeeeerManager : SingletonMonoBehaviour<DeeeerManager>
{
    [FoldoutGroup("スクリプト")]
    [SerializeField] public HeadController HeadControllerScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public DRider DRiderScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public DHuman DHumanScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public DHitbox DHitboxScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public SpeedEffect SpeedEffectScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public DEquipChecker DEquipCheckerScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public DGrabChecker DGrabCheckerScript;
    [FoldoutGroup("スクリプト")]
    [SerializeField] public CameraShake CameraShakeScript;

    [FoldoutGroup("ポストプロセス")]
    [SerializeField] public PostProcessVolume PostProcessVolume_Dead;

    [FoldoutGroup("Animator")]
    [SerializeField] public Animator Animator_Normal;
    [FoldoutGroup("Animator")]
    [SerializeField] public Animator Animator_Human;

    [HideInInspector] public CamTargetController CamTargetCTRL;
    [HideInInspector] public DMesh DMeshScript;
    [HideInInspector] public DPhoto DPhotoScript;
    [HideInInspector] public DAttack DAttackScript;
    [HideInInspector] public DStatus DStatusScript;

    /// <summary>
    /// Falls back to Normal when no manager instance exists, so static state checks elsewhere still
    /// return a value.
    /// </summary>
    public static DSTATE CurrentSTATEValue => SingletonMonoBehaviour<DeeeerManager>.Instance != null ? SingletonMonoBehaviour<DeeeerManager>.Instance.CurrentSTATE.Value : DSTATE.Normal;
    public Selectable<DSTATE> CurrentSTATE = new Selectable<DSTATE>();

    [SerializeField] public Camera DeeeerCamera;
    [SerializeField] public RootMotion.Dynamics.PuppetMaster DeeeerPuppet;
    [SerializeField] public Rigidbody DeeeerPuppetPelvisRigidbody;
    [SerializeField] public Rigidbody DeeeerPuppetNeckRigidbody;


    [SerializeField] private Collider inPauseCollider;
    /// <summary>
    /// Static wrapper that does nothing when the singleton is absent.
    /// </summary>
    public static void InPauseCollider(bool active)
    {
        if (!SingletonMonoBehaviour<DeeeerManager>.Instance)
        {
            return;
        }
        SingletonMonoBehaviour<DeeeerManager>.Instance.inPauseCollider.enabled = active;
    }

    public static Vector3 DPosition
    {
        get
        {
            Vector3 dPosition = Vector3.zero;
            if (SingletonMonoBehaviour<DeeeerManager>.Instance)
            {
                // The position comes from the hitbox object, not from this manager's own
                // transform.
                dPosition = SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.transform.position;
            }
            return dPosition;
        }
    }

    public override void Awake()
    {
        base.Awake();

        // The pause collider starts disabled.
        InPauseCollider(false);

        Application.targetFrameRate = 60;

        PoolManager.Initialize();
        ProjectileManager.Initialize();
        ImpactManager.Initialize();

        CamTargetCTRL = GetComponent<CamTargetController>();
        DMeshScript = GetComponent<DMesh>();
        DPhotoScript = GetComponent<DPhoto>();
        DAttackScript = GetComponent<DAttack>();
        DStatusScript = GetComponent<DStatus>();

        // StateChanged is called directly before subscribing, so the Normal setup runs exactly
        // once at startup whether or not this assignment raises a change.
        CurrentSTATE.Value = DSTATE.Normal;
        StateChanged(DSTATE.Normal);
        CurrentSTATE.mChanged += StateChanged;
    }

    void OnDestroy()
    {
        CurrentSTATE.mChanged -= StateChanged;
    }

    public static bool CanRideCurrentSTATE => StateEquals(DSTATE.Normal) || StateEquals(DSTATE.Human);
    public static bool StateEquals(DSTATE dSTATE) => CurrentSTATEValue == dSTATE;

    /// <summary>
    /// Movement input is zeroed while time is stopped or the deer is dead.
    /// </summary>
    public static Vector2 MoveInput => (TimeScaleManager.TimeScale != 0 && CurrentSTATEValue != DSTATE.Dead) ? InputUtility.LeftStick : Vector2.zero;

    public void BecomeDeerFrom(DSTATE fromState)
    {
        // A running human animation blocks every return to Normal.
        if (SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.IsPlayingAnim)
        {
            return;
        }

        // Only leaves the given form. If the state has already moved somewhere else, the call is
        // ignored.
        if (CurrentSTATE.Value == fromState)
        {
            CurrentSTATE.SetValueIfNotEqual(DSTATE.Normal);
        }
    }

    /// <summary>
    /// Only a Normal deer can turn human, and the Roll trigger and the sound fire only on that
    /// transition.
    /// </summary>
    public void BecomeHuman()
    {
        if (CurrentSTATE.Value == DSTATE.Normal)
        {
            CurrentSTATE.SetValueIfNotEqual(DSTATE.Human);
            SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.GetComponent<Animator>().SetTrigger("Roll");
            SoundManager.PlaySound(SEType.FormChange_Human);
        }
    }

    public void BecomePhoto()
    {
        // Photo works as a toggle: from Photo the deer goes back to Normal through BecomeDeerFrom,
        // and from Normal or Human it goes into Photo. In any other state the press is ignored.
        if (StateEquals(DSTATE.Photo))
        {
            SingletonMonoBehaviour<DeeeerManager>.Instance.BecomeDeerFrom(DSTATE.Photo);
        }
        else if (StateEquals(DSTATE.Normal) || StateEquals(DSTATE.Human))
        {
            CurrentSTATE.SetValueIfNotEqual(DSTATE.Photo);
        }
        else if (StateEquals(DSTATE.Photo))
        {
            CurrentSTATE.SetValueIfNotEqual(DSTATE.Normal);
            HeadControllerScript.DisactivateRagDoll();
        }
    }

    public void AttackFinish()
    {
        // Releases both the plain attack and any equipment use, as if the attack button had been
        // let go.
        DAttackScript.GetButtonUp_Attack();
        DEquipCheckerScript.GetButtonUp_Attack();
    }

    void StateChanged(DSTATE state)
    {
        print("STATE更新 : " + state);
        // This shared teardown runs before the per-state setup, so every transition starts with
        // the selfie off, attacks released and grabs dropped.
        DPhotoScript.DoSelfie(false);
        DEquipCheckerScript.StateChanged(state);
        DAttackScript.StateChanged(state);

        AttackFinish();
        DGrabCheckerScript.GetButtonUp_Human();

        switch (state)
        {
            case DSTATE.Normal:
                DHitboxScript.SetHitBoxPoint_Normal();
                CamTargetCTRL.ChangeCamPosi_Normal();
                DMeshScript.SkinChange(false);
                DHumanScript.Activate(false);
                break;

            // Ragdoll only moves the camera; the mesh and the human script are left as they were.
            case DSTATE.Ragdoll:
                CamTargetCTRL.ChangeCamPosi_Ragdoll();
                break;

            case DSTATE.Ride:
                CamTargetCTRL.ChangeCamPosi_Ride();
                DMeshScript.SkinChange(true);
                break;

            case DSTATE.Human:
                DHitboxScript.SetHitBoxPoint_Human();
                CamTargetCTRL.ChangeCamPosi_Human();
                DMeshScript.BecomeHuman(true);
                DHumanScript.Activate(true);
                break;

            case DSTATE.Photo:
                DMeshScript.AllMeshHide();
                DPhotoScript.DoSelfie(true);
                break;

            case DSTATE.Dead:
                // Dead sets the puppet to PuppetMaster's Dead state and enables the death
                // post-process volume. No case in this switch disables that volume again.
                HeadControllerScript.ActivateRagDoll(true);
                DeeeerPuppet.state = PuppetMaster.State.Dead;
                CamTargetCTRL.ChangeCamPosi_Normal();
                DMeshScript.SkinChange(false);
                BGMManager.PlayInDead();
                PostProcessVolume_Dead.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Respawns the deer. It dismounts if riding, leaves Ragdoll or returns to Normal from any
    /// other form, places the deer through ZoneManager, and zeros the head controller's local
    /// position and velocity before realigning the puppet pelvis.
    /// </summary>
    public void SetStartPosition()
    {
        SoundManager.PlaySound(SEType.DeerRevival);
        SingletonSerializedMonoBehaviour<UIManager>.Instance.FadeIn.FadeInStart();

        if (SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.CanDismount)
        {
            SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.GetButtonDown_Mount();
        }

        if (StateEquals(DSTATE.Ragdoll))
        {
            HeadControllerScript.DisactivateRagDoll();
        }
        else
        {
            // Passing the current state always matches the check in BecomeDeerFrom, so any
            // non-ragdoll form returns to Normal unless a human animation is playing.
            BecomeDeerFrom(CurrentSTATEValue);
        }

        // Sets PuppetMaster's mapping weight to zero, so the character is not mapped to the
        // ragdoll pose.
        SingletonMonoBehaviour<DeeeerManager>.Instance.DeeeerPuppet.mappingWeight = 0;

        SingletonMonoBehaviour<ZoneManager>.Instance.DeerPositionSet(ZoneType.Other);

        HeadControllerScript.transform.localPosition = Vector3.zero;

        HeadControllerScript.rig.velocity = Vector3.zero;
        HeadControllerScript.ModifyPuppetPelvisPosition();
    }
}
