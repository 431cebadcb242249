using UnityEngine;

/// <summary>
/// Attack volume that is switched on for the length of an attack and off after it.
/// </summary>
public class HitCollider : MonoBehaviour
{
    public virtual void Enable()
    {
        GetComponent<Collider>().enabled = true;
    }

    public virtual void Disable()
    {
        GetComponent<Collider>().enabled = false;
    }
}
