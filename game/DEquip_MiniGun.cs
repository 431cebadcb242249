using UnityEngine;

/// <summary>
/// Same firing as DEquip_Gun. gunType selects its effects.
/// </summary>
public class DEquip_MiniGun : DEquip_Gun
{
}
