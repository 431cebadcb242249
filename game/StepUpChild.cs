/*
 * Reports IsTriggerStay while a non-trigger collider on LayerMask, which StepUp sets, stays
 * inside. It clears 0.5 seconds after the last such contact, or on any exit.
 */
using UnityEngine;

public class StepUpChild : UpdateFromEx
{
    public bool IsTriggerStay;
    float remainTime = 0.5f;
    float lastStayTime;
    [HideInInspector] public LayerMask LayerMask;

    public override void UpdateMe()
    {
        if (Time.time - lastStayTime > remainTime)
        {
            IsTriggerStay = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.isTrigger) { return; }

        if ((LayerMask & (1 << other.gameObject.layer)) != 0)
        {
            IsTriggerStay = true;
            lastStayTime = Time.time;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Any exit clears it, even one by a trigger or a collider on another layer.
        IsTriggerStay = false;
    }
}
