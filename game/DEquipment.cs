/*
 * Base class for wearable items. The equipped flag is kept in step with the GameObject's active
 * state, and Use_Start and Use_Finish toggle IsUsing. DEquipChecker calls these virtual methods,
 * and subclasses can override them.
 */
using Malee;

using Sirenix.OdinInspector;


using UnityEngine;

public class DEquipment : UpdateFromEx, IGrabbable
{
    public bool IsEquipped = false;

    [HideInInspector] public bool IsUsing = false;

    public void Start()
    {
        // Applies the serialized IsEquipped flag at start, so an item that begins unequipped hides
        // itself.
        if (!IsEquipped)
        {
            OnUnequip();
        }
        else
        {
            OnEquip();
        }
    }

    public virtual void OnEquip()
    {
        IsEquipped = true;
        gameObject.SetActive(true);
    }

    public virtual void OnUnequip()
    {
        IsEquipped = false;
        gameObject.SetActive(false);
    }

    public virtual void Use_Start()
    {
        IsUsing = true;
    }

    public virtual void Use_Finish()
    {
        IsUsing = false;
    }


}
