/*
 * Tests the camera rig on the deer, the speed effects of a fast run, and stick steering of the
 * ragdoll, each in a scene from DeerHost.Scene driven by axes, keys and button holds.
 */
using UnityEngine;
using Xunit;
using static DeerHost;

/// <summary>
/// The camera behind the deer, the speed effects and ragdoll steering in the city scene.
/// </summary>
public class DeerCameraTests : HostTest
{
    [Fact]
    public void CameraShakesThenSettlesAndTheScrollWheelMovesItBack()
    {
        CityScene.Parts s = Scene();
        CameraShake shake = s.Deer.CameraShakeScript;
        Transform cam = shake.transform;
        Vector3 rest = cam.localPosition;

        // One frame after Shake the camera has moved at least 0.01; 180 frames, 3 s, bring it back
        // near rest.
        shake.Shake();
        EngineHost.Step();
        Assert.True(Vector3.Distance(rest, cam.localPosition) >= 0.01f);
        EngineHost.Step(180);
        CityHost.Near(rest, cam.localPosition, 0.01f);

        // One frame of 0.1 on the wheel sets the distance to 0.1, moves the camera 0.1 back on
        // local z and shows the button, which hides again within 120 frames.
        EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
        EngineHost.Step();
        EngineHost.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal(0.1f, shake.cameraDistance, 4);
        Assert.True(s.UI.CamDistanceButton.gameObject.activeSelf);
        EngineHost.Step(120);
        Assert.False(s.UI.CamDistanceButton.gameObject.activeSelf);
        CityHost.Near(rest - new Vector3(0, 0, 0.1f), cam.localPosition, 0.01f);

        // Paused, the wheel does nothing.
        TimeScaleManager.ToZero();
        EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
        EngineHost.Step();
        Assert.Equal(0.1f, shake.cameraDistance, 4);
    }

    [Fact]
    public void FastHumanChargesWithTrailsRocketAndDrumThatStopAfterwards()
    {
        CityScene.Parts s = Scene();
        var drum = Part<AudioSource>(s.Deer, "Drum");
        var rocket = Part<ParticleSystem>(s.Deer, "HumanRocket");
        GameObject camEffect = Part(s.Deer, "CamEffect"), attackBox = Part(s.Deer, "AttackBox");
        // 0.05 a frame for 30 frames is 3 units a second at 60 frames a second.
        void Run(Transform body)
        {
            for (int i = 0; i < 30; i++)
            {
                body.position += new Vector3(0, 0, 0.05f);
                EngineHost.Step();
            }
        }

        Hold("Human");
        Run(s.Human.transform);
        Assert.True(camEffect.activeSelf && attackBox.activeSelf && Part<TrailRenderer>(s.Deer, "Trail_R").enabled);
        Assert.True(rocket.isPlaying);
        Assert.Equal(1f, drum.volume);

        // 40 still frames turn every effect off and silence the drum.
        EngineHost.Step(40);
        Assert.False(camEffect.activeSelf || attackBox.activeSelf || rocket.isPlaying);
        Assert.Equal(0f, drum.volume);

        // Running as the head brings back the camera effect alone.
        Release("Human");
        Run(s.Head.transform);
        Assert.True(camEffect.activeSelf);
        Assert.False(attackBox.activeSelf || rocket.isPlaying);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StickPushesTheRagdollAlongTheCamera()
    {
        CityScene.Parts s = Scene();
        Rigidbody pelvis = s.Deer.DeeeerPuppetPelvisRigidbody;
        EngineHost.HoldKey(KeyCode.W);
        EngineHost.HoldKey(KeyCode.D);
        // Before the ragdoll is on, the held keys do not move the pelvis.
        EngineHost.Step(5);
        Assert.Equal(Vector3.zero, pelvis.velocity);

        // The camera faces +X, so forward is +X and right is -Z.
        Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
        s.Head.ActivateRagDoll();
        EngineHost.Step(5);
        // W plus D point forward and right, (1, 0, -1); the spin axis is expected along (-1, 0,
        // 1).
        CityHost.Near(new Vector3(1, 0, -1).normalized, pelvis.velocity.normalized);
        CityHost.Near(new Vector3(-1, 0, 1).normalized, pelvis.angularVelocity.normalized);
    }
}
