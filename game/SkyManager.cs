using UnityEngine;
using Borodar.FarlandSkies.LowPoly;
using Borodar.FarlandSkies.Core.Helpers;

/// <summary>
/// Creates the sky cycle and drives it from the game clock instead of its own timer.
/// </summary>
public class SkyManager : SingletonMonoBehaviour<SkyManager>
{
    [SerializeField] GameObject skyboxCycleManagerObj;
    [SerializeField] GameObject skyboxDayNightCycle;

    // Start is called before the first frame update
    void Start()
    {
        Instantiate(skyboxCycleManagerObj, transform);
        Instantiate(skyboxDayNightCycle, transform);
        // Paused so the cycle only moves when the day progress is set each update.
        SkyboxCycleManager.Instance.Paused = true;
    }

    // Update is called once per frame
    void Update()
    {
        SkyboxCycleManager.Instance.CycleProgress = TimeManager.DayProgress;
    }
}
