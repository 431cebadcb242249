using UnityEngine;

public static class PhysicsExtentsion
{
    /// <summary>
    /// Physics.Raycast that also draws the ray in the scene view, up to the hit point when
    /// something is hit.
    /// </summary>
    public static bool RaycastAndDraw(Ray ray, out RaycastHit hit, float distance, int layerMask)
    {
        bool isHit = Physics.Raycast(ray, out hit, distance, layerMask);
        Debug.DrawLine(ray.origin, isHit ? hit.point : ray.origin + ray.direction * distance);
        return isHit;
    }
}
