/*
 * Pushes the attached Rigidbody along the left stick's camera-relative direction, adding force
 * along it and torque around the opposite vector, scaled by frame time; with isDeersRagdoll set it
 * acts only in the Ragdoll state.
 */
using UnityEngine;

/// <summary>
/// 物理エンジンを使って物体を動かす
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class DAddForce : UpdateFromEx
{
	private Rigidbody rig;

	[SerializeField]
	private float force = 1000;

	[SerializeField]
	private bool isDeersRagdoll = true;


	[SerializeField]
	private bool enabledForce = true;

	[SerializeField]
	private bool enabledTorque = true;



	[SerializeField]
	private ForceMode forceMode = new ForceMode();

	void Awake()
	{
		rig = GetComponent<Rigidbody>();
	}


	public override void UpdateMe()
	{
		if ( isDeersRagdoll && DeeeerManager.CurrentSTATEValue != DSTATE.Ragdoll )
		{
			return;
		}

		// Stick y maps to camera forward and x to camera right, so input (0,1) yields exactly the
		// camera's forward vector; the result is not normalized.
		Vector3 _dir = Camera.main.transform.forward * InputUtility.LeftStick.y +
		               Camera.main.transform.right * InputUtility.LeftStick.x;


		if ( enabledForce )
			rig.AddForce( _dir * force * Time.deltaTime, forceMode );

		if ( enabledTorque ) rig.AddTorque( -_dir * force * Time.deltaTime, forceMode );
	}
}
