/*
 * Puts its object on the DeerHitCollider layer at Start, in edit mode too, and stores its
 * SwitchKeyType.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;

[ExecuteInEditMode]
public class SwitchKey : MonoBehaviour
{
    [SerializeField]public SwitchKeyType KeyType;
    private void Start ()
    {
        gameObject.layer = LayerMask.NameToLayer("DeerHitCollider");
    }
    
}
