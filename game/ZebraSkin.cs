using UnityEngine;

/// <summary>
/// Zebra model whose animation runs faster while it is ridden.
/// </summary>
public class ZebraSkin : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private float normalSpeed = 1f;
    [SerializeField] private float runSpeed = 2f;

    public void SpeedChange_Run()
    {
        animator.speed = runSpeed;
    }

    public void SpeedChange_Normal()
    {
        animator.speed = normalSpeed;
    }
}
