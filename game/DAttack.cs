/*
 * Turns attack button presses into the deer's attack. A press enables the in-attack collider and,
 * depending on the current DeeeerManager state, either sets the Normal animator's IsAttacking flag
 * or calls the human script's Attack. A release clears IsAttacking on both animators and disables
 * the collider. DeeeerManager calls StateChanged on every state change and calls
 * GetButtonUp_Attack through AttackFinish, so a state switch ends any attack that is in progress.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DAttack : UpdateFromEx
{
    [SerializeField] private Collider InAttackCollider;
    [SerializeField, LabelText("ビームの種類")] private List<Beam> BeamList;
    [SerializeField, LabelText("ビームを出すところ")] private Transform beamStartTransform;
    [SerializeField, LabelText("ビームを飛ばすターゲット")] private GameObject target;

    /// <summary>
    /// Inspector-editable set for one beam type: the effect object shown when the beam is released,
    /// the one shown while it charges, and the launch strength.
    /// </summary>
    [Serializable]
    public class Beam
    {
        [LabelText("ビーム(放出時)"), SerializeField] public GameObject attackSphere;
        [LabelText("ビーム(チャージ時)"), SerializeField] public GameObject lightning;

        [SerializeField, LabelText("飛ばす強さ")] public float power;
    }

    [SerializeField, LabelText("ビーム(大)のチャージ時間")] private float for2chargeTime = 1;

    private float chargeStartedTime;

    [SerializeField] private Transform neck;
    [SerializeField] private Vector3 neckR_charge;
    [SerializeField] private Vector3 neckR_attack;
    private Vector3 neckR_original;

    [SerializeField]
    public List<UnityEvent> EffectEventList;

    void Start()
    {
        // Captures the neck's local Euler angles as they are at Start, so the serialized neck
        // reference must already be assigned by then.
        neckR_original = neck.transform.localEulerAngles;
    }

    public void GetButtonDown_Attack()
    {
        lastAttackTime = Time.time;
        InAttackCollider.enabled = true;
        // The state holds one value, so at most one of these two branches runs. In any other state
        // the collider is still enabled, but no animation starts.
        if (DeeeerManager.StateEquals(DSTATE.Normal)) SingletonMonoBehaviour<DeeeerManager>.Instance.Animator_Normal.SetBool("IsAttacking", true);
        if (DeeeerManager.StateEquals(DSTATE.Human)) SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.Attack();
    }

    public void GetButtonUp_Attack()
    {
        // Both animators are reset whatever the state is, so a release that comes after a state
        // change still clears the flag that the press set.
        SingletonMonoBehaviour<DeeeerManager>.Instance.Animator_Normal.SetBool("IsAttacking", false);
        SingletonMonoBehaviour<DeeeerManager>.Instance.Animator_Human.SetBool("IsAttacking", false);
        InAttackCollider.enabled = false;
    }

    /// <summary>
    /// ステートが変わった
    /// </summary>
    public void StateChanged(DSTATE state)
    {
        // Any state other than Human fires DStateChanged on the human animator, and this includes
        // a switch from one non-human state to another.
        if (state != DSTATE.Human)
        {
            SingletonMonoBehaviour<DeeeerManager>.Instance.Animator_Human.SetTrigger("DStateChanged");
        }
    }

    private float lastAttackTime;
}
