/*
 * Shows or hides the selfie object at the manager's DPosition. Each listed object is toggled the
 * opposite way.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class DPhoto : UpdateFromEx
{
	[SerializeField]
	public GameObject SelfieObj;
	[SerializeField]
	[LabelText("Photoのとき非表示にするObj")]
	List<GameObject> HideObjsInPhoto;

	public void DoSelfie(bool active)
	{
		SelfieObj.SetActive(active);
		SelfieObj.transform.position = DeeeerManager.DPosition;
		foreach (var obj in HideObjsInPhoto) {
			obj.SetActive(!active);
		}
	}
}
