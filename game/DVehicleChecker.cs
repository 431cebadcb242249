/*
 * Tracks one tagged ride trigger that the player is inside and the VehicleChanger being ridden.
 * The mount press toggles between them. It rides when CanRide holds and the trigger has a
 * VehicleChanger parent; otherwise it gets off if riding. Riding sets the Ride state, hides all
 * deer meshes and calls the changer's Ride. Getting off calls GetOff, deactivates the ragdoll and
 * forgets the changer.
 */
using HighlightPlus;
using MalbersAnimations;
using MalbersAnimations.Controller;
using UnityEngine;

public class DVehicleChecker : UpdateFromEx
{
    GameObject currentRideTriggerObj;

    VehicleChanger lastVehicleChanger;

    public bool CanRide()
    {
        // A trigger must be held, no vehicle may be ridden, and the current state must allow
        // riding. Unity's null check treats destroyed objects as absent.
        return !!currentRideTriggerObj && !lastVehicleChanger && DeeeerManager.CanRideCurrentSTATE;
    }
    public bool IsRiding {
        get { return !!lastVehicleChanger; }
    }

	public bool GetButtonDown_Mount()
	{
		if (RideCheck()) return true;
		return GetOffCheck();
	}


	public bool RideCheck()
    {
        if( !CanRide() ) return false;

        var vc = currentRideTriggerObj.GetComponentInParent<VehicleChanger>();

        if( vc ) {
            Ride( vc );
            return true;
        } else {
            return false;
        }
    }

    void Ride( VehicleChanger vc )
    {
        // The trigger is cleared, so after getting off, a ride trigger must be entered again
        // before the next ride.
        currentRideTriggerObj = null;
        lastVehicleChanger = vc;

        SingletonMonoBehaviour<DeeeerManager>.Instance.CurrentSTATE.SetValueIfNotEqual(DSTATE.Ride);
        SingletonMonoBehaviour<DeeeerManager>.Instance.DMeshScript.SkinChangeNoSkin();

        vc.Ride();
    }

    bool GetOffCheck()
    {
        if( lastVehicleChanger ) {
	        print( "GetOff 1" );
            lastVehicleChanger.GetOff();
            SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.DisactivateRagDoll();
            lastVehicleChanger = null;

            return true;
        } else {
            return false;
        }
    }


    private void OnTriggerEnter( Collider other )
    {
        // Only the first trigger is kept. When inside A and B, leaving A clears it, and B is
        // picked up only on re-entering B.
        if( currentRideTriggerObj != null ) return;

        if( other.tag == "RideTrigger" ) {
            currentRideTriggerObj = other.gameObject;
        }
    }

    private void OnTriggerExit( Collider other )
    {
        if( other.tag == "RideTrigger" && currentRideTriggerObj && currentRideTriggerObj == other.gameObject ) {
            currentRideTriggerObj = null;
        }
    }
}
