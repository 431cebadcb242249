/*
 * Maps each ZoneType to its scene name and spawn transform, set in the inspector;
 * SerializedMonoBehaviour lets the Dictionary be serialized, and CanUse_EnemyEditor holds an
 * object reference.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[System.Serializable]
public class Zones : SerializedMonoBehaviour
{
   [System.Serializable]
   public struct ZoneInfo
    {
        public string SceneName;
        public Transform SpawnTransform;
    }
   public Dictionary<ZoneType, ZoneInfo> ZoneInfos = new Dictionary<ZoneType, ZoneInfo>();

    [SerializeField] public GameObject CanUse_EnemyEditor;
}
