using UnityEngine;

/// <summary>
/// Floor switch that counts as pressed while at least one collider is inside its trigger.
/// </summary>
public class Switch : MonoBehaviour
{
    private int pressingCount;

    public bool IsPressed => pressingCount > 0;

    private void OnTriggerEnter(Collider other)
    {
        pressingCount++;
    }

    private void OnTriggerExit(Collider other)
    {
        pressingCount--;
    }
}
