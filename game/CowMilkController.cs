/*
 * Moves a ridden body from the left stick and ties a milk effect to whether there is input. Each
 * UpdateMe call builds a direction from the main camera's up and right axes. When input begins it
 * starts the pitch randomizer, the particle effect and the vehicle's special hit collider once,
 * and when input ends it stops the effect and the collider once, using isMilkActive to detect
 * those edges. It then applies force along that direction and yaw torque from the stick's x value,
 * each scaled by Time.deltaTime, with dVehicle fetched in Start.
 */
using UnityEngine;
[RequireComponent(typeof(DVehicle))]
public class CowMilkController : UpdateFromEx
{
    [SerializeField] private Rigidbody rig;
    [SerializeField] private float force=100000;
    [SerializeField] private float force_r = 100000;
    [SerializeField] private ForceMode forceMode;
    [SerializeField] private bool isDeersRagdoll = true;
    [SerializeField] private bool enabledForce = true;
    [SerializeField] private bool enabledTorque = true;
    [SerializeField] private ParticleSystem milk;
    [SerializeField] private ETFXPitchRandomizer randomizer;
    private bool isMilkActive;
    [SerializeField] private Transform getOffPoint;
    private DVehicle dVehicle;
    void Start ()
    {
        dVehicle =GetComponent<DVehicle>();
    }

    public override void UpdateMe()
    {
        Vector3 inputDirection = Camera.main.transform.up * InputUtility.LeftStick.y +
            Camera.main.transform.right * InputUtility.LeftStick.x;
        // Any direction longer than 0.00001 counts as input, so even a slight stick tilt starts
        // the effect.
        if (inputDirection.magnitude>0.00001f)
        {
            if(!isMilkActive)
            {
                isMilkActive = true;
                randomizer.Play();
                if (dVehicle.dHitColliderSpecial) dVehicle.dHitColliderSpecial.IsActive = true;
                milk.Play();
            }
        }
        else
        {
            if(isMilkActive)
            {
                isMilkActive = false;
                milk.Stop();
                if (dVehicle.dHitColliderSpecial) dVehicle.dHitColliderSpecial.IsActive = false;
            }
        }
  
        if (enabledForce)
        {          
            rig.AddForce( inputDirection * force * Time.deltaTime , forceMode);

        }
        if(enabledTorque)
        {           
            // Only the stick's x turns the body, so sideways input both pushes and rotates; x =
            // 0.5 with force_r 100000 at 0.02 s gives a torque of 1000 about world up.
            rig.AddTorque(Vector3.up * InputUtility.LeftStick.x * force_r * Time.deltaTime, forceMode);
        }
       

    }
}
