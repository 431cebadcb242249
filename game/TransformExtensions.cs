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

    /// <summary>
    /// Moves the transform up by y in world space.
    /// </summary>
    public static void AddPositionY(this Transform t, float y)
    {
        Vector3 position = t.position;
        position.y += y;
        t.position = position;
    }

    /// <summary>
    /// Sets one axis of the world rotation and keeps the other two.
    /// </summary>
    public static void SetEulerAngleX(this Transform t, float x)
    {
        Vector3 angles = t.eulerAngles;
        angles.x = x;
        t.eulerAngles = angles;
    }

    public static void SetEulerAngleY(this Transform t, float y)
    {
        Vector3 angles = t.eulerAngles;
        angles.y = y;
        t.eulerAngles = angles;
    }

    public static void SetEulerAngleZ(this Transform t, float z)
    {
        Vector3 angles = t.eulerAngles;
        angles.z = z;
        t.eulerAngles = angles;
    }

    /// <summary>
    /// Sets one axis of the rotation relative to the parent and keeps the other two.
    /// </summary>
    public static void SetLocalEulerAngleX(this Transform t, float x)
    {
        Vector3 angles = t.localEulerAngles;
        angles.x = x;
        t.localEulerAngles = angles;
    }

    public static void SetLocalEulerAngleZ(this Transform t, float z)
    {
        Vector3 angles = t.localEulerAngles;
        angles.z = z;
        t.localEulerAngles = angles;
    }
}
