/*
 * Static switches between a paused (0) and a normal (1) time scale. Each returns early if the
 * scale is already at the target. Otherwise it calls DInputManager.InputStopMoment, tells the head
 * controller about the change when a DeeeerManager exists, sets Time.timeScale and stops
 * controller vibration.
 */
using UnityEngine;
using InControl;

public class TimeScaleManager : SingletonMonoBehaviour<TimeScaleManager>
{
    public static float TimeScale
    {
        get
        {
            return Time.timeScale;
        }
    }

    public static void ToOne()
    {
        if (TimeScale == 1) return;

        //処理的に先行して、値をセットしておく
        DInputManager.InputStopMoment();

        if (DeeeerManager.Instance)
        {
            var head = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript;
            head.TimeScaleChange(false);
        }

        Time.timeScale = 1;
        InputManager.ActiveDevice.Vibrate(0, 0);
    }


    public static void ToZero()
    {
        if (TimeScale == 0) return;

        DInputManager.InputStopMoment();
        if (DeeeerManager.Instance)
        {
            var head = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript;
            head.TimeScaleChange(true);
        }

        Time.timeScale = 0;
        InputManager.ActiveDevice.Vibrate(0, 0);
    }
}
