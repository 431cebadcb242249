// Stand-in for part of the Unity engine: Canvas, CanvasGroup, ICanvasRaycastFilter and
// RectTransformUtility.
namespace UnityEngine
{
    public partial class Canvas : Behaviour { }

    public partial class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public partial interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static partial class RectTransformUtility
    {
        // Without a camera (an overlay canvas) screen pixels are world units.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        // With a camera, the ray through the screen point meets the rect's plane; false if it runs
        // parallel to the plane or the plane is behind the camera.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = screenPoint;
            if (cam != null)
            {
                Vector3 origin = cam.transform.position;
                Vector3 dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
                Vector3 normal = rect.rotation * Vector3.forward;
                float denom = Vector3.Dot(dir, normal);
                if (Mathf.Abs(denom) < 1e-6f) return false;
                float t = Vector3.Dot(rect.position - origin, normal) / denom;
                if (t < 0f) return false;
                world = origin + dir * t;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
