/*
 * Joins two riding systems to input and UI. DVehicleChecker handles trigger-based vehicles
 * (horses, per its comment), and Rider3rdPerson handles dragons. Each update shows the ride button
 * when either system can mount and the get-off button when CanDismount is true. Mount presses try
 * Rider3rdPerson first and stop at the first system that handles the press. Jump and attack reach
 * the mounted animal only while Rider3rdPerson is riding.
 */
using DG.Tweening;
using MalbersAnimations;
using MoreMountains.HighroadEngine;
using Sirenix.OdinInspector;
using UnityEngine;

public class DRider : UpdateFromEx
{
	private Transform characterTransform;
	private Transform riderTransform;

	[SerializeField]
	public DVehicleChecker DVehicleCheckerScript;
	[SerializeField]
	public MalbersAnimations.HAP.Rider3rdPerson Rider3rdPersonScript;

	Vector3 rideUIPos_Original;

	/// <summary>
	/// True while riding a trigger vehicle, or when the third-person rider reports that dismounting
	/// is allowed.
	/// </summary>
	public bool CanDismount {
		get {
			return DVehicleCheckerScript.IsRiding ||
			       Rider3rdPersonScript.CanDismount;
		}
	}

	void Start()
	{
		rideUIPos_Original = SingletonSerializedMonoBehaviour<UIManager>.Instance.RideButton.transform.position;
		characterTransform = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.transform;
		riderTransform = SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.transform;
	}

	public override void UpdateMe()
	{
		Update_UI();
	}

	/// <summary>
	/// The stick steers through InputManager only during trigger-vehicle rides.
	/// </summary>
	public void Update_Rider( Vector2 leftStick )
	{
		if( DVehicleCheckerScript.IsRiding ) {
			InputManager.Instance.Update_Handle( leftStick );
		}
	}

	void Update_UI()
	{
		var canCallHorse = DVehicleCheckerScript.CanRide() // 馬など 
		                   || Rider3rdPersonScript.CanMount; // ドラゴン

		// 表示
		SingletonSerializedMonoBehaviour<UIManager>.Instance.RideButton.SetActive( canCallHorse );
		SingletonSerializedMonoBehaviour<UIManager>.Instance.GetOffButton.SetActive( CanDismount );
	}

	public bool GetButtonDown_Mount()
	{
		DInputManager.Vibrate( 0, 0 );

		// The same press either mounts or dismounts, depending on each system's state.
		if( Rider3rdPersonScript.GetButtonDown_Mount() ) return true;
		if( DVehicleCheckerScript.GetButtonDown_Mount() ) return true;

		return false;
	}

	public void GetButtonDown_Jump()
	{
		if( Rider3rdPersonScript.IsRiding ) {
			Rider3rdPersonScript.Montura.Animal.SetJump();
		}
	}
    public void GetButtonDown_Attack()
    {
        if (Rider3rdPersonScript.IsRiding)
        {
            // "Attack" must match a trigger parameter in the mount's animator.
            Rider3rdPersonScript.Montura.Animal.Anim.SetTrigger("Attack");
        }
    }


}
