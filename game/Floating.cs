/*
 * Adds buoyancy below a water height and a constant push along world x on each physics step.
 */
using UnityEngine;

public class Floating : UpdateFromEx
{
    public float waterHeight = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate() {
        if (transform.position.y < waterHeight)
        {
            
            // The multiplier is at most -1.2, so below the surface the upward acceleration is at
            // least 1.2 times gravity and grows with depth; two units under gives -2, which is
            // twice gravity upward.
            GetComponent<Rigidbody>().AddForce(Physics.gravity*Mathf.Min(-1.2f,transform.position.y - waterHeight),ForceMode.Acceleration);
        }
        GetComponent<Rigidbody>().AddForce(Vector3.right);
    }
}
