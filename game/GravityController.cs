/*
 * Replaces global gravity on this Rigidbody with localGravity. Start disables useGravity, and each
 * fixed update applies localGravity as an acceleration.
 */
using UnityEngine;

public class GravityController : UpdateFromEx
{
    public Vector3 localGravity;

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
    }

    public override void FixedUpdateMe()
    {
        setLocalGravity();
    }
    void setLocalGravity()
    {
        rb.AddForce(localGravity, ForceMode.Acceleration);
    }
}
