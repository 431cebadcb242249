/*
 * Damage receiver for the DEEEER, reparented under either the Normal or the Human anchor point.
 * GetDamage ignores hits during invincibility. Otherwise it lowers health through DStatusScript,
 * starts an invincibility window counted in real time, optionally blows the body off and plays a
 * random voice. The interval overload puts a per-hitbox cooldown in front of it. GetDamageReaction
 * turns the attacker's direction into an animator index for the Normal-state damage animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Collider))]
public class DHitbox : UpdateFromEx
{
    [SerializeField]
    public float HP = 100;
    [LabelText("無敵時間"), SerializeField]
    private float invincibleTime = 0.5f;
    [SerializeField]
    private float m_MoveSpeed = 0.01f;
    [SerializeField]
    private Transform HitboxPoint_Normal = default;
    [SerializeField]
    private Transform HitboxPoint_Human = default;
    public bool IsInvincible = false;
    [SerializeField]
    private DBlowOff blowOff = default;
    [SerializeField]
    private AudioClip[] voices = default;

    private void Start()
    {
        SetHitBoxPoint(HitboxPoint_Normal);
    }

    public void SetHitBoxPoint(Transform t)
    {
        // After parenting, the world rotation is copied and local position and scale are reset, so
        // the hitbox matches the anchor's pose and inherits its scale.
        transform.parent = t;
        transform.rotation = t.rotation;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    public void SetHitBoxPoint_Normal()
    {
        SetHitBoxPoint(HitboxPoint_Normal);
    }
    public void SetHitBoxPoint_Human()
    {
        SetHitBoxPoint(HitboxPoint_Human);
    }

    /// <summary>
    /// ダメージを受ける
    /// </summary>
    /// <returns>HPが減ったかどうか</returns>
    public bool GetDamage(float damage, bool activateRagdoll)
    {
        if (IsInvincible)
        {
            print("無敵時間内なのでスルー");
            return false;
        }

        //DEEEERのHPを減らす
        DeeeerManager.Instance.DStatusScript.ChangeHP(-damage);

        BeInvincible();

        if (activateRagdoll)
        {
            BlowOff();
        }

        PlayVoice();

        return true;
    }

    public void BlowOff()
    {
        // Blow-off is applied from one unit below the hitbox.
        blowOff.BlowOff(transform.position - Vector3.up);
    }

    private void PlayVoice()
    {
        if(voices.Length == 0){
            return;
        }
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked.
        var rand = Random.Range(0,voices.Length);
        SoundManager.PlaySound_OneShot(voices[rand]);
    }

    private float lastDamagedTime = 0;
    /// <summary>
    /// ダメージを受ける　攻撃のインターバル込み
    /// </summary>
    /// <param name="damageInterval">攻撃のインターバル</param>
    /// <returns>HPが減ったかどうか</returns>
    public bool GetDamage(float damage,float damageInterval, bool activateRagdoll)
    {
        // A zero or negative interval skips the cooldown and leaves lastDamagedTime untouched.
        if (damageInterval <= 0)
        {
            return GetDamage(damage, activateRagdoll);
        }

        // The time is stamped even when the inner call is refused by invincibility. With interval
        // 1, a hit at 2.0 s stamps 2.0, a hit at 2.5 s is dropped, and a hit at 3.1 s passes.
        if (Time.time - lastDamagedTime > damageInterval)
        {
            lastDamagedTime = Time.time;
            return GetDamage(damage, activateRagdoll);
        }
        return false;
    }

    public void GetDamageReaction(Collider collider, Vector3 from)
    {
        var angle = HitAngle(collider, from);

        if (DeeeerManager.StateEquals(DSTATE.Normal))
        {
            var anim = DeeeerManager.Instance.Animator_Normal;
            anim.SetInteger("IDInt", AngleToIndex(angle));
            anim.SetTrigger("Damaged");
        }
    }

    /// <summary>
    /// 攻撃を受けた際の敵との角度を求める
    /// </summary>
    /// <param name="col">自分のcollider</param>
    /// <param name="from">攻撃源</param>
    private float HitAngle(Collider col, Vector3 from)
    {
        var vec = col.ClosestPointOnBounds(from) - col.transform.position;
        var cross = Vector3.Cross(col.transform.forward, vec);
        // The angle is negative when the hit point lies left of forward, because Unity's
        // left-handed cross product then has y below zero.
        return Vector3.Angle(col.transform.forward, vec) * (cross.y < 0 ? -1 : 1);
    }
    private int AngleToIndex(float angle)
    {
        // Results truncate toward zero: 30 gives 1, 130 gives 3, 180 gives 4, -30 gives -1 and
        // -130 gives -3.
        if (angle >= 0)
        {
            return (int)((angle + 60) / 60);
        }
        else
        {
            return (int)((angle - 60) / 60);
        }
    }


    public void BeInvincible()
    {
        StartCoroutine(_BeInvincible());
    }

    public IEnumerator _BeInvincible()
    {
        IsInvincible = true;
        // Real-time wait, so a slowed or paused time scale does not lengthen invincibility.
        yield return new WaitForSecondsRealtime(invincibleTime);
        IsInvincible = false;
    }
}
