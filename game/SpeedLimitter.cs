/*
 * Each fixed update caps every listed Rigidbody's speed at MaxMagnitude and keeps its direction;
 * at speed 150 with the default 100, it is cut to 100.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

public class SpeedLimitter : UpdateFromEx
{
    [SerializeField] public float MaxMagnitude = 100;
    [SerializeField] List<Rigidbody> RigidbodyList;

    public override void FixedUpdateMe()
    {
        foreach (var rb in RigidbodyList)
        {
            if (rb.velocity.magnitude > MaxMagnitude)
            {
                rb.velocity = Vector3.ClampMagnitude(rb.velocity, MaxMagnitude);
            }
        }
    }
}
