using UnityEngine;

/// <summary>
/// Inherits all firing from DEquip_Gun, with effects chosen by gunType.
/// </summary>
public class DEquip_Rpg : DEquip_Gun
{

}
