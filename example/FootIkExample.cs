using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The foot IK solver's example: a body walks forward along +z on flat ground. Each frame both feet
/// are placed through FootIkSolver's four methods (FootTrans, then FootOut) and printed. A foot
/// steps while its half of the walk cycle is in the air (swch 1) and stays planted otherwise.
/// </summary>
public static class FootIkExample
{
    const float HipHeight = 1f, FootHeight = 0.5f, FootWide = 0.2f, Blend = 0.5f, RunBlend = 0.5f, FootSize = 0.2f, FootUp = 0.05f, FootForward = 0.2f;

    public static void Run()
    {
        Transform body = new GameObject("Body").transform;
        Transform left = new GameObject("LeftFoot").transform;
        Transform right = new GameObject("RightFoot").transform;
        Vector3 move = new Vector3(0f, 0f, 0.25f);
        Vector3 leftPos = body.TransformPoint(new Vector3(-FootWide, 0f, 0f));
        Vector3 rightPos = body.TransformPoint(new Vector3(FootWide, 0f, 0f));
        Quaternion leftRot = Quaternion.identity, rightRot = Quaternion.identity;

        for (int frame = 1; frame <= 8; frame++)
        {
            body.position += move;
            float phase = frame * Mathf.PI / 4f;
            float sin = Mathf.Sin(phase), cos = Mathf.Cos(phase);

            FootIkSolver.LeftFootTrans(move, body, Quaternion.identity, Ground(body, -FootWide), 1f, 1f, HipHeight, FootHeight,
                Blend, 1f, FootWide, sin, RunBlend, 0f, sin > 0f ? 1f : 0f, leftPos, leftRot, left);
            leftPos = left.position;
            leftRot = left.rotation;
            FootIkSolver.LeftFootOut(body, leftPos, HipHeight, Math.Max(sin, 0f), 1f, 0f, 1f, 1f, left, leftRot, FootSize,
                move.normalized, -cos, FootUp, FootForward);

            FootIkSolver.RightFootTrans(move, body, Quaternion.identity, Ground(body, FootWide), 1f, 1f, HipHeight, FootHeight,
                Blend, 1f, FootWide, -sin, RunBlend, 0f, sin < 0f ? 1f : 0f, rightPos, rightRot, right);
            rightPos = right.position;
            rightRot = right.rotation;
            FootIkSolver.RightFootOut(body, rightPos, HipHeight, Math.Max(-sin, 0f), 1f, 0f, 1f, 1f, right, rightRot, FootSize,
                move.normalized, cos, FootUp, FootForward);

            Console.WriteLine($"frame {frame}: body {F(body.position)}  left {F(left.position)} rot {F(left.rotation.eulerAngles)}  right {F(right.position)} rot {F(right.rotation.eulerAngles)}");
        }
    }

    // The ground hit under one hip: flat ground at y 0.
    static Vector3 Ground(Transform body, float side)
    {
        Vector3 p = body.TransformPoint(new Vector3(side, 0f, 0f));
        return new Vector3(p.x, 0f, p.z);
    }

    static string F(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", v.x, v.y, v.z);
}
