/*
 * On collision, pushes the other rigidbody along this object's up axis, scaled by its mass so
 * every body gets the same acceleration.
 */
using UnityEngine;
using DG.Tweening;
using Cinemachine;

public class Trampoline : UpdateFromEx
{
    public float force = 100f;

    void OnCollisionEnter(Collision collision)
    {
        var rb = collision.rigidbody;
        rb.AddForce(transform.up * force * rb.mass);
    }
}
