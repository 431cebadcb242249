/*
 * An AK47 gun that fires just as DEquip_Gun does, with nothing added.
 */
using UnityEngine;

public class DEquip_AK47 : DEquip_Gun
{
}
