/*
 * Checks the game clock, its schedules, the sky and night switching, and the time-state and
 * character-state helpers, building objects with CityHost and advancing frames with EngineHost.
 * Clock is the shared way to put a TimeManager in a scene, and CityFireTests also calls it to fire
 * a schedule. Time is read and set through TimeManager's static members, and the frame counts in
 * the asserts work out at one game second a frame: 900 frames make 15 game minutes.
 */
using System.Collections.Generic;
using System.Linq;
using Borodar.FarlandSkies.LowPoly;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game clock and its schedules, the sky and the night, the time and state helpers.</summary>
public class CityClockTests : HostTest
{
    /// <summary>
    /// Keeps the object inactive while the display and the schedule list are filled in, so that
    /// SetActive(true) wakes the clock with both already set, as Unity does for a component added
    /// to an inactive object; the schedules are copied into a new list.
    /// </summary>
    internal static TimeManager Clock(params Schedule[] schedules)
    {
        GameObject go = CityHost.Obj("Time");
        go.SetActive(false);
        var clock = go.AddComponent<TimeManager>();
        clock.timeDisplay = CityHost.Add<Text>("Clock");
        clock.scheduler = new List<Schedule>(schedules);
        go.SetActive(true);
        return clock;
    }

    [Fact]
    public void ClockRunsAMinuteASecondFromEightAndCanBeSet()
    {
        // Set to 1:00 before any clock exists; the 08:00 read after the first frame shows that a
        // new clock starts at eight rather than at the time set here.
        TimeManager.ChangeTime(1, 0);
        int midnightCalls = 0;
        var midnight = new Schedule { name = "Midnight" };
        midnight.callMethod.AddListener(() => midnightCalls++);
        TimeManager clock = Clock(midnight);
        EngineHost.Step();
        Assert.Equal("08:00", clock.timeDisplay.text);
        // 8 of 24 hours is 33.33 per cent, so DayProgress is a percentage of the day.
        Assert.Equal(33.33f, TimeManager.DayProgress, 2);

        EngineHost.Step(15 * 60);
        Assert.Equal("08:15", clock.timeDisplay.text);
        // Setting Hour alone keeps the minute at 15; 9:15 is 33300 of the 86400 seconds in a day,
        // and dividing by 864 gives the percentage, 38.54.
        TimeManager.Hour = 9;
        Assert.Equal((9, 15), (TimeManager.Hour, TimeManager.Minute));
        Assert.Equal(33300f / 864f, TimeManager.DayProgress, 3);
        // ChangeTime sets hour and minute together, dropping the 15 minutes: 32400 / 864 = 37.5.
        TimeManager.ChangeTime(9, 0);
        Assert.Equal(32400f / 864f, TimeManager.DayProgress, 3);

        // The clock wraps at midnight, so the next day's schedules fire again.
        TimeManager.ChangeTime(23, 59);
        // 61 frames from 23:59 pass midnight by one second, so DayProgress restarts at 1/864 per
        // cent, and the Midnight schedule, which sets no hour or minute, has fired once in the
        // whole run.
        EngineHost.Step(61);
        Assert.Equal(("00:00", 1), (clock.timeDisplay.text, midnightCalls));
        Assert.Equal(1f / 864f, TimeManager.DayProgress, 3);

        // A second clock is destroyed within a frame; the null comparison is Unity's check for a
        // destroyed object, and Instance still holds the first clock.
        GameObject second = Clock().gameObject;
        EngineHost.Step();
        Assert.True(second == null);
        Assert.Same(clock, TimeManager.Instance);
    }

    [Theory]
    [InlineData(8, 0)]
    [InlineData(8, 15)]
    [InlineData(9, 1)]
    public void ScheduleIsCalledOnceAtItsMinute(int hour, int minute)
    {
        var calls = new List<string>();
        var schedule = new Schedule { name = "Bus", hour = hour, minute = minute };
        schedule.callMethod.AddListener(() => calls.Add(TimeManager.Hour + ":" + TimeManager.Minute));
        // The Other schedule sits at 10:00, which no row reaches.
        Clock(schedule, new Schedule { name = "Other", hour = 10 });

        // Steps until two game minutes past the scheduled one, so a repeat call in those minutes
        // would show as a second entry; the 08:00 row checks a schedule at the very minute the
        // clock starts.
        string log = CityHost.Log(() => CityHost.StepUntil(() => TimeManager.Hour * 60 + TimeManager.Minute > hour * 60 + minute + 2, 2000, 0.5f));

        Assert.Equal(new[] { hour + ":" + minute }, calls);
        Assert.Contains("スケジュール：Bus", log);
    }

    [Fact]
    public void SkyFollowsTheClockAndTheCitySwitchesToNight()
    {
        Clock();
        GameObject cycle = CityHost.Prefab("Cycle");
        cycle.AddComponent<SkyboxCycleManager>();
        var sky = CityHost.Add<SkyManager>("Sky");
        // The name and value pairs fill the SkyManager's fields with the cycle object and the
        // DayNight prefab.
        CityScene.Set(sky, "skyboxCycleManagerObj", cycle, "skyboxDayNightCycle", CityHost.Prefab("DayNight"));
        EngineHost.Step();
        // After one frame the sky has two children with the cycle manager among them, and the
        // cycle stays paused, so its progress moves only with the clock: 33.33 at 8:00, 50 at
        // noon.
        Assert.Equal(2, sky.transform.childCount);
        Assert.Same(sky.transform, SkyboxCycleManager.Instance.transform.parent);
        Assert.True(SkyboxCycleManager.Instance.Paused);
        Assert.Equal(33.33f, SkyboxCycleManager.Instance.CycleProgress, 2);
        TimeManager.ChangeTime(12, 0);
        EngineHost.Step();
        Assert.Equal(50f, SkyboxCycleManager.Instance.CycleProgress, 2);

        // Each ChangeNight without an argument swaps day and night: the first turns the moon on,
        // the sun off and the building emission white, the second turns them back.
        var night = CityHost.Add<CityNight>("Night");
        var building = new Material((Shader)null);
        GameObject dayLight = CityHost.Obj("Sun"), nightLight = CityHost.Obj("Moon");
        CityScene.Set(night, "BuildingMaterials", new[] { building }, "dayEmissiveColor", Color.red, "nightEmissiveColor", Color.white,
            "dayLight", dayLight, "nightLight", nightLight);
        night.ChangeNight();
        Assert.Equal((false, true), (dayLight.activeSelf, nightLight.activeSelf));
        Assert.Equal(Color.white, building.GetColor("_Emissive_Color"));
        night.ChangeNight();
        Assert.Equal((true, false), (dayLight.activeSelf, nightLight.activeSelf));
        // Whatever ChangeNight(true) sets, the quit message puts the building emission back to the
        // day colour and the sun back on.
        night.ChangeNight(true);
        night.SendMessage("OnApplicationQuit");
        Assert.Equal(Color.red, building.GetColor("_Emissive_Color"));
        Assert.True(dayLight.activeSelf);
    }

    [Fact]
    public void TimeStatesStartAndFollowEachOtherAndCharacterStatesAreSorted()
    {
        // StartTime gives each state's starting hour; NextState steps through them in this order
        // and wraps from Night back to Morning.
        Assert.Equal(new[] { 7f, 12f, 13f, 16f, 18f },
            new[] { TimeState.Morning, TimeState.Noon, TimeState.AfterNoon, TimeState.AfterSchool, TimeState.Night }
                .Select(s => s.StartTime()));
        Assert.Equal(TimeState.Noon, TimeState.Morning.NextState());
        Assert.Equal(TimeState.Morning, TimeState.Night.NextState());

        // Enum.GetValues returns values in ascending numeric order, so each expected list also
        // fixes the relative numeric order of those states.
        var all = (CharacterState[])System.Enum.GetValues(typeof(CharacterState));
        Assert.Equal(new[] { CharacterState.Sumo, CharacterState.Soccer }, all.Where(s => s.isChaseState()));
        Assert.Equal(new[] { CharacterState.GoSchool, CharacterState.GoLunch, CharacterState.GoMyDesk, CharacterState.GoShopping },
            all.Where(s => s.isGoDestination()));
        Assert.Equal(new[] { CharacterState.GoSchool, CharacterState.InClass, CharacterState.GoMyDesk, CharacterState.Sumo },
            all.Where(s => s.isPeace()));
    }
}
