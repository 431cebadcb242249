/*
 * Starts the robo timeline once every switch in Switches is pressed, checking at most once per
 * second. Start shows the robo only if the saved Robo flag is set. Starting the timeline sets that
 * flag and stops further checks.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LorleRel;
public class SwitchCallRobo : UpdateFromEx
{
    [SerializeField] private GameObject robo;
    [SerializeField] private List<Switch> Switches;
    private float timeleft;
    private bool FinishedTimeline;
    private void Start ()
    {
        FinishedTimeline = ES3.Load<bool>(SaveKeyUtility.Robo,false);
        RoboSpawn(FinishedTimeline);
        // Cleared after spawning, so the switch check runs this session whatever was saved.
        FinishedTimeline = false;
    }
    public override void UpdateMe()
    {
        if(FinishedTimeline)
        {
            return;
        }

        // timeleft starts at 0, so the first check happens on the first update.
        timeleft -= Time.deltaTime;
        if (timeleft > 0)
        {
            return;
        }

        timeleft = 1;

        // One unpressed switch ends this check; an empty list counts as all pressed.
        for (int i = 0; i <Switches.Count; i++)
        {
            if(!Switches[i].IsPressed)
            {
                return;
            }
        }

        RoboTimelineStart();
    }
    public void RoboTimelineStart()
    {
        FinishedTimeline = true;
        ES3.Save<bool>(SaveKeyUtility.Robo, true);
        SingletonSerializedMonoBehaviour<CityTimelineManager>.Instance
            .PlayTimeline(PlayableType.Robo);
    }
    public void RoboSpawn(bool spawn)
    {
        robo.SetActive(spawn);
    }
}
