/*
 * Runs an in-game clock as seconds since midnight. The clock advances by timeScale game seconds
 * per real second and wraps after one day. Each frame it updates the HH:MM text, and on entering a
 * new minute it invokes the schedule set for that minute. Hour, Minute, DayProgress and ChangeTime
 * all read or set the single instance's counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class TimeManager : UpdateFromEx {

	[SerializeField, ReadOnly]
	string currentTimeText;
	[SerializeField]
	int initialHour = 8;
	[SerializeField, Tooltip("timeScale = 60の場合 １分＝１秒")]
	public float timeScale = 60;
	[SerializeField]
	float counter;
	int scheduleCounter;

	public Text timeDisplay;
	[SerializeField]
	public List<Schedule> scheduler;
	Dictionary<int, Schedule> scheduleDict = new Dictionary<int, Schedule>();

	#region シングルトンインスタンス
	static TimeManager instance = null;
	public static TimeManager Instance {
		get {
			return instance;
		}
	}
	#endregion

	//初期化
	void Awake()
	{
		if (instance && instance!= this)
		{
			print("Timeかぶったからデストロイ");
			Destroy(gameObject);
			return;
		}
		instance = this;
		foreach(var sch in scheduler) {
			// Keys are minutes of the day, so 13:30 is 810; two schedules at the same time make
			// Add throw.
			scheduleDict.Add(sch.hour*60 + sch.minute, sch);
		}
		// An initialHour of 8 gives 28800 seconds.
		counter = initialHour * 60 * 60;
	}
	
	[SerializeField, HorizontalGroup("Time")]
	public static int Hour {
		get {
			// A counter of 30600 gives hour 8 here, and in Minute it gives 510 % 60 = 30.
			return (int) (instance.counter / 3600) % 24;
		}
		set {
			// Keeps the current minute but drops the seconds; the value is not wrapped, so setting
			// 25 makes Hour read 1.
			instance.counter =  value * 3600 + Minute * 60;
		}
	}

	public static int Minute {
		get {
			return (int) (instance.counter / 60) % 60;
		}
		set{
			instance.counter = Hour * 3600 + value * 60;
		}
	}

	public static float DayProgress {
		// The percentage of the day that has passed: noon gives 50.
		get => instance.counter / 86400f * 100f;
	}

	public override void UpdateMe()
	{
		// Wraps at midnight, so the next day's schedules fire again.
		counter = (counter + Time.deltaTime * timeScale) % 86400;
		currentTimeText = Hour.ToString("00") + ":" + Minute.ToString("00");
		if (timeDisplay) {
			timeDisplay.text = currentTimeText;
		}
		// scheduleCounter starts at 0, so when the clock does not start at midnight, the first
		// frame fires any schedule at the starting minute. Only the minute reached in this frame
		// is checked.
		if (scheduleCounter != (int)instance.counter / 60) {
			scheduleCounter = (int)instance.counter / 60;
			if (scheduleDict.ContainsKey(scheduleCounter)) {
				scheduleDict[scheduleCounter].callMethod.Invoke();
				Debug.Log($"スケジュール：{ scheduleDict[scheduleCounter].name }");
			}
		}
	}

	public static void ChangeTime(int hour, int minute)
	{
		// Seconds are reset to zero; with no instance, the call does nothing.
		if (instance) { instance.counter = hour * 3600 + minute * 60; }
	}
}
