/*
 * RayCheck casts forward, starting one unit ahead of the object, for distance against all layers
 * except IgnoreLayer, and leaves the result in Hit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RaycastDraw : UpdateFromEx
{
    [SerializeField] float distance;
    [HideInInspector] public LayerMask IgnoreLayer;
    float startDistance = 1f;
    public RaycastHit Hit;

    public bool RayCheck()
    {
        var forward = transform.forward;
        Ray ray = new Ray(transform.position + forward * startDistance, forward);
        var layer = ~IgnoreLayer.value;
        return PhysicsExtentsion.RaycastAndDraw(ray, out Hit, distance, layer);
    }
}
