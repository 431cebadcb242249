/*
 * Holds the string keys for saved data in one place, so save and load calls agree on them, such as
 * those on the Robo key in SwitchCallRobo, plus a Version number.
 */
using System;
using UnityEngine;
public static class SaveKeyUtility {
    public static int Version = 1;
    public static string SettingsKey = "SettingsKey";
    public static string CurrentZoneType = "CurrentZoneType";
    public static string TutorialDone = "TutorialDone";
    public static string EnemyCountDictionary = "EnemyCountDictionary";
    public static string ReachedLV_B = "ReachedLV_B";
    public static string FirstPlay = "FirstPlay";
    public static string Robo = "Robo";
}
