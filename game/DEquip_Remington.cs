using UnityEngine;

/// <summary>
/// Every behaviour is inherited from DEquip_Gun, keyed by gunType.
/// </summary>
public class DEquip_Remington : DEquip_Gun
{

}
