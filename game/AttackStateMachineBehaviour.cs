/*
 * Animator state behaviour that ends a Fighter's current hit when its state exits, by calling
 * OnHitEventEnd on the animator's object.
 */
using UnityEngine;

public class AttackStateMachineBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {

    }

    //ステート終了時にアタックを終了させる
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //アニメーターからFighterスクリプトを持ってくる
        //存在確認も
        Fighter fighter = animator.transform.GetComponent<Fighter>();
        // Objects without a Fighter exit the state with no effect.
        if (fighter)
        {
            fighter.OnHitEventEnd();
        }
    }
}
