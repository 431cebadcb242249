/*
 * Tracks the nearest "Grabbable"-tagged trigger contact as CurrentTarget and shows the hold button
 * while one is available. On the human button it attaches the target's Rigidbody to a hinge joint
 * and turns full-body IK on. joint.connectedBody is the shared record of whether something is
 * held: while it is set, OnTriggerStay picks no new target and DontGrab has something to release.
 * Grab records CurrentGrabType and shows the matching GrabObjects entry, and DontGrab hides that
 * same entry and resets the type to Other. DHuman.Attack reads CurrentGrabType to choose a sword
 * attack.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using RootMotion.FinalIK;

public class DGrabChecker : UpdateFromExSerialized
{
    [SerializeField]
    private HingeJoint joint = default;
    [SerializeField]
    private FullBodyBipedIK fullBody = default;
    public GameObject CurrentTarget = null;
    public GrabType CurrentGrabType = GrabType.Other;
    /// <summary>
    /// Starts with IK off and every held-item object hidden, so an item object becomes visible only
    /// through Grab.
    /// </summary>
    void Start()
    {
        fullBody.enabled = false;

        foreach (var pair in GrabObjects){
            if(pair.Value){
                pair.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 持つ可能性をチェックしなおす
    /// </summary>
    /// <returns>掴めたかのbool</returns>
    public bool GetButtonDown_Human()
    {
        if (!CurrentTarget)
        {
            return false;
        }
        // Any Rigidbody counts, so a target with no Grabbable script is still grabbed and this
        // returns true.
        Rigidbody rigid = CurrentTarget.GetComponent<Rigidbody>();
        if(rigid){
            Grab(rigid);
            return true;
        }
        
        return false;
    }

    public void GetButtonUp_Human(){
        DontGrab();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag != "Grabbable")
        {
            return;
        }
        // While something is held, new contacts neither change the target nor show the button
        // again.
        if (joint.connectedBody)
        {
            return;
        }

        if (CurrentTarget == other.transform){
            return;
        }

        //Humanの時だけ取るならDEEEERのときは無視
        if (!DeeeerManager.StateEquals(DSTATE.Normal) && !DeeeerManager.StateEquals(DSTATE.Human))
        {
            //ボタン非表示
            UIManager.Instance.HaveButton.SetActive(false);
            return;
        }

        //持つことが可能かどうかをcheck
        Grabbable script = other.GetComponent<Grabbable>();
        // A Grabbable that refuses returns before CurrentTarget or the button change, so the
        // previous target stays selected.
        if (script){
            if(!script.CanGrab()){
                return;
            }
            joint.connectedAnchor = script.Buffer;
        }
        // A target without a Grabbable script gets a zero anchor, not the previous target's Buffer;
        // a refusing one leaves the current target's anchor as it is.
        else
        {
            joint.connectedAnchor = Vector3.zero;
        }

        //ボタン表示
        UIManager.Instance.HaveButton.SetActive(true);

        CurrentTarget = other.gameObject;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag != "Grabbable") {
            return;
        }

        // Any Grabbable-tagged collider that leaves clears the target, even one that is not
        // CurrentTarget.
        CurrentTarget = null;
        UIManager.Instance.HaveButton.SetActive(false);
    }

    /// <summary>
    /// 掴む
    /// </summary>
    private void Grab(Rigidbody rigidbody)
    {
        var grabbable = rigidbody.GetComponent<Grabbable>();
        if (grabbable)
        {
            grabbable.GrabbedStart();
            CurrentGrabType = grabbable.GrabType;

            if (GrabObjects.ContainsKey(grabbable.GrabType)){
                var grabObject = GrabObjects[grabbable.GrabType];
                if (grabObject){
                    grabObject.SetActive(true);
                }
            }
        }


        // The joint is snapped back to its parent's origin before the body is connected, so each
        // grab starts from the same place.
        joint.transform.localPosition = Vector3.zero;
        joint.connectedBody = rigidbody;

        fullBody.enabled = true;

        SoundManager.PlaySound(SEType.ClickAttack);

        //ボタン非表示
        UIManager.Instance.HaveButton.SetActive(false);
    }

    /// <summary>
    /// 持つのをやめる
    /// </summary>
    private void DontGrab()
    {
        // With no connected body this does nothing, so releasing the button with nothing held
        // plays no sound.
        if (joint.connectedBody) {
            var grabbable = joint.connectedBody.GetComponent<Grabbable>();
            if (grabbable){
                grabbable.GrabbedFinish();
            }

            // Uses the type stored by Grab rather than the body's script, so the object shown at
            // grab time is the one hidden.
            if (GrabObjects.ContainsKey(CurrentGrabType)){
                var grabObject = GrabObjects[CurrentGrabType];
                if (grabObject){
                    grabObject.SetActive(false);
                }
            }
            CurrentGrabType = GrabType.Other;
            joint.connectedBody = null;

            fullBody.enabled = false;

            SoundManager.PlaySound(SEType.AttackCharged);
        }
    }

    [DictionaryDrawerSettings()] 
    public Dictionary<GrabType,GameObject> GrabObjects = new Dictionary<GrabType,GameObject>{};
}
