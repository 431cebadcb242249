/*
 * Lifts the character onto steps. A non-trigger collider on layerMask inside this trigger, while
 * grounded and moving and with nothing reported by the child trigger, tweens the parent
 * ThirdPersonEngine upward. A waitTime cooldown, also applied at start, separates lifts.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ThirdPersonEngineController;

public class StepUp : UpdateFromEx
{
    [SerializeField] float up = 0.4f;
    [SerializeField] float forward = 0.4f;
    [SerializeField] float duration = 0.1f;
    [SerializeField] float waitTime = 0.2f;

    ThirdPersonEngine tpe = null;

    [SerializeField] LayerMask layerMask = default;

    float remainingTime = 0;
    [SerializeField] StepUpChild stepUpChild = default;

    void Start()
    {
        tpe = GetComponentInParent<ThirdPersonEngine>();
        remainingTime = waitTime;
        stepUpChild.LayerMask = layerMask;
    }

    public override void UpdateMe()
    {
        remainingTime -= Time.deltaTime;
    }

    private void OnTriggerStay(Collider other)
    {
        if (remainingTime > 0) { return; }
        if (other.isTrigger) { return; }
        if (stepUpChild.IsTriggerStay) { return; }

        // The layer test shifts 1 by the collider's layer, so layer 8 checks bit 256 of the mask.
        if (tpe.isGrounded &&
            (layerMask & (1 << other.gameObject.layer)) != 0)
        {
            if (DeeeerManager.MoveInput.y != 0 || DeeeerManager.MoveInput.x != 0)
            {
                // The target height is this trigger's world Y plus up, not the character's own Y.
                tpe.transform.DOMoveY(up + transform.position.y, duration);
                remainingTime = waitTime;
            }
        }
    }
}
