using UnityEngine;

/// <summary>
/// Runs the chainsaw while the attack is held: the blade's hit volume is on and the engine sound
/// plays until Disable.
/// </summary>
public class ChainSaw_Controller : MonoBehaviour
{
    [SerializeField] private HitCollider bladeCollider;
    [SerializeField] private AudioSource engineSound;

    public void Enable()
    {
        bladeCollider.Enable();
        engineSound.Play();
    }

    public void Disable()
    {
        bladeCollider.Disable();
        engineSound.Stop();
    }
}
