using UnityEngine;

/// <summary>
/// Melee attacker: the animation's hit event turns its attack volume on and the end of the attack
/// state turns it off.
/// </summary>
public class Fighter : MonoBehaviour
{
    [SerializeField] private HitCollider hitCollider;

    /// <summary>
    /// Called by an animation event at the moment of the hit.
    /// </summary>
    public void OnHitEvent()
    {
        hitCollider.Enable();
    }

    public void OnHitEventEnd()
    {
        hitCollider.Disable();
    }
}
