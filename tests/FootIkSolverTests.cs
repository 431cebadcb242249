/*
 * Checks FootIkSolver's static functions against hand-worked numbers, with the body at the origin
 * and +z as forward. Trans makes one target call with fixed leg arguments, varying only swch, the
 * start pose and the side. Its result is then passed to the Out calls to check tilt, lift and
 * shift.
 */
using UnityEngine;
using Xunit;

/// <summary>FootIkSolver, against the worked call of its notes: body at the origin, walking along +z.</summary>
public class FootIkSolverTests : HostTest
{
    static readonly Vector3 Forward = new Vector3(0f, 0f, 1f);

    static Transform New(string name) => new GameObject(name).transform;

    /// <summary>
    /// Left and right share all arguments, so their results differ only in the sign of x.
    /// </summary>
    static Transform Trans(bool left, Transform body, float swch, Vector3 pos, Quaternion rot) => left
        ? FootIkSolver.LeftFootTrans(Forward, body, Quaternion.identity, Vector3.zero, 1, 1, 1, 0.5f, 0.5f, 1, 0.2f, 1, 0.5f, 0, swch, pos, rot, New("foot"))
        : FootIkSolver.RightFootTrans(Forward, body, Quaternion.identity, Vector3.zero, 1, 1, 1, 0.5f, 0.5f, 1, 0.2f, 1, 0.5f, 0, swch, pos, rot, New("foot"));

    [Fact]
    public void FeetLandOnTheBlendedTargetsThenGetTiltLiftAndShift()
    {
        Transform body = New("body");
        Transform left = Trans(true, body, 1, Vector3.zero, Quaternion.identity);
        // The left and right feet land at x -0.1 and 0.1, mirror images at the same height and
        // depth.
        CityHost.Near(new Vector3(-0.1f, 0.0203125f, 0.195f), left.position, 1e-4f);
        CityHost.Near(Quaternion.identity, left.rotation);
        Transform right = Trans(false, body, 1, Vector3.zero, Quaternion.identity);
        CityHost.Near(new Vector3(0.1f, 0.0203125f, 0.195f), right.position, 1e-4f);

        // A leading foot (local z > 0) gets only the 30 degree step pitch; the negative cont_sins_w shifts it forward.
        FootIkSolver.LeftFootOut(body, left.position, 1, 1, 1, 0, 1, 1, left, Quaternion.identity, 0.2f, Forward, -0.5f, 0.05f, 1);
        // A 30 degree pitch about x has quaternion x equal to sin 15°, which is 0.2588.
        Assert.Equal(0.2588f, left.rotation.x, 4);
        CityHost.Near(new Vector3(-0.1f, 0.1215f, 0.7462f), left.position, 1e-4f);
        FootIkSolver.RightFootOut(body, right.position, 1, 1, 1, 0, 1, 1, right, Quaternion.identity, 0.2f, Forward, -0.5f, 0.05f, 1);
        CityHost.Near(new Vector3(0.1f, 0.1215f, 0.7462f), right.position, 1e-4f);
    }

    [Fact]
    public void SwchOtherThanOneKeepsThePose()
    {
        Quaternion rot = Quaternion.Euler(0f, 45f, 0f);
        // With swch 0 the foot keeps the position and rotation that were passed in.
        Transform foot = Trans(true, New("body"), 0, new Vector3(1f, 2f, 3f), rot);
        CityHost.Near(new Vector3(1f, 2f, 3f), foot.position, 1e-4f);
        CityHost.Near(rot, foot.rotation);
    }

    [Fact]
    public void OutTiltsATrailingFootAndClampsDownLiftAndPositiveShift()
    {
        // Trailing foot at local z -0.5: tilt (-0.5)^2*40 = 10 degrees on top of -30; lift y below 0 is clamped; shift 0.5 ignored.
        Transform foot = FootIkSolver.RightFootOut(New("body"), new Vector3(0.1f, 0f, -0.5f), 1, -1, 1, 0, 1, 1, New("foot"), Quaternion.identity, 0.2f, Forward, 0.5f, 0f, 1);
        CityHost.Near(Quaternion.AngleAxis(-20f, Vector3.right), foot.rotation);
        float lift = Mathf.Sin(Quaternion.AngleAxis(-20f, Vector3.right).x) * 0.2f;
        CityHost.Near(new Vector3(0.1f, 0f, -0.5f + lift), foot.position, 1e-4f);
    }
}
