/*
 * Each late update turns this object to the main camera's yaw minus 90 degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoboTargetRotate : UpdateFromEx
{
    public override void LateUpdateMe()
    {
        transform.SetEulerAngleY(Camera.main.transform.eulerAngles.y-90);
    }
}
