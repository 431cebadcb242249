/*
 * Component holding a public, inspector-visible list of PoolData entries, with no behaviour of its
 * own.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolVisualizer : MonoBehaviour
{
    public List<PoolData> allPoolData = new List<PoolData>();
}
