/*
 * When its state is entered, clears the DHuman script's IsPlayingAnim flag, which SpeedEffect
 * checks before allowing a charge.
 */
using UnityEngine;

public class DHumanBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.IsPlayingAnim = false;
    }
}
