/*
 * Runs a rideable vehicle only while the game is in the Ride state, destroying itself in Awake
 * otherwise. Each UpdateMe call vibrates the controller in proportion to the move input and
 * switches the vehicle's special hit collider on for any input. If a SolidController is present,
 * its speed then decides the collider instead. MeshChange shows one child of meshTransform and
 * hands that child's MeshFilter to a DVehicleDeformer, so deformation follows the visible mesh.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using MoreMountains.HighroadEngine;
using Sirenix.Serialization;

[RequireComponent(typeof(DVehicle))]
public class DVehicleController : UpdateFromEx
{
    /* ここセットしなくても動く用 */
    [BoxGroup( "(無くても可)" )]
    [SerializeField] private Transform meshTransform;
    [BoxGroup( "(無くても可)" )]
    [SerializeField] private Transform ridePosition;
    [BoxGroup( "(無くても可)" )]
    [SerializeField] public Transform GetOffPosition;
    private Transform riderTransform;
    /// <summary>
    /// Falls back to this object's transform when no ride position is assigned, and keeps it for
    /// later calls.
    /// </summary>
    public Transform RidePosition { get
        {
            if ( !ridePosition )
            {
                ridePosition = transform;
            }
            return ridePosition;  } }

    private SolidController solidController;
    private DVehicle dVehicle;
    private void Awake()
    {
        if ( DeeeerManager.CurrentSTATEValue != DSTATE.Ride )
        {
            print( "State Rideじゃないので破壊 " );
            Destroy( gameObject );
            return;
        }
        riderTransform = SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.transform;
        solidController = GetComponent<SolidController>();
        dVehicle = GetComponent<DVehicle>();
    }

    public override void UpdateMe()
    {
        // An input magnitude of 1 gives a hitPower of 0.05 and a first Vibrate argument of 0.06.
        float hitPower = (DeeeerManager.MoveInput.magnitude/20);
        // The added 0.01 keeps the first argument above zero even with no input.
        DInputManager.Vibrate(hitPower+0.01f, 0.0f);
        if ( dVehicle.dHitColliderSpecial ) dVehicle.dHitColliderSpecial.IsActive = hitPower>0;
        if ( solidController )
        {
            // Overrides the input-based setting; with FullThrottleVelocity 40 the collider is
            // active only above speed 20.
            bool hitActivate = solidController.Speed > (solidController.FullThrottleVelocity / 2);
            if ( dVehicle.dHitColliderSpecial )
            {
                dVehicle.dHitColliderSpecial.IsActive = hitActivate;
            }
        }
    }

    public void MeshChange( int index )
    {
        // index must be a valid child index of meshTransform, or GetChild throws.
        if ( !meshTransform ) return;
        // All children are hidden first so only the chosen one stays visible.
        foreach ( Transform child in meshTransform )
        {
            child.gameObject.SetActive( false );
        }
        meshTransform.GetChild( index ).gameObject.SetActive( true );

        DVehicleDeformer deformer = GetComponent<DVehicleDeformer>();
        MeshFilter changedMesh = meshTransform.GetChild( index ).GetComponent<MeshFilter>();
        if ( deformer && changedMesh )
        {
            deformer.MeshChange( changedMesh );
        }
    }
}
