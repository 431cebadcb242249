/*
 * Makes the player hitbox invincible whenever the animator enters the attached state.
 */
using UnityEngine;

public class DRollingStateBehavior : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.BeInvincible();
    }
}
