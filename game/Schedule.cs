/*
 * One timed event: TimeManager invokes callMethod when its clock reaches this hour and minute.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Schedule
{
    public string name;
    public int hour;
    public int minute;

    public UnityEvent callMethod = new UnityEvent();
}
