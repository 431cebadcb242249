/*
 * Each update writes a target's world position into _ObjectPosition on every listed renderer's
 * shared material, in edit mode too; while the player hitbox is invincible the damaged target is
 * used instead.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PosToShader : UpdateFromEx
{
    [SerializeField] Transform positionTargetTransform;
    [SerializeField] Transform positionTargetTransform_Damaged;
    [SerializeField] private float targetDistance = 1f;
    [SerializeField] List<Renderer> RendererList;

    [SerializeField] List<GameObject> InternalOrgans;
    public override void UpdateMe()
    {
        var tra = positionTargetTransform;
        if (DeeeerManager.Instance.DHitboxScript.IsInvincible){
            tra = positionTargetTransform_Damaged;
        }
        foreach (var item in RendererList)
        {
            // Because sharedMaterial is used, every renderer sharing that material gets the value.
            item.sharedMaterial.SetVector("_ObjectPosition", tra.position);
        }
    }
}
