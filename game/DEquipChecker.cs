/*
 * Tracks the equipment pickup the deer is standing in and the equipment it wears. Trigger
 * callbacks keep at most one nearby DEquipChanger. A mount press equips that pickup and destroys
 * it, while holding the mount button for unequipTime drops the last-worn item back into the world
 * as a new pickup prefab. Attack presses go to Use_Start and Use_Finish on every worn item, and
 * UpdateMe refreshes the equip and unequip UI buttons and the look-at each frame. DeeeerManager
 * calls StateChanged to re-parent the equipment onto the head transform for the new form.
 */
using Sirenix.OdinInspector;

using System.Collections.Generic;

using UnityEngine;

public class DEquipChecker : UpdateFromExSerialized
{
    [SerializeField] private Transform EquipParent;
    [SerializeField, BoxGroup("頭Transform")] private Transform Head_Normal;
    [SerializeField, BoxGroup("頭Transform")] private Transform Head_Human;
    [SerializeField, BoxGroup("頭Transform")] private Transform Head_Ride;
    [SerializeField] private Transform AntlersParent;

    [SerializeField] private MalbersAnimations.Utilities.LookAt lookAt;

    private DEquipChanger currentDEquipChanger;
    [SerializeField] private Animator gunAnimator;

    bool isAttacking = false;

    /// <summary>
    /// Maps each equip type to the equipment component on the deer and to the prefab spawned when
    /// that item is dropped. Every type a pickup can carry needs an entry here, or Equip throws
    /// KeyNotFoundException.
    /// </summary>
    [DictionaryDrawerSettings] public Dictionary<DEquipType, DEquipInfo> DEquipments = new Dictionary<DEquipType, DEquipInfo>();
    [System.Serializable]
    public struct DEquipInfo
    {
        public DEquipment Equipment;
        public GameObject Prefab;
    }

    //アイテム装備
    public bool IsEquiped => CurrentEquipTypes.Count > 0;
    /// <summary>
    /// Order matters: Unequip removes the last entry, and Equip moves a type that is equipped again
    /// to the end.
    /// </summary>
    private List<DEquipType> CurrentEquipTypes = new List<DEquipType>();
    /// <summary>
    /// Seconds the mount button must be held to unequip.
    /// </summary>
    private float unequipTime = 1.0f;

    void Start()
    {
        AntlersParent.gameObject.SetActive(true);
    }

    public bool CanEquip()
    {
        return currentDEquipChanger != null && (DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Human));
    }
    public bool CanUnquip()
    {
        // Unequip is offered only when no pickup is nearby, so the same button never means both
        // actions at once.
        return CurrentEquipTypes.Count > 0 && CanEquip() == false && (DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Human));
    }
    public override void UpdateMe()
    {
        SingletonSerializedMonoBehaviour<UIManager>.Instance.EquipButton.SetActive(CanEquip());
        SingletonSerializedMonoBehaviour<UIManager>.Instance.UnequipButton.SetActive(CanUnquip());

        lookAt.Active = isAttacking;
    }

    public void StateChanged(DSTATE dSTATE)
    {
        // The parent is reactivated first, so that only the riding case below can leave it hidden.
        EquipParent.gameObject.SetActive(true);

        if (dSTATE == DSTATE.Human)
        {
            EquipParent.parent = Head_Human;
        }
        else if (dSTATE == DSTATE.Ride)
        {
            EquipParent.parent = Head_Ride;

            if (SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.DVehicleCheckerScript.IsRiding)
            {
                EquipParent.gameObject.SetActive(false);
            }
        }
        else
        {
            EquipParent.parent = Head_Normal;
        }

        // The chained assignment resets both local position and local rotation to zero relative to
        // the new head.
        EquipParent.localPosition = EquipParent.localEulerAngles = Vector3.zero;
    }

    void OnTriggerStay(Collider other)
    {
        // The first pickup entered is kept until its trigger is left, so overlapping pickups do
        // not replace each other.
        if (currentDEquipChanger != null)
        {
            return;
        }

        if (other.tag == "EquipTrigger")
        {
            currentDEquipChanger = other.GetComponent<DEquipChanger>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "EquipTrigger" && currentDEquipChanger != null)
        {
            // Only leaving the stored pickup's trigger clears it.
            var equipChanger = other.GetComponentInParent<DEquipChanger>();
            if (currentDEquipChanger == equipChanger)
            {
                currentDEquipChanger = null;
            }
        }
    }


    public bool GetButtonDown_Mount()
    {
        pressedTime = 0;
        SingletonSerializedMonoBehaviour<UIManager>.Instance.UnequipTimer.fillAmount = 0;

        // Short-circuit: Equip runs only when CanEquip holds, but the hold timer is reset either
        // way.
        return CanEquip() && Equip();
    }
    float pressedTime = 0;

    public void GetButton_Mount()
    {
        pressedTime += Time.deltaTime;
        // Fill ratio of the hold. With unequipTime 1.0 and 0.5 s held, the UI timer shows half
        // full.
        float rate = pressedTime / unequipTime;
        SingletonSerializedMonoBehaviour<UIManager>.Instance.UnequipTimer.fillAmount = rate;

        // The timer restarts after each drop, so if the button stays held the next item is dropped
        // after another unequipTime seconds.
        if (rate >= 1)
        {
            pressedTime = 0;
            Unequip();
        }
    }

    public void GetButtonUp_Mount()
    {
        pressedTime = 0;

        SingletonSerializedMonoBehaviour<UIManager>.Instance.UnequipTimer.fillAmount = 0;
    }

    //装備の使用
    public bool GetButtonDown_Attack()
    {
        // Returns true when any item is worn, which tells the caller whether equipment handled the
        // press.
        if (CurrentEquipTypes.Count > 0)
        {
            isAttacking = true;
            foreach (var equipType in CurrentEquipTypes)
            {
                DEquipments[equipType].Equipment.Use_Start();
            }
            return true;
        }
        return false;
    }
    public bool GetButtonUp_Attack()
    {
        // Cleared unconditionally, so the look-at turns off even when nothing is equipped.
        isAttacking = false;
        if (CurrentEquipTypes.Count > 0)
        {
            foreach (var equipType in CurrentEquipTypes)
            {
                DEquipments[equipType].Equipment.Use_Finish();
            }
            return true;
        }
        return false;
    }

    //装備
    bool Equip()
    {
        if (currentDEquipChanger == null)
        {
            return false;
        }

        AntlersParent.gameObject.SetActive(false);

        DEquipType type = currentDEquipChanger.EquipType;

        // OnEquip is called even when this type is already worn.
        DEquipments[type].Equipment.OnEquip();
        // Removing the type here and adding it again below moves an already worn type to the end
        // of the list instead of adding it twice. The Gun timeline plays only when the Desert
        // Eagle was not already worn.
        if (CurrentEquipTypes.Contains(type))
        {
            CurrentEquipTypes.Remove(type);
        }
        else
        {
            if (type == DEquipType.DesertEagle)
            {
                SingletonSerializedMonoBehaviour<CityTimelineManager>.Instance.PlayTimeline(PlayableType.Gun);
            }
        }
        CurrentEquipTypes.Add(type);

        // The pickup's parent object is destroyed, so the DEquipChanger is expected to sit on a
        // child of the pickup root.
        Destroy(currentDEquipChanger.transform.parent.gameObject);
        currentDEquipChanger = null;

        SoundManager.PlaySound(SEType.Deer_Equip);

        return true;
    }

    //離脱
    bool Unequip()
    {
        if (CurrentEquipTypes.Count <= 0)
        {
            return false;
        }

        DEquipType t = CurrentEquipTypes[CurrentEquipTypes.Count - 1];
        CurrentEquipTypes.Remove(t);

        var equipment = DEquipments[t].Equipment;
        equipment.OnUnequip();
        var prefab = DEquipments[t].Prefab;
        // Spawns the dropped pickup at the worn item's position with the prefab's own rotation.
        // This runs after OnUnequip, which deactivates the item's GameObject, and the item's
        // position is still read here.
        Instantiate(prefab, equipment.transform.position, prefab.transform.rotation);

        if (CurrentEquipTypes.Count <= 0)
        {
            AntlersParent.gameObject.SetActive(true);
        }

        SoundManager.PlaySound(SEType.Deer_Unequip);

        return true;
    }

    public void Fire()
    {
        gunAnimator.Play("shot", 0, 0);
    }
}
