/*
 * Plays cutscene timelines from two inspector dictionaries, one keyed by disaster level and one by
 * PlayableType. Each play freezes time, hides the UI canvas, rewinds the director and subscribes a
 * stopped handler. That handler restores the canvas and time scale and clears currentTimeline,
 * which is what IsTimelinePlaying reports. The disaster version also sets the time of day first.
 * When its timeline ends, it resumes music and spawns enemies for the current disaster level.
 */
using UnityEngine;
using UnityEngine.Playables;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Collections;

public class CityTimelineManager : SingletonSerializedMonoBehaviour<CityTimelineManager>
{
	[DictionaryDrawerSettings(KeyLabel = "災害レベル", ValueLabel = "タイムライン")]
	public Dictionary<DisasterLevel, PlayableDirector> PolicePlayables = new Dictionary<DisasterLevel, PlayableDirector> ();

	[DictionaryDrawerSettings(KeyLabel = "PlayableType", ValueLabel = "タイムライン")]
	public Dictionary<PlayableType, PlayableDirector> NormalPlayables = new Dictionary<PlayableType, PlayableDirector> ();

	PlayableType	lastPlayableType;
	PlayableDirector	currentTimeline;
    void Start ()
    {
		
	}

	public bool IsTimelinePlaying ()
	{
		// Uses Unity's object-to-bool conversion: true while a timeline is assigned, from play
		// until its stopped handler runs.
		return currentTimeline;
	}

	public void PlayTimeline (PlayableType playableType)
	{
        SoundManager.NormalPlayableSetActive(true);

        print("Play ; " + playableType);
		TimeScaleManager.ToZero ();
		UIManager.Instance.transform.GetComponent<Canvas> ().enabled = false;
		currentTimeline = NormalPlayables [playableType];
		currentTimeline.time = 0;
		currentTimeline.Play ();
		// The handler removes itself when the director stops, so a replay calls it once.
		currentTimeline.stopped += TimelinePlayed_Normal;
	}

	public void PlayTimeline (DisasterLevel disasterLevel)
	{
        BGMManager.PlayBGM(disasterLevel);
        if (disasterLevel == DisasterLevel.E)
        {
            // Level E's timeline plays only while FirstPlay is true, which is also the value when
            // nothing is saved. The flag is cleared here and set back to true on quit, so the
            // timeline plays once per run. Music stops for it and is resumed by the police stopped
            // handler.
            bool playTimeline = ES3.Load(SaveKeyUtility.FirstPlay, true);
            if (!playTimeline) return;
            BGMManager.StopBGM();
            ES3.Save(SaveKeyUtility.FirstPlay, false);
        }
        StartCoroutine(playTimeline(disasterLevel));
	}

	IEnumerator playTimeline (DisasterLevel disasterLevel)
	{
		// Takes the hour from the spawn-list entry at the level's enum index, with minute 0.
		TimeManager.ChangeTime (ScriptableObjectManager.EnemyData.EnemySpawnList [(int)disasterLevel].Hour, 0);

		print ("Play ; " + disasterLevel);
		// Other levels let the game run at normal speed for 0.3 s of real time before the cutscene
		// freezes it.
		if (disasterLevel != DisasterLevel.E)
		{
			TimeScaleManager.ToOne ();
			yield return new WaitForSecondsRealtime (0.3f);
		}

		TimeScaleManager.ToZero ();
		UIManager.Instance.transform.GetComponent<Canvas> ().enabled = false;
		currentTimeline = PolicePlayables [disasterLevel];
		currentTimeline.time = 0;
		currentTimeline.Play ();
		currentTimeline.stopped += TimelinePlayed_Police;
	}

	public void SkipTimeline ()
	{
		print ("スキップする");
		if (!IsTimelinePlaying ())
			return;
		// Moves playback to 0.1 s before the end instead of stopping it, so cleanup stays with the
		// stopped handler.
		currentTimeline.time = currentTimeline.duration - 0.1f;
	}

	void TimelinePlayed_Police (PlayableDirector playableDirector)
	{
		playableDirector.stopped -= TimelinePlayed_Police;
		BGMManager.ResumeBGM ();
		UIManager.Instance.transform.GetComponent<Canvas> ().enabled = true;
		TimeScaleManager.ToOne ();
		currentTimeline = null;
		EnemyManager.Instance.EnemySpawn (ThrillManager.Instance.CurrentDisasterLV);
	}

	void TimelinePlayed_Normal (PlayableDirector playableDirector)
	{
		playableDirector.stopped -= TimelinePlayed_Normal;
		UIManager.Instance.transform.GetComponent<Canvas> ().enabled = true;
		TimeScaleManager.ToOne ();
		currentTimeline = null;
        SoundManager.NormalPlayableSetActive(false);
    }

}
