/*
 * Gives other code one scene Transform to parent spawned vehicles under.
 */
using UnityEngine;

public class SpawnParentManager : SingletonMonoBehaviour<SpawnParentManager>
{
    [SerializeField] public Transform Parent_Vehicles;
}
