using UnityEngine;

/// <summary>
/// Trigger volume that marks which mini-game zone the deer is standing in.
/// </summary>
public class EventZone : MonoBehaviour
{
    public ZoneType zoneType;
}
