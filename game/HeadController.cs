/*
 * Runs the deer's antler shot. Pressing the neck button while the RayController holds a valid hit
 * turns the deer into a PuppetMaster ragdoll and plays a DOTween sequence. The sequence swings the
 * puppet pelvis back, then forward, then flies the head to the hit point. When the head arrives it
 * is marked stuck: the spring joint's strength ramps up over time, and each update pins the head
 * to a marker parented to the hit object. Releasing the button, or the hit object being
 * deactivated, lets go, resets the head to its saved local pose and hides the rope after a delay.
 * Start must run before the button handlers, because it caches the components and the puppet
 * references.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using MalbersAnimations;

using MalbersAnimations.Utilities;

using RootMotion.Dynamics;

using Sirenix.OdinInspector;



[RequireComponent(typeof(Animator))]

[RequireComponent(typeof(RayController))]

[RequireComponent(typeof(LookAt))]

[RequireComponent(typeof(Animal))]

[RequireComponent(typeof(Rigidbody))]

public class HeadController : UpdateFromEx

{

    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private Transform headTransform = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private Transform neckTransform = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private Transform pelvisTransform = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] public GameObject target_long = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private DeerHook deerHook = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private SkinnedMeshRenderer meshRenderer = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private Mesh mesh_normal = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField] private Mesh mesh_noNeck = default;



    [HideInInspector]

    public Rigidbody rig = default;



    private PuppetMaster pupMas = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField]

    private BehaviourPuppet bPuppet = default;



    [FoldoutGroup("シカのパーツ")]

    [SerializeField]

    private Transform humanHeadTransform = default;



    private Transform puppetPelvisTransform = default;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private GameObject target_short = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private float puppetMuscle = 0.001f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private float springPower = 1000f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private SpringJoint spring = default;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private float neckSpeed = 0.01f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private Vector3 backAnimBuffer = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private float animSpeed_back = 0.2f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private Vector3 frontAnimBuffer = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private float animSpeed_front = 0.05f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private Transform backAnimHeadTra = default;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private float neckSpeed_return = 0.3f;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private Ease headLongEase = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private Ease headBackEase = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private Vector3 lookBuffer = default;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private Vector3 headStuckRotationBuffer = default;



    [FoldoutGroup("パラメータ")]

    [SerializeField]

    private float headStuckPosiBuffer = default;



    [SerializeField]

    [FoldoutGroup("パラメータ")]

    private float springWaitTime = 0.01f;



    [LabelText("首メッシュ戻す時間")]

    [SerializeField]

    private float meshWaitTime = 0.5f;



    private Vector3 headPosi_original = default;

    private Quaternion headRota_original;

    private Quaternion headRota_stuck;

    private Animator animator;

    public Animal animal = default;

    private MalbersInput malbersInput = default;

    private StepsManager stepsManager = default;

    private Transform headParent = default;

    private Tweener headTween = default;

    private Sequence headSequence = default;



    [HideInInspector]

    public RayController RayCTRL;



    [SerializeField]

    [HideInInspector]

    [LabelText("刺さったところに置くやつ")]

    private GameObject stuckPosiObj_original = default;



    private GameObject currentStuckPosiObj;

    private float lastStuckTime;

    private Coroutine ropeHideCoroutine;



    [HideInInspector]

    public bool IsStuck { get; private set; }



    Vector3 differenceCCtoPelvis;



    private void Start()

    {

        differenceCCtoPelvis = transform.position - pelvisTransform.position;



        IsStuck = false;

        // The head's local pose and parent are saved here, because the shot unparents the head and
        // headMove_Return needs these values to put it back.
        headPosi_original = headTransform.localPosition;

        headRota_original = headTransform.localRotation;

        headParent = headTransform.parent;



        animal = GetComponent<Animal>();

        rig = GetComponent<Rigidbody>();

        animator = GetComponent<Animator>();

        RayCTRL = GetComponent<RayController>();

        malbersInput = GetComponent<MalbersInput>();

        stepsManager = GetComponent<StepsManager>();



        // These references come from DeeeerManager.Instance, so that manager must be set up before
        // this Start runs.
        pupMas = DeeeerManager.Instance.DeeeerPuppet;

        puppetPelvisTransform = DeeeerManager.Instance.DeeeerPuppetPelvisRigidbody.transform;

    }



    public override void UpdateMe()

    {

        UpdateCollider();



        updateNeck();



        // The body is kinematic in every state except Normal and Ragdoll, which are the same two
        // states CanHeadLong allows.
        rig.isKinematic = !CanHeadLong();



        stepsManager.Active = DeeeerManager.StateEquals(DSTATE.Normal);

    }



    private void UpdateCollider()

    {

    }



    private void updateNeck()

    {

        // updateInStuck runs before springUpdate. If it calls AntlersLeave, IsStuck is already
        // false when springUpdate runs, so the spring drops to zero in that same update.
        if (IsStuck)

        {

            updateInStuck();

        }



        springUpdate();

    }



    public void GetButtonDown_Jump()

    {

        if (IsStuck) return;



        // A jump from ragdoll first stands the deer up. GetUpFinished re-enables Animal, so
        // SetJump then reaches an enabled component.
        if (DeeeerManager.StateEquals(DSTATE.Ragdoll))

        {

            DisactivateRagDoll();

        }



        animal.SetJump();

    }



    public void GetButtonDown_Neck()

    {

        if (IsStuck) return;



        // IsStickable is true only when the last RayCheck stored a hit point that is not zero and
        // a hit object.
        if (RayCTRL.IsStickable())

        {

            AntlersStuck(RayCTRL.StickPosition(), RayCTRL.StickObj());

        }

    }



    public void GetButtonUp_Neck()

    {

        // Releasing the button while stuck detaches the head. Releasing it mid-flight goes through
        // headMove_Return instead, which kills the running sequence and snaps the head back.
        if (IsStuck)

        {

            AntlersLeave();

        }

        else

        {

            headMove_Return();

        }

    }



    private void springUpdate()

    {

        if (IsStuck)

        {

            // The strength ramps linearly from the moment the head stuck. Two seconds in it is
            // 600+1600 = 2200, and it reaches the 15000 cap after (15000-600)/800 = 18 seconds.
            var power = 600f + 800f * (Time.time - lastStuckTime);



            spring.spring = Mathf.Clamp(power, 600f, 15000f);

        }

        else

        {

            // With no stuck head the joint's strength is zero, so it pulls nothing.
            spring.spring = 0f;

        }

    }



    private void updateInStuck()

    {

        //いい感じにワイヤーを伸縮させる

        //ほんとはDeerHookスクリプトでやりたいけどできないのでここでやる

        deerHook.ChangeLength(Vector3.Distance(headTransform.position, neckTransform.position) / 2f + 1f);



        // If the object holding the marker has been deactivated, the head lets go. AntlersLeave
        // nulls currentStuckPosiObj, so the pinning block below is skipped in the same update.
        if (currentStuckPosiObj && currentStuckPosiObj.transform.parent && !currentStuckPosiObj.transform.parent.gameObject.activeSelf)

        {

            AntlersLeave();

        }



        if (currentStuckPosiObj)

        {

            // The marker's world pose is copied every update, so the head follows a target that
            // moves or turns.
            headTransform.position = currentStuckPosiObj.transform.position;

            headTransform.rotation = currentStuckPosiObj.transform.rotation;

        }

    }



    public void AntlersStuck(Vector3 stuckPosi, GameObject target)

    {

        AntlersStuck(stuckPosi, target, false);

    }



    public void AntlersStuck(Vector3 stuckPosi, GameObject target, bool normalLong)

    {

        // A new shot is ignored while already stuck, and in any state other than Normal or
        // Ragdoll.
        if (IsStuck) return;

        if (!CanHeadLong()) return;



        // The head is aimed along the surface normal of RayController's last hit, not one worked
        // out from stuckPosi. The euler offset is then added on top.
        headTransform.rotation = Quaternion.LookRotation(RayCTRL.StickNormal());

        headTransform.eulerAngles += headStuckRotationBuffer;



        // The anchor point is pulled back along the head's right axis. Both the marker and the
        // head tween use this shifted point.
        stuckPosi -= headTransform.right * headStuckPosiBuffer;



        // The marker is parented to the hit object so the anchor moves with it. target must not be
        // null; the button path gets it only when IsStickable is true.
        // A marker left by a shot released before it landed goes first.
        Destroy(currentStuckPosiObj);
        currentStuckPosiObj = Instantiate(stuckPosiObj_original, stuckPosi, headTransform.rotation);

        currentStuckPosiObj.transform.parent = target.transform;



        headMove_Long(stuckPosi, target, normalLong);

    }



    public void AntlersLeave()

    {

        if (!IsStuck)

        {

            return;

        }



        IsStuck = false;

        lastStuckTime = Time.time;



        Destroy(currentStuckPosiObj);
        currentStuckPosiObj = null;



        // Only gravity is restored here. The deer stays in the Ragdoll state until
        // DisactivateRagDoll runs, for example from the jump button.
        rig.useGravity = true;



        headMove_Return();

    }



    private void headMove_Long(Vector3 stuckPosi, GameObject target, bool normalLong)

    {

        // The distance is measured before the tween starts, and the final DOMove lasts
        // neckSpeed*distance seconds, so the head travels at a steady speed. For example, 0.01 *
        // 20 units gives 0.2 seconds.
        var distance = Vector3.Distance(neckTransform.position, stuckPosi);



        // ActivateRagDoll first copies the animated pelvis pose onto the puppet pelvis, so the
        // rotation tweens start from where the deer visibly stands.
        ActivateRagDoll();



        // The pelvis swings aim along the line from the camera to the hit point, offset by
        // lookBuffer, not along the deer's own facing.
        var angle = Quaternion.LookRotation(stuckPosi - DeeeerManager.Instance.DeeeerCamera.transform.position).eulerAngles + lookBuffer;



        // The previous sequence is killed so two shots never drive the pelvis and head at once.
        headSequence.Kill();



        RopeActive(false);



        headSequence = DOTween.Sequence();



        // The three steps run one after another: the backward swing with headBackEase, the forward
        // swing, then the head's move to the point.
        headSequence



            .Append(

                puppetPelvisTransform

                .DORotate(angle + backAnimBuffer, animSpeed_back, RotateMode.Fast)

                .SetEase(headBackEase)

                .OnComplete(() =>

                {

                    // The rope shows only if the head is at least 1 unit from the point, because
                    // RopeActive returns early for shorter distances.
                    RopeActive(true, Vector3.Distance(headTransform.position, stuckPosi));



                    // The head is unparented so its world-space DOMove is not carried along by the
                    // body. headMove_Return reparents it to headParent.
                    headTransform.parent = null;

                }

                )

                )

            .Append(

                puppetPelvisTransform

                .DORotate(angle + frontAnimBuffer, animSpeed_front, RotateMode.Fast)

                )

            .Append(

                headTransform

                 .DOMove(stuckPosi, neckSpeed * distance, false)

                 .OnComplete(() =>

                 {

                     // The impact effect and the stuck state both begin only once the head has
                     // reached the point.
                     EffectManager.EffectPlay(EffectType.AntlersStuck, stuckPosi);



                     headLongFin(target);

                 }

                )

                );



        headSequence.Play();



    }



    private void headMove_Return()

    {

        // The order matters. The head is reparented before its local pose is set, so the local
        // values are relative to its original parent. The sequence is killed before the position
        // is reset, so a running DOMove cannot move the head afterward.
        RopeActive(false);

        headTransform.parent = headParent;

        headTransform.localRotation = headRota_original;



        headSequence.Kill();

        headTransform.localPosition = headPosi_original;



        neckTransform.localEulerAngles = new Vector3(0f, 0f, 6.237f);

    }



    private void headLongFin(GameObject target)

    {

        DInputManager.Vibrate(1f, 1f, 0.2f);



        IsStuck = true;



        // The rope stays shown while the head is stuck; updateInStuck resizes it every frame.
        RopeActive(true, Vector3.Distance(headTransform.position, neckTransform.position));



        lastStuckTime = Time.time;

        spring.spring = springPower;

    }



    public void RopeActive(bool active)

    {

        RopeActive(active, 0);

    }



    public void RopeActive(bool active, float distance)

    {

        // When IsObiOn is off, neither the rope nor the neck mesh swap is touched.
        if (!ScriptableObjectManager.DEEEERSetting.IsObiOn)

        {

            return;

        }



        if (active)

        {

            // Shows under 1 unit are dropped. This includes RopeActive(true) through the
            // one-argument overload, which passes 0, so that call never shows the rope.
            if (distance < 1)

            {

                return;

            }



            // A pending delayed hide is stopped so it cannot swap the mesh back after the rope has
            // been shown.
            if (ropeHideCoroutine != null) StopCoroutine(ropeHideCoroutine);
            deerHook.MeshShow();



            meshRenderer.sharedMesh = mesh_noNeck;

        }

        else

        {

            if (ropeHideCoroutine != null) StopCoroutine(ropeHideCoroutine);
            // Any earlier pending hide is replaced, so only one hide runs at a time.
            ropeHideCoroutine = StartCoroutine(ropeHide());

        }

    }



    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of zero holds the rope and the neck-less
    /// mesh until time resumes.
    /// </summary>
    private IEnumerator ropeHide()

    {

        yield return new WaitForSeconds(meshWaitTime);

        deerHook.MeshHide();



        meshRenderer.sharedMesh = mesh_normal;

    }



    /// <summary>
    /// With isDead true, the state change and the get-up button are skipped. Everything else still
    /// switches the deer to a limp puppet.
    /// </summary>
    public void ActivateRagDoll(bool isDead = false)

    {

        // The pelvis is synced before the mapping weight goes to 1 and the puppet dies, so the
        // ragdoll takes over from the current pose.
        ModifyPuppetPelvisPosition();



        pupMas.mappingWeight = 1f;

        pupMas.state = PuppetMaster.State.Dead;



        // SetJump is called before Animal is disabled.
        animal.SetJump();



        animator.enabled = false;

        animal.enabled = false;

        malbersInput.enabled = false;



        if (!isDead)

        {

            DeeeerManager.Instance.CurrentSTATE.SetValueIfNotEqual(DSTATE.Ragdoll);



            UIManager.Instance.GetUpButton.SetActive(true);

        }



        rig.useGravity = false;



        headTransform.localPosition = headPosi_original;



        GetComponent<LookAt>().Active = false;

        GetComponent<GravityController>().enabled = false;

    }



    public void DisactivateRagDoll()

    {

        // The weight is restored and the state set to Normal before the character is moved. The
        // root is placed at the ragdoll's pelvis while the puppet is still Dead, and the puppet is
        // switched to Alive only after that.
        pupMas.mappingWeight = ScriptableObjectManager.Constant.NormalMappingWeight;



        DeeeerManager.Instance.CurrentSTATE.SetValueIfNotEqual(DSTATE.Normal);



        ModifyCharacterPosition();



        pupMas.state = PuppetMaster.State.Alive;



        UIManager.Instance.GetUpButton.SetActive(false);



        GetUpFinished();

    }



    public void GetUpFinished()

    {

        print("起き上がるよ");



        headMove_Return();



        animator.enabled = true;

        animal.enabled = true;

        malbersInput.enabled = true;



        GetComponent<LookAt>().Active = true;

        GetComponent<GravityController>().enabled = true;



        LookForward();

    }



    public void ModifyCharacterPosition()

    {

        // The root takes the puppet pelvis position with every rotation axis zeroed. LookForward
        // then turns it.
        transform.position = puppetPelvisTransform.position;

        transform.eulerAngles = new Vector3(0f, 0f, 0f);

    }



    /// <summary>
    /// The Rigidbody is fetched on first access and cached. If none is found, the lookup repeats on
    /// each access.
    /// </summary>
    private Rigidbody PelvisRig

    {

        get

        {

            if (!pelvisRig)

            {

                pelvisRig = puppetPelvisTransform.GetComponent<Rigidbody>();

            }

            return pelvisRig;

        }

    }



    Rigidbody pelvisRig;



    public void ModifyPuppetPelvisPosition_WithPuppetCheck()

    {

        // A mapping weight of exactly 1, as ActivateRagDoll sets, means the puppet is in ragdoll.
        // The sync is skipped then, so the ragdoll is not snapped back to the animated pelvis.
        if (pupMas.mappingWeight == 1f) return;



        ModifyPuppetPelvisPosition();

    }



    public void ModifyPuppetPelvisPosition()

    {

        puppetPelvisTransform.position = pelvisTransform.position;

        puppetPelvisTransform.eulerAngles = pelvisTransform.eulerAngles;

    }



    private void LookForward()

    {

        // Only the yaw from the camera toward the deer is taken. The deer turns to it over 0.4
        // seconds, keeping its current X and Z angles.
        var vec = transform.position - DeeeerManager.Instance.DeeeerCamera.transform.position;

        var y = Quaternion.LookRotation(vec).eulerAngles;



        var eulerAngle = transform.eulerAngles;



        transform.DORotate(new Vector3(eulerAngle.x, y.y, eulerAngle.z), 0.4f);

    }



    public bool CanHeadLong()

    {

        return DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Ragdoll);

    }



    public void TimeScaleChange(bool isZero)

    {

        // In Normal or Human, the body is levelled, and Animal and physics are frozen while isZero
        // is true and thawed when it is false. The Paused trigger fires either way.
        if (DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Human))

        {

            //deerをnormalから変えたらダメだよ



            DeeeerManager.InPauseCollider(isZero);



            transform.SetEulerAngleZ(0);

            transform.SetEulerAngleX(0);



            animal.enabled = !isZero;



            rig.isKinematic = isZero;



            animator.SetTrigger("Paused");

        }



        // In Ragdoll, a pause goes through the neck-release path, which detaches a stuck head or
        // cancels a shot in flight.
        if (DeeeerManager.StateEquals(DSTATE.Ragdoll))

        {

            GetButtonUp_Neck();

        }

    }

}
