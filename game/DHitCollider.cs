/*
 * Attack trigger that starts disabled and, each time Enable runs, clears its list of hit objects,
 * so a recorded object is damaged at most once per activation. On the first Enable it adds a
 * kinematic Rigidbody if none exists, so trigger events can fire. Hits go to
 * DamageManager.DamageFromDeer with the configured attack type.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;


/*
 * 攻撃の際にアクティブになるCollider
 * HitCollider:PunchGoSpeed等の特殊な攻撃等の際に使用
 */
[ExecuteInEditMode]
public class DHitCollider : HitCollider
{
    [LabelText("攻撃の種類"), SerializeField]
    private DAttackType dAttackType = DAttackType.Normal;

    private List<GameObject> AttackedObjects = new List<GameObject>();

    /// <summary>
    /// Guard so the Rigidbody check runs only once for the component's lifetime.
    /// </summary>
    private bool setRig;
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


    public override void Enable()
    {
        base.Enable();
        AttackedObjects.Clear();
        SetRigidbody();
    }
    public override void Disable()
    {
        base.Disable();
    }

    public virtual void Start(){
        GetComponent<Collider>().enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!AttackedAlready(other)){
            DamageManager.DamageFromDeer(other, dAttackType);
        }
    }

    /// <summary>
    /// Records the collider's object when it carries ObjectHasHealthBar or EnemyHitBox and reports
    /// true on a repeat. A collider with neither component is never recorded, so it is damaged on
    /// every enter.
    /// </summary>
    private bool AttackedAlready(Collider other)
    {
        //敵のObjectHasHealthBar
        var enemyHealth = other.GetComponent<ObjectHasHealthBar>();
        if (enemyHealth){
            if (!AttackedObjects.Contains(other.gameObject)){
                AttackedObjects.Add(other.gameObject);
            }
            else{
                return true;
            }
        }

        //棒とかに当たるのをやめる
        var hb = other.GetComponent<EnemyHitBox>();
        if (hb){
            var otherObj = hb.gameObject;
            if (!AttackedObjects.Contains(otherObj)){
                AttackedObjects.Add(otherObj);
            }else{
                return true;
            }
        }
        return false;
    }

}
