/*
 * While any key is held, pushes every rigidbody in its trigger away from this object's position,
 * with an acceleration proportional to distance. It first sets any PuppetMaster above the collider
 * to Dead.
 */
using UnityEngine;

public class MilkPusher : UpdateFromEx
{
    float force = 300;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        
    }

    private void OnTriggerStay(Collider other) {
        if (!Input.anyKey)
        {
            return;
        }
        var body = other.GetComponent<Rigidbody>();
        if (body == null)
        {
            return;
        }
        var puppet = other.GetComponentInParent<RootMotion.Dynamics.PuppetMaster>();
        if (puppet != null)
        {
            puppet.state = RootMotion.Dynamics.PuppetMaster.State.Dead;
        }
        // At 2 units away, the acceleration is 600, the offset times the force of 300.
        var v = other.transform.position - transform.position;
        v *= force;
        body.AddForce(v,ForceMode.Acceleration);
    }
}
