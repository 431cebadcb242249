/*
 * Fades a skinned mesh as the main camera comes near. Within tStartDistance the _Color alpha is
 * distance over tStartDistance, and farther away the color is set back to white. camTransform is
 * cached in Start.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;
public class TransparentShaderController : UpdateFromEx
{
    [SerializeField] float tStartDistance=1;
    [SerializeField] float tEndDistance=0.1f;
    private Transform camTransform;
    [SerializeField] SkinnedMeshRenderer smeshRenderer;
   
    private void Start()
    {
        camTransform = Camera.main.transform;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void UpdateMe()
    {
        float distance = Vector3.Distance(transform.position, camTransform.position);

        if (distance<tStartDistance)
        {
            Color targetColor;
            if (distance==0)
            {
                targetColor = new Color(1, 1, 1, 0);
            }
            else
            {
                // With tStartDistance 1 and a distance of 0.25, alpha is 0.25.
                targetColor = new Color(1, 1, 1, distance / tStartDistance);
            }
          
            smeshRenderer.material.SetColor("_Color", targetColor);

            return;
        }
        smeshRenderer.material.color = Color.white;
    }

   
}
