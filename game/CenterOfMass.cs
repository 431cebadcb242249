/*
 * Moves the attached Rigidbody's center of mass to a fixed local offset, pushes the body upward
 * with a constant force every physics step, and draws the offset point for debugging.
 */
using UnityEngine;

public class CenterOfMass : UpdateFromEx {
    [SerializeField]
    Vector3 center = new Vector3(0, -0.2f, 0);
    Rigidbody rb;
    [SerializeField]
    float forceUp;
    void Start() {
        rb = GetComponent<Rigidbody>();
        rb.centerOfMass = center;
    }

    public override void UpdateMe() {
        // The offset is rotated into world space so that the line follows the body's orientation.
        Debug.DrawLine(transform.position, transform.position + transform.rotation * center);
    }

    public override void FixedUpdateMe() {
        rb.AddForce(Vector3.up * forceUp);
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + transform.rotation * center, 0.1f);
    }
}
