/*
 * Pairs an effect prefab name with a sound name, both "None" by default.
 */
using UnityEngine;

[System.Serializable]
public class ImpactData{
    public string prefab = "None";
    public string sound = "None";
}
