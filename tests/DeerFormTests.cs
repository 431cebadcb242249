/*
 * Covers the deer's other forms and its head in the city scene. The tests switch to human and
 * photo forms and back, run the human body's animations one at a time, and respawn the ragdoll
 * after it falls far from a DevelopingArea. They also fire the neck shot, which pins the head to a
 * wall with a spring joint and an Obi rope, and check DHead's ray setting the puppet's mapping
 * weight. Input goes through DeerHost's Hold and Release, and scene objects are looked up by name
 * with Part.
 */
using InControl;
using Obi;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DeerHost;

/// <summary>
/// The deer's forms in the city scene: human and photo, the human body, respawn,
/// the neck shot and the head's mapping weight.
/// </summary>
public class DeerFormTests : HostTest
{
    /// <summary>
    /// Holding Human for 60 frames switches the meshes, moves the hitbox under HitboxPoint_Human,
    /// frees the human rigidbody, and sets the camera to a 55 field of view with the pivot at z -1.
    /// The first BecomePhoto hides both meshes and the antlers and shows the selfie at the deer.
    /// The second call returns to Normal and undoes all of it.
    /// </summary>
    [Fact]
    public void HumanAndPhotoFormsSwitchMeshesHitboxCameraAndSelfie()
    {
        CityScene.Parts s = Scene();
        DeeeerManager d = s.Deer;
        var deerMesh = Part<SkinnedMeshRenderer>(d, "DeerMesh");
        var humanMesh = Part<SkinnedMeshRenderer>(d, "HumanMesh");
        GameObject selfie = Part(d, "Selfie");

        Hold("Human", 60);
        Assert.Equal(DSTATE.Human, State);
        Assert.True(d.Animator_Human.GetBool("Roll"));
        Assert.Contains("SFX_" + SEType.FormChange_Human, Heard());
        Assert.Equal("HitboxPoint_Human", s.Hitbox.transform.parent.name);
        Assert.True(humanMesh.enabled && !deerMesh.enabled);
        Assert.False(s.Human.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(55f, d.CamTargetCTRL.VCam.m_Lens.FieldOfView, 3);
        CityHost.Near(Part(d, "CamTarget_Human").transform.position, Part(d, "CamTarget").transform.position);
        Assert.Equal(-1f, Part(d, "CamPivot").transform.localPosition.z, 3);

        d.BecomePhoto();
        Assert.Equal(DSTATE.Photo, State);
        Assert.False(humanMesh.enabled || deerMesh.enabled || Part(d, "Antlers").activeSelf);
        Assert.True(selfie.activeSelf && selfie.transform.position == DeeeerManager.DPosition);

        d.BecomePhoto();
        Assert.Equal(DSTATE.Normal, State);
        Assert.True(deerMesh.enabled && Part(d, "Antlers").activeSelf && !selfie.activeSelf);
        Assert.Equal("HitboxPoint_Normal", s.Hitbox.transform.parent.name);
        Assert.True(s.Human.GetComponent<Rigidbody>().isKinematic);

        // Guards: human and photo only from Normal/Human; a stale BecomeDeerFrom does nothing.
        s.Head.ActivateRagDoll();
        d.BecomeHuman();
        d.BecomePhoto();
        d.BecomeDeerFrom(DSTATE.Human);
        Assert.Equal(DSTATE.Ragdoll, State);
    }

    [Fact]
    public void HumanBodyPlaysOneAnimationAtATimeAndCarriesTheDeer()
    {
        CityScene.Parts s = Scene();
        DeeeerManager d = s.Deer;
        Animator animator = d.Animator_Human;
        // Simulates the end of a human animation by entering DHumanBehaviour's state on the human
        // animator.
        void AnimationEnds() => ScriptableObject.CreateInstance<DHumanBehaviour>().OnStateEnter(animator, default, 0);

        // A greeting turns the deer human; the playing animation keeps the form without the button.
        s.Human.Greet();
        // After the greeting, the human body is moved, and the head follows it to the same point
        // one frame later.
        s.Human.transform.position = new Vector3(2, 0, 3);
        EngineHost.Step();
        Assert.Equal(DSTATE.Human, State);
        Assert.True(animator.GetBool("Greet"));
        Assert.Equal(new Vector3(2, 0, 3), s.Head.transform.position);

        // The attack is ignored while the greeting plays and accepted once AnimationEnds has run.
        s.Human.Attack();
        Assert.False(animator.GetBool("IsAttacking"));
        AnimationEnds();
        s.Human.Attack();
        Assert.True(animator.GetBool("IsAttacking"));
        // With a katana grabbed, the next attack sets Sword.
        d.DGrabCheckerScript.CurrentGrabType = GrabType.Katana;
        AnimationEnds();
        s.Human.Attack();
        Assert.True(animator.GetBool("Sword"));

        // With the last animation done and Human not held, the deer returns to Normal on the next
        // frame.
        AnimationEnds();
        EngineHost.Step();
        Assert.Equal(DSTATE.Normal, State);

        s.Head.ActivateRagDoll();
        s.Human.Dance();
        Assert.False(animator.GetBool("Dance") || State != DSTATE.Ragdoll);
    }

    [Fact]
    public void DeerLostFarFromTheDevelopingAreaRespawnsAtTheOtherSpawnPoint()
    {
        CityScene.Parts s = Scene();
        DeeeerManager d = s.Deer;
        // The area stays inactive while its developper field is set, and its scale of 40 sets its
        // extent.
        GameObject area = CityHost.Obj("DevelopingArea"), developper = CityHost.Obj("Developper");
        area.SetActive(false);
        area.transform.localScale = Vector3.one * 40;
        CityHost.Obj("Figure", default, developper.transform);
        EngineHost.SetField(area.AddComponent<DevelopingArea>(), "developper", developper.transform);
        area.SetActive(true);
        Transform spawn = Part(ZoneManager.Instance, "Spawn_Other").transform;
        spawn.position = new Vector3(5, 0, 5);

        s.Head.ActivateRagDoll();
        // A ragdoll pelvis at z 300 lies far outside the area. Within two frames the deer respawns
        // at Spawn_Other: puppet alive, weight 0, head reset, revival sound played and the fade
        // image nearly opaque.
        d.DeeeerPuppetPelvisRigidbody.position = new Vector3(0, 1, 300);
        EngineHost.Step(2);

        Assert.Equal((DSTATE.Normal, 0f, PuppetMaster.State.Alive), (State, d.DeeeerPuppet.mappingWeight, d.DeeeerPuppet.state));
        Assert.Equal(spawn.position, d.transform.position);
        Assert.Equal(Vector3.zero, s.Head.transform.localPosition);
        Assert.Contains("SFX_" + SEType.DeerRevival, Heard());
        Assert.True(Part<Image>(s.UI, "FadeImage").color.a > 0.9f);
    }

    [Fact]
    public void NeckShotSticksTheAntlersIntoTheWallUntilNeckIsReleased()
    {
        // The scene is built and stepped by hand so that Obi is switched on before its first
        // frames run.
        CityScene.Parts s = CityScene.Build();
        ScriptableObjectManager.DEEEERSetting.IsObiOn = true;
        // The attached pad lets the test read the vibration when the antlers stick.
        var pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        EngineHost.Step(120);
        HeadController head = s.Head;
        Transform headBone = Part(s.Deer, "Head").transform, neck = Part(s.Deer, "Neck").transform;
        MeshRenderer rope = Part<MeshRenderer>(s.Deer, "DeerHook");

        // Nothing aimed at: no mark, no shot.
        s.Wall.SetActive(false);
        EngineHost.Step();
        Hold("Neck");
        Assert.False(s.UI.ShotTargetImage.enabled || State != DSTATE.Normal);
        Release("Neck");
        s.Wall.SetActive(true);
        EngineHost.Step();
        Assert.True(s.UI.ShotTargetImage.enabled);

        Hold("Neck");
        // A shot drops the deer into a dead-state ragdoll with full weight, turns the head's
        // gravity off and shows the get-up button.
        Assert.Equal((DSTATE.Ragdoll, 1f, PuppetMaster.State.Dead), (State, s.Deer.DeeeerPuppet.mappingWeight, s.Deer.DeeeerPuppet.state));
        Assert.True(!head.rig.useGravity && s.UI.GetUpButton.gameObject.activeSelf);
        Transform marker = s.Wall.transform.GetChild(0);
        Assert.True(CityHost.StepUntil(() => head.IsStuck, 30));
        Assert.Equal(1f, pad.LeftVibration);
        EngineHost.Step();
        // Once stuck, the head bone is unparented and sits on the wall's first child, the marker.
        // The rope's rest length is half the head-to-neck distance plus 1.
        Assert.True(headBone.parent == null && headBone.position == marker.position);
        Assert.Equal(Vector3.Distance(headBone.position, neck.position) / 2 + 1, Part<ObiRope>(s.Deer, "DeerHook").restLength, 3);

        EngineHost.Step(120);
        // After 120 more frames the head spring has risen to about 2200.
        Assert.InRange(headBone.GetComponent<SpringJoint>().spring, 2150f, 2250f);
        Assert.True(rope.enabled);
        Release("Neck");
        // Releasing Neck reparents the head to the neck, resets the neck's rotation and zeroes the
        // spring. Jump then brings the deer back to Normal.
        Assert.True(!head.IsStuck && headBone.parent == neck);
        CityHost.Near(new Vector3(0, 0, 6.237f), neck.localEulerAngles);
        Assert.Equal(0f, headBone.GetComponent<SpringJoint>().spring);
        Hold("Jump");
        Assert.Equal(DSTATE.Normal, State);

        // The wall going away lets the antlers go.
        Release("Jump");
        Hold("Neck");
        // The rope shown for this shot stays until the antlers let go.
        Assert.True(CityHost.StepUntil(() => head.IsStuck || !rope.enabled, 30) && rope.enabled);
        EngineHost.Step(60);
        Assert.True(rope.enabled);
        s.Wall.SetActive(false);
        EngineHost.Step();
        Assert.False(head.IsStuck);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void HeadRayGivesThePuppetFullWeightWhileItHitsSomething()
    {
        // Scene(1) starts before the opening has ended. The DHead is built inactive under the head
        // bone, so distance 20 and an all-layer mask are set before it runs.
        CityScene.Parts s = Scene(1);
        PuppetMaster puppet = s.Deer.DeeeerPuppet;
        GameObject go = CityHost.Obj("DHead");
        go.SetActive(false);
        go.transform.SetParent(Part(s.Deer, "Head").transform, false);
        DHead dHead = go.AddComponent<DHead>();
        EngineHost.SetField(dHead, "distance", 20f);
        EngineHost.SetField(dHead, "layerMask", (LayerMask)~0);
        go.SetActive(true);
        EngineHost.Step();
        Assert.Equal((PuppetMaster.Mode.Kinematic, 0f), (puppet.mode, puppet.mappingWeight));
        // The test waits up to 600 frames for the ray to hit. The puppet then turns Active with
        // weight 1, and the weight falls to 0 once the wall is gone.
        Assert.True(CityHost.StepUntil(() => dHead.Active, 600));
        EngineHost.Step();
        Assert.Equal((PuppetMaster.Mode.Active, 1f), (puppet.mode, puppet.mappingWeight));
        s.Wall.SetActive(false);
        EngineHost.Step();
        Assert.Equal(0f, puppet.mappingWeight);

        // A clear ray outside Normal leaves the weight.
        Hold("Human");
        puppet.mappingWeight = 0.5f;
        EngineHost.Step();
        Assert.Equal(0.5f, puppet.mappingWeight);
    }
}
