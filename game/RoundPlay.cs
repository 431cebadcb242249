/*
 * Spins a rigidbody about the world up axis, but only while it is within 20 units of the main
 * camera and visible. UpdateMe works out that condition each frame, and FixedUpdate applies the
 * torque.
 */
using UnityEngine;

public class RoundPlay : UpdateFromEx
{
    public float force = 100f;

    Rigidbody rb;
    static float PhysicsDistance = 20f;
    bool movePhysics = true;
    Transform cameraPos;
    /// <summary>
    /// Set only by the renderer visibility callbacks, so it stays false until OnBecameVisible runs.
    /// </summary>
    bool visible;
    bool nearDistance;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        cameraPos = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }
    void FixedUpdate()
    {
        // Torque scales with the fixed step: force 100 with a 0.02 s step gives 2 per step.
        if (movePhysics) { rb.AddTorque(Vector3.up * Time.fixedDeltaTime * force); }
    }

    public override void UpdateMe()
    {
        nearDistance = Vector3.Distance(cameraPos.position, transform.position) < PhysicsDistance;
        if (movePhysics)
        {
            if (!nearDistance || !visible)
            {
                movePhysics = false;
            }
        }
        else
        {
            if (nearDistance && visible)
            {
                movePhysics = true;
            }
        }
    }

    void OnBecameInvisible()
    {
        visible = false;
    }

    void OnBecameVisible()
    {
        visible = true;
    }
}
