using UnityEngine;

/// <summary>
/// Fires through DEquip_Gun. gunType chooses projectile effects.
/// </summary>
public class DEquip_RocketPods : DEquip_Gun
{

}
