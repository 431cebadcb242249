/*
 * Extension methods on TimeState: StartTime gives the hour a state begins, and NextState steps to
 * the following state, wrapping round after the last one.
 */
using UnityEngine;

public static class TimeStateExtend {
    public const int hour = 60;
    public static float StartTime(this TimeState state)
    {
        // States not listed below return 0.
        float time = 0;
        if (state == TimeState.Morning) {
            time = 7;
        } else if (state == TimeState.Noon) {
            time = 12;
        } else if (state == TimeState.AfterNoon) {
            time = 13;
        } else if (state == TimeState.AfterSchool) {
            time = 16;
        } else if (state == TimeState.Night) {
            time = 18;
        }
        return time;
    }

    public static TimeState NextState(this TimeState state)
    {
        // Assumes the members are numbered from 0 with no gaps; with five members, for example,
        // value 4 wraps to 0.
        return (TimeState)System.Enum.ToObject(typeof(TimeState), ((int)state + 1) % System.Enum.GetNames(typeof(TimeState)).Length);
    }
}
