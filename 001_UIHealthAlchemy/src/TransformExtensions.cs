using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Puts the transform at its parent's origin with no rotation and unit scale.
    /// </summary>
    public static void Reset(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = new Vector3(1, 1, 1);
    }

    public static void ResetToParent(this Transform t, GameObject aParent)
    {
        // Setting parent keeps world placement, so local values are reset after it to snap onto
        // the parent.
        t.parent = aParent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = new Vector3(1, 1, 1);
    }

    public static void ResetExcludeScale(this Transform t)
    {
        // Sets world position, not local, and leaves scale unchanged.
        t.position = Vector3.zero;
        t.localRotation = Quaternion.identity;
    }
}
