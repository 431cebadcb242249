/*
 * Marks a pickup trigger with the equipment type that DEquipChecker equips when the player mounts
 * it.
 */
using Sirenix.OdinInspector;


using UnityEngine;
using UnityEngine.VFX;

public class DEquipChanger : UpdateFromEx
{
    [SerializeField] public DEquipType EquipType;
}
