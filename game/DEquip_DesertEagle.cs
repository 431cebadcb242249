/*
 * A Desert Eagle gun whose behaviour comes wholly from DEquip_Gun.
 */
using UnityEngine;

public class DEquip_DesertEagle : DEquip_Gun
{

}
