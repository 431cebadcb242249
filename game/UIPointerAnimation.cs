using UnityEngine;
using DG.Tweening;
using LorleRel;

/// <summary>
/// Both methods are empty, so this component does nothing at runtime.
/// </summary>
public class UIPointerAnimation : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
