/*
 * Switches which of three sets of skinned mesh renderers is drawn: a normal set, a ride set and a
 * human set. It only flips each renderer's enabled flag and never creates or destroys anything.
 * Start hides every set and then shows the normal one. SkinChange picks between the normal and
 * ride sets, and BecomeHuman swaps in the human set. The inspector buttons in the debug region
 * call these same methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UniRx.Triggers;
using UniRx;
using DG.Tweening;
using MalbersAnimations.Controller;
using IEnumerator = System.Collections.IEnumerator;
using MalbersAnimations.HAP;
using MoreMountains.HighroadEngine;

public class DMesh : UpdateFromEx
{
	// メッシュ
	[FoldoutGroup("メッシュ", 0)]
	[SerializeField]
	List<SkinnedMeshRenderer> NormalSMRSet;
	[SerializeField]
	[FoldoutGroup("メッシュ", 0)]
	List<SkinnedMeshRenderer> RideSMRSet;
	[SerializeField]
	[FoldoutGroup("メッシュ", 0)]
	List<SkinnedMeshRenderer> HumanSMRSet;
	// コリジョン
	[FoldoutGroup("コリジョン", 0)]
	[SerializeField]
	List<Collider> CharacterCol;
	[SerializeField]
	[FoldoutGroup("コリジョン", 0)]
	List<Collider> RagdollCol;
	// マテリアル
	[FoldoutGroup("マテリアル", 0)]
	[SerializeField]
	List<Material> AntlersMaterialSet;

	void Start()
	{
		AllMeshHide();
		SkinChange( false );
	}

	public void AllMeshHide()
	{
		foreach( var smr in NormalSMRSet ) {
			smr.enabled = false;
		}
		foreach( var smr in RideSMRSet ) {
			smr.enabled = false;
		}
		foreach( var smr in HumanSMRSet ) {
			smr.enabled = false;
		}
	}
	public void SkinChangeNoSkin() {
		foreach( var smr in NormalSMRSet ) {
			smr.enabled = false;
		}
		foreach( var smr in RideSMRSet ) {
			smr.enabled = false;
		}
		foreach( var smr in HumanSMRSet ) {
			smr.enabled = false;
		}
	}

	/// <summary>
	/// Normal and ride are mutually exclusive here, and human is always hidden. For example, true
	/// shows only the ride set.
	/// </summary>
	public void SkinChange(bool isRider)
	{
		foreach( var smr in NormalSMRSet ) {
			smr.enabled = !isRider;
		}
		foreach( var smr in RideSMRSet ) {
			smr.enabled = isRider;
		}
		foreach( var smr in HumanSMRSet ) {
			smr.enabled = false;
		}
	}

	/// <summary>
	/// Passing false hides the human set but enables both the normal and the ride sets together.
	/// SkinChange does not do this.
	/// </summary>
	public void BecomeHuman(bool isHuman)
	{
		foreach (var smr in NormalSMRSet) {
			smr.enabled = !isHuman;
		}
		foreach (var smr in RideSMRSet) {
			smr.enabled = !isHuman;
		}
		foreach (var smr in HumanSMRSet) {
			smr.enabled = isHuman;
		}
	}

	#region デバッグ

	[Button("メッシュ変更 : Deer")]
	void OnClick_Deer()
	{
		SkinChange(false);
	}

	[Button("メッシュ変更 : Rider")]
	void OnClick_Rider()
	{
		SkinChange(true);
	}

	[Button("メッシュ変更 : Human")]
	void OnClick_Human()
	{
		BecomeHuman(true);
	}
	#endregion //デバッグ
}
