/*
 * Each update forwards the Attack button to the assigned equipment: a press calls Use_Start and a
 * release calls Use_Finish.
 */
using UnityEngine;

public class VehicleItemController : UpdateFromEx
{
    [SerializeField]private DEquipment dEquipment;

    public override void UpdateMe()
    {
        DEquipment equipment = dEquipment;
        if (InputUtility.GetButtonDown("Attack"))
        {

            equipment.Use_Start();
        }
        if (InputUtility.GetButtonUp("Attack"))
        {

            equipment.Use_Finish();
        }
    }
}
