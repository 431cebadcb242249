/*
 * Trigger that damages whatever enters it while IsActive, using one cooldown shared by all
 * targets. The hit point is the closest point on the target's bounds to this object.
 */
using UnityEngine;
using Sirenix.OdinInspector;

/*
 * 攻撃の際にアクティブになるCollider
 * HitCollider:PunchGoSpeed等の特殊な攻撃等の際に使用
 */
public class DHitColliderSpecial : UpdateFromEx
{
    [LabelText("攻撃の種類"), SerializeField]
    private DAttackType dAttackType = DAttackType.Normal;

    private float minInterval = 0.1f;
    private float lastDamageTime = 0;
    public bool IsActive = true;

    private bool setRig;

    void Start(){
        SetRigidbody();
    }

    private void SetRigidbody()
    {
        if (setRig)
        {
            return;
        }
        setRig = true;
        if (!GetComponent<Rigidbody>())
        {
            gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!IsActive)
        {
            return;
        }

        //minInterval時間ごとに攻撃できる
        if (Time.time - lastDamageTime > minInterval)
        {
            // With minInterval at 0.1, a hit at 1.00 s blocks a different target entering at 1.05
            // s. That enter is dropped, not delayed.
            lastDamageTime = Time.time;
            var point = other.ClosestPointOnBounds(transform.position);
            DamageManager.DamageFromDeer(other, dAttackType, point);
        }


    }
}
