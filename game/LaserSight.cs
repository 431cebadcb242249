using UnityEngine;

/// <summary>
/// Aiming laser of an enemy gun: its beam runs from startTransform along its forward, the sphere
/// marks where it ends, and IsHit is true while the beam touches the deer.
/// </summary>
public class LaserSight : UpdateFromEx
{
    [SerializeField] public Transform startTransform;
    [SerializeField] public Transform hitPointSphere;
    [SerializeField] private float distance = 50f;

    public bool IsHit { get; private set; }

    public override void UpdateMe()
    {
        Ray ray = new Ray(startTransform.position, startTransform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, distance))
        {
            hitPointSphere.position = hit.point;
            IsHit = hit.transform.GetComponent<DHitbox>();
        }
        else
        {
            hitPointSphere.position = ray.origin + ray.direction * distance;
            IsHit = false;
        }
    }
}
