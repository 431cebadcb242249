/*
 * Keeps a skinned mesh renderer and a set of materials alongside a three-value CowType enum.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;
public class CowTypeChanger : MonoBehaviour
{
    [SerializeField] private SkinnedMeshRenderer skinned;
    [SerializeField] private Material[] materials;
    public enum CowType
    {
        Normal,
        Big,
        Black
    }
}
