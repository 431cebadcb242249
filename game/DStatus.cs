/*
 * Holds the deer's HP, scales changes by Durability and triggers death. Once the state is Dead,
 * ChangeHP ignores all further changes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class DStatus : UpdateFromEx
{
	private EnergyBar hpBar;

	public float DeerHP = 100;

	public float Durability = 1;

	void Start()
	{
		hpBar = SingletonSerializedMonoBehaviour<UIManager>.Instance.HPBar;
		hpBar.SetValueCurrent( 100 );
	}

	public void KillDeer()
	{
		// Multiplying by Durability cancels the later division, so exactly -100 reaches HP. Any HP
		// up to 100 therefore drops to 0 or below.
		ChangeHP( -100 * Durability );
	}

	public void ChangeHP( float changeValue )
	{
		if( DeeeerManager.CurrentSTATEValue==DSTATE.Dead ) return;

		// Durability 2 halves changes: -20 becomes -10.
		changeValue /= Durability;

		DeerHP += changeValue;

		print( "DeerHP ; " + DeerHP );

		if( DeerHP <= 0 ) {
			DeerDie();
		}

		// The clamp applies only upward, to heals. Death has already set HP to 0 before this.
		if( DeerHP > 100 ) DeerHP = 100;

		hpBar.SetValueCurrent( (int)DeerHP );

		hpBar.transform.DOPunchScale( Vector3.one * 0.7f, 0.1f, 1, 0 ).OnComplete( () => {
			// After the punch, the bar returns to its resting scale of 0.625.
			hpBar.transform.localScale = Vector3.one * 0.625f;
		} );
	}

	public void DeerDie()
	{
		print( "DeerDie" );

		SingletonSerializedMonoBehaviour<UIManager>.Instance.DiedPanel.gameObject.SetActive( true );

		DeerHP = 0;

		// While riding, the mount press acts as a get-off.
		if( SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.CanDismount ) {
			SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.GetButtonDown_Mount();
		}

		// The state is set to Dead after the dismount, so the dismount call runs while the state
		// is still the old one.
		SingletonMonoBehaviour<DeeeerManager>.Instance.CurrentSTATE.SetValueIfNotEqual( DSTATE.Dead );

		StartCoroutine( WaitAndBlowOff() );
	}

	IEnumerator WaitAndBlowOff()
	{
		// The knock-back is deferred to the end of the frame in which the state became Dead.
		yield return new WaitForEndOfFrame();
		DamageManager.BlowOff( transform.up, ScriptableObjectManager.Constant.FORCE_SMALL );

	}
}
