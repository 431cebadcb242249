/*
 * Turns the chainsaw on while the equipment is in use and off when use ends, through the
 * ChainSaw_Controller on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ChainSaw_Controller))]
public class DEquip_ChainSaw : DEquipment
{
    private ChainSaw_Controller _chainSaw_Controller;
    /// <summary>
    /// Fetched on first access and then cached; RequireComponent keeps the component present.
    /// </summary>
    private ChainSaw_Controller chainSaw_Controller
    {
        get
        {
            if (!_chainSaw_Controller)
            {
                _chainSaw_Controller = this.GetComponent<ChainSaw_Controller>();
            }
            return _chainSaw_Controller;
        }
    }

    public override void Use_Start()
    {
        chainSaw_Controller.Enable();
    }


    public override void Use_Finish()
    {
        chainSaw_Controller.Disable();
    }
    
}
