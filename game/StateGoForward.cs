/*
 * Animator state behaviour holding serialized forward and duration values.
 */
using UnityEngine;

using DG.Tweening;



public class StateGoForward : StateMachineBehaviour

{

    [SerializeField]

    private float forward = 1f;



    [SerializeField]

    private float duration = 0.1f;

}
