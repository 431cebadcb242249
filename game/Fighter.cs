using UnityEngine;

/// <summary>
/// Melee attacker: the end of the attack state turns its attack volume off.
/// </summary>
public class Fighter : MonoBehaviour
{
    [SerializeField] private HitCollider hitCollider;

    public void OnHitEventEnd()
    {
        hitCollider.Disable();
    }
}
