/*
 * Randomizes the order of targetParent's children from startIndex onward when it starts, leaving
 * the earlier children in place and the final child at the bottom.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LorleRel;

public class CreditsSort : MonoBehaviour
{
    [SerializeField]private Transform targetParent;
    [SerializeField]private int startIndex;
    private void Start ()
    {
        Initialize();
    }
    public void Initialize()
    {
        Transform currentCredit = targetParent.GetChild(targetParent.childCount - 1);
        // Set aside first so the last credit is not part of the shuffle.
        currentCredit.parent = null;
        Transform tmpParent = new GameObject().transform;
        int childCount = targetParent.childCount;
        List<Transform> targetList = new List<Transform>();
        for (int i = startIndex; i < childCount; i++)
        {
            // Each detach shifts the remaining children down, so startIndex always points at the
            // next child to move.
            Transform target = targetParent.GetChild(startIndex);
            targetList.Add(target);
            target.parent = tmpParent;
        }
        // Sorting by a fresh Guid per item gives a random order.
        targetList = targetList.OrderBy(i => System.Guid.NewGuid()).ToList();
        for (int i = 0; i < targetList.Count; i++)
        {
            targetList[i].parent = targetParent;
        }
        // Re-added after the shuffled children, so it ends up last again.
        currentCredit.parent = targetParent;
    }
}
