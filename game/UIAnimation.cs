using DG.Tweening;
using UnityEngine;

/// <summary>
/// HUD element shown and hidden by activating its GameObject; showing it gives a short pop.
/// </summary>
public class UIAnimation : MonoBehaviour
{
    [SerializeField] float popScale = 0.2f;
    [SerializeField] float popTime = 0.2f;
    Tween pop;

    public void SetActive(bool active)
    {
        // Some callers repeat this every frame, so only a change animates.
        if (gameObject.activeSelf == active)
        {
            return;
        }

        gameObject.SetActive(active);
        if (active)
        {
            // Completing the previous pop first puts the scale back where it started.
            if (pop != null)
            {
                pop.Kill(true);
            }
            pop = transform.DOPunchScale(Vector3.one * popScale, popTime);
        }
    }

    public void Change()
    {
        SetActive(!gameObject.activeSelf);
    }
}
