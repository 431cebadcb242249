/*
 * Records the local position and rotation of each target at Start, and PositionInit puts them
 * back, matching entries by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehiclePostionSetter : MonoBehaviour
{
    [SerializeField] private List<Transform> Targets;

 private   List<Vector3> InitLocalPositions = new List<Vector3>();
   private List<Quaternion> InitLocalRotations = new List<Quaternion>();
    // Use this for initialization
    void Start()
    {
        foreach (var item in Targets)
        {
            InitLocalPositions.Add(item.localPosition);
            InitLocalRotations.Add(item.localRotation);
        }
    }

    public void PositionInit()
    {
        // Skips restoring when the recorded counts differ from Targets, as before Start has run or
        // after the list changes size.
        if (Targets.Count != InitLocalPositions.Count)
        {
            return;
        }

        print("PositionInit");
        for (int i = 0; i < Targets.Count; i++)
        {
            Targets[i].localPosition = InitLocalPositions[i];
            Targets[i].localRotation = InitLocalRotations[i];
        }
    }
}
