/*
 * Keeps the character transform, taken from HeadController, in step with the human and rider
 * transforms, depending on the state. Start caches all three from the DeeeerManager singleton, so
 * its scripts must exist by then. In Human state the character follows the human; otherwise the
 * human is snapped to the character. In Ride state the character follows the rider; otherwise the
 * rider is parked at RiderPosiTra.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class DPosition : UpdateFromEx
{
    [SerializeField]
    [LabelText("Riderの位置")]
    public Transform RiderPosiTra;

    HeadController head;
    Transform t_Character;
    Transform t_Human;
    Transform t_Rider;

    void Start()
    {
        head = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript;
        t_Character = head.transform;
        t_Human = SingletonMonoBehaviour<DeeeerManager>.Instance.DHumanScript.transform;
        t_Rider = SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.transform;
    }


    public override void UpdateMe()
    {
        // Order matters. In Ride state, the human step copies last frame's character pose before
        // the rider step moves the character.
        UpdatePosition_Human();
        UpdatePosition_Rider();
        UpdatePosition_Normal();
    }

	void UpdatePosition_Normal()
	{
		// Ragdoll and Dead move the character to the puppet. Other states use the pelvis
		// correction.
		if( DeeeerManager.StateEquals( DSTATE.Ragdoll )
		|| DeeeerManager.CurrentSTATEValue==DSTATE.Dead ) {
			head.ModifyCharacterPosition();
		} else {
			head.ModifyPuppetPelvisPosition_WithPuppetCheck();
		}
	}

	void UpdatePosition_Human()
	{
		if( DeeeerManager.StateEquals( DSTATE.Human ) ) {
			t_Character.position = t_Human.position;
			t_Character.rotation = t_Human.transform.rotation;
		} else {
			t_Human.position = t_Character.position;
			t_Human.rotation = t_Character.rotation;
		}
	}

	void UpdatePosition_Rider()
	{
		if( DeeeerManager.StateEquals( DSTATE.Ride ) ) {
			t_Character.position = t_Rider.position;
			t_Character.rotation = t_Rider.rotation;
		} else {
			t_Rider.position = RiderPosiTra.position;
			t_Rider.rotation = RiderPosiTra.rotation;
		}
	}
}
