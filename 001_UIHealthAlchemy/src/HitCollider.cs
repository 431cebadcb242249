using UnityEngine;

/// <summary>
/// Attack volume that is switched on for the length of an attack and off after it.
/// </summary>
public class HitCollider : MonoBehaviour
{
    private Collider _hitCollider;
    private Collider hitCollider
    {
        get
        {
            if (!_hitCollider)
            {
                _hitCollider = GetComponent<Collider>();
            }
            return _hitCollider;
        }
    }

    public virtual void Enable()
    {
        hitCollider.enabled = true;
    }

    public virtual void Disable()
    {
        hitCollider.enabled = false;
    }
}
