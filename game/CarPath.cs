using UnityEngine;

/// <summary>
/// Drives a city car from way point to way point until it is stopped.
/// </summary>
public class CarPath : UpdateFromEx
{
    [SerializeField] private WayPoint nextPoint;
    [SerializeField] private float speed = 10f;

    private WayPoint previousPoint;
    private bool isRunning = true;

    /// <summary>
    /// True while the car drives; only a running car knocks the deer away.
    /// </summary>
    public bool IsRunning => isRunning && nextPoint;

    public override void UpdateMe()
    {
        if (!IsRunning)
        {
            return;
        }

        Vector3 target = nextPoint.transform.position;
        Vector3 toTarget = target - transform.position;
        float step = speed * Time.deltaTime;

        if (toTarget.magnitude <= step)
        {
            // Arrived: a random neighbour of this point, if it can, not the one just left.
            transform.position = target;
            WayPoint arrived = nextPoint;
            nextPoint = arrived.GetNext(previousPoint);
            previousPoint = arrived;
            return;
        }

        transform.rotation = Quaternion.LookRotation(toTarget);
        transform.position += toTarget.normalized * step;
    }

    public void Stop()
    {
        isRunning = false;
    }
}
