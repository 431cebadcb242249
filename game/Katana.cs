/*
 * A grabbable katana that hides its blade model while it is held and plays a sound when picked up.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[SerializeField]
public class Katana : Grabbable {
    [SerializeField]
    GameObject katana;

    void Start() {
        // Start sets GrabType to Katana and overrides any inspector value.
        GrabType = GrabType.Katana;
    }

    public override void GrabbedStart()
    {
        SoundManager.PlaySound(SFXType.SE_shinilu, 1.0f);
        katana.SetActive(false);
        base.GrabbedStart();
    }

    public override void GrabbedFinish()
    {
        katana.SetActive(true);
        base.GrabbedFinish();
    }
}
