/*
 * Per-vehicle behaviour that RideOn and RideOff toggle. Awake prepares the vehicle by type.
 * Dragons aim their LookAt at the player hitbox, zebras cache a ZebraSkin child, and any special
 * hit collider starts inactive. RideOn sets the camera Z distance per vehicle type, activates the
 * special collider, moves the player hitbox point onto this vehicle and hides the enemy hitbox. It
 * also retargets a dragon's gaze or shows the robo UI. RideOff reverses the collider, enemy
 * hitbox, dragon gaze, zebra speed and robo UI. The three boxed fields are optional, and each one
 * is null-checked before use.
 */
using Cinemachine;
using DG.Tweening;
using MalbersAnimations;
using MalbersAnimations.Controller;
using MalbersAnimations.Utilities;
using UnityEngine;


public class DVehicle : UpdateFromEx
{
    public bool isRiding;

    [SerializeField]
    VehicleType vehicleType = VehicleType.Other;

	/// <summary>
	/// Found only for Zebra vehicles; it stays null otherwise.
	/// </summary>
	ZebraSkin zebraSkin;

	[SerializeField]
	[Sirenix.OdinInspector.BoxGroup( "(無くても可)", centerLabel: false )]
    public DHitColliderSpecial dHitColliderSpecial;
	[Sirenix.OdinInspector.BoxGroup( "(無くても可)", centerLabel: false )]
	[SerializeField]
	Transform dHitBoxTransform;
	[Sirenix.OdinInspector.BoxGroup( "(無くても可)", centerLabel: false )]
	[SerializeField]
	EnemyHitBox enemyHitBox;
	
	
	bool setupFin;

	private void Awake()
	{
		setupFin = true;
		if (vehicleType==VehicleType.Dragon) {
			var lookAt = this.gameObject.GetComponent<LookAt>();

			lookAt.Active = true;
			lookAt.Target = SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.transform;
		}
		if( vehicleType==VehicleType.Zebra ) {
			zebraSkin = GetComponentInChildren<ZebraSkin>();
		}

		if( dHitColliderSpecial ) dHitColliderSpecial.IsActive = false;
	}

	public override void UpdateMe()
	{
		// While a zebra is ridden, the run speed is reapplied every update. RideOff switches it
		// back to normal speed.
		if(!isRiding) return;
		if( vehicleType==VehicleType.Zebra && zebraSkin ) {
			zebraSkin.SpeedChange_Run();
		}
	}

	public void RideOn()
	{
		isRiding = true;
		// The distance comes from VehicleManager, looked up by this vehicle's type.
		SingletonMonoBehaviour<DeeeerManager>.Instance.CamTargetCTRL.ChangeCamZ( SingletonSerializedMonoBehaviour<VehicleManager>.Instance.VehicleCamZ( vehicleType ) );

		if( dHitColliderSpecial ) dHitColliderSpecial.IsActive = true;
		if( dHitBoxTransform ) SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.SetHitBoxPoint( dHitBoxTransform );
		if( enemyHitBox ) enemyHitBox.gameObject.SetActive( false );
		
		switch( vehicleType ) {
			case VehicleType.Dragon:
				var lookAt = this.gameObject.GetComponent<LookAt>();
				if( !lookAt ) break;

				lookAt.Active = true;
				// While ridden, the dragon looks at the head controller's long-range target
				// instead of the player hitbox.
				lookAt.Target = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.target_long.transform;
				break;
			case VehicleType.Robo:
				SingletonSerializedMonoBehaviour<UIManager>.Instance.TargetRobo.SetActive( true );
				SingletonSerializedMonoBehaviour<UIManager>.Instance.RoboButton.SetActive( true );
				break;
		}
	}

	public void RideOff()
	{
		isRiding = false;
		if( dHitColliderSpecial ) dHitColliderSpecial.IsActive = false;
		if( enemyHitBox ) enemyHitBox.gameObject.SetActive( true );

		switch( vehicleType ) {
			case VehicleType.Dragon:
				var lookAt = this.gameObject.GetComponent<LookAt>();
				if( !lookAt ) break;
				lookAt.Active = false;
				// After riding, the dragon's LookAt is inactive and targets the head controller,
				// not the hitbox that Awake used.
				lookAt.Target = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.transform;
				break;
			case VehicleType.Zebra:
				if(!zebraSkin) break;
				zebraSkin.SpeedChange_Normal();
				break;
			case VehicleType.Robo:
				SingletonSerializedMonoBehaviour<UIManager>.Instance.TargetRobo.SetActive( false );
				SingletonSerializedMonoBehaviour<UIManager>.Instance.RoboButton.SetActive( false );
				break;
		}
	}
}
