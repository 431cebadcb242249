/*
 * Relays Animator state callbacks to UnityEvents set in the inspector: entering the state, each
 * update tick while in it, and leaving it each fire their own event list. On exit, after the exit
 * events run, the head controller is also told that getting up has finished.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimStateBehavior : StateMachineBehaviour
{
    [SerializeField]
    public UnityEvent EnterEvents = new UnityEvent();
    [SerializeField]
    public UnityEvent UpdateEvents = new UnityEvent();
    [SerializeField]
    public UnityEvent ExitEvents = new UnityEvent();

    override public void OnStateEnter( Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex )
    {
        this.EnterEvents.Invoke();
    }

    override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        this.UpdateEvents.Invoke();
    }

    override public void OnStateExit( Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex )
    {
        this.ExitEvents.Invoke();
        DeeeerManager.Instance.HeadControllerScript.GetUpFinished();
    }
}
