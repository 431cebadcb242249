/*
 * One node in a waypoint graph. GetNext picks a random next point, Start hides the marker's
 * renderer and logs an error if no link is set, and in the editor the selected node draws green
 * lines to each of its next points.
 */
using UnityEngine;

public class WayPoint : UpdateFromEx {
    public bool isBusStop;
    public WayPoint[] NextPoint;

    public WayPoint GetNext(WayPoint previous)
    {
        int r = Random.Range(0, NextPoint.Length);
        if(NextPoint[r] == previous)
        {
            // If the pick equals previous, the next slot is used instead: with three points and r
            // = 2, r becomes 0. With a single point, that point is returned even when it is
            // previous.
            r = (r + 1) % NextPoint.Length;
        }
        return NextPoint[r];
    }

    // Use this for initialization
    void Start()
    {
        Renderer ren = GetComponent<Renderer>();
        if(ren!=null)
        {
            ren.enabled = false;
        }

        if(NextPoint.Length < 1 || NextPoint[0] == null)
        {
            Debug.LogError("Next Point Not Set "+ gameObject.name);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        foreach(var p in NextPoint)
        {
            Gizmos.DrawLine(transform.position, p.transform.position);
        }
    }
}
