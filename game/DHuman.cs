/*
 * Drives the human-form animator triggers. Each action first passes CanAnimCheck, which allows it
 * only in Normal or Human state, switches the state to Human and sets IsPlayingAnim. Attack is
 * refused while IsPlayingAnim is true, and nothing in this class sets it back to false. Attack
 * uses the IsAttacking flag when nothing is held and the Sword trigger otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class DHuman : UpdateFromEx
{
    private Animator _Animator;
    /// <summary>
    /// Looked up on first use and cached after that.
    /// </summary>
    private Animator Animator
    {
        get
        {
            if (!_Animator)
            {
                _Animator = GetComponent<Animator>();
            }
            return _Animator;
        }
    }


    /// <summary>
    /// 攻撃アニメーション中に攻撃を跳ねるようにする
    /// </summary>
    public bool IsPlayingAnim = false;

    private Rigidbody _Rigidbody;
    private Rigidbody Rigidbody
    {
        get
        {
            if (!_Rigidbody)
            {
                _Rigidbody = GetComponent<Rigidbody>();
            }
            return _Rigidbody;
        }
    }

    /// <summary>
    /// Passing true makes the Rigidbody simulated, and false makes it kinematic.
    /// </summary>
    public void Activate(bool activate)
    {
        Rigidbody.isKinematic = !activate;
    }

    public void Greet()
    {
        if (!CanAnimCheck())
        {
            return;
        }
        Animator.SetTrigger("Greet");
    }
    public void Dance()
    {
        if (!CanAnimCheck())
        {
            return;
        }
        Animator.SetTrigger("Dance");
    }
    public void Attack()
    {
        if (IsPlayingAnim)
        {
            return;
        }
        
        if (!CanAnimCheck())
        {
            return;
        }

        //何も持っていなければ通常攻撃
        if (DeeeerManager.Instance.DGrabCheckerScript.CurrentGrabType == GrabType.Other)
        {
            DeeeerManager.Instance.Animator_Human.SetBool("IsAttacking", true);
            return;
        }

        //武器をつかんでたらソードで攻撃
        DeeeerManager.Instance.DHumanScript.GetComponent<Animator>().SetTrigger("Sword");
    }
    private bool CanAnimCheck()
    {
        if (DeeeerManager.CurrentSTATEValue != DSTATE.Normal && DeeeerManager.CurrentSTATEValue != DSTATE.Human)
        {
            return false;
        }
        DeeeerManager.Instance.CurrentSTATE.SetValueIfNotEqual(DSTATE.Human);
        IsPlayingAnim = true;
        return true;
    }

}
