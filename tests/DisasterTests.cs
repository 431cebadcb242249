/*
 * Tests the disaster-level flow in the city scene. Thrill raises the level, which sets the front
 * gauge, the music and the save flags. A cutscene pauses time and hides the UI before a police
 * wave spawns. Other tests cover the police count and extinction screen, the chase-music fader,
 * and the enemy-count editor with its saved values. Helpers read the gauge image, the UI canvas,
 * the current BGM clip name and the x positions of spawned enemies.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EnemyScene;

/// <summary>Disaster levels: thrill and the police wave, the police count, event cutscenes,
/// the chase music and the enemy-count editor.</summary>
public class DisasterTests : HostTest
{
    /// <summary>
    /// Finds the gauge by name among every Image in the scene.
    /// </summary>
    static Image Front => Object.FindObjectsOfType<Image>().First(i => i.name == "DisasterLV_Front");
    static bool CanvasOn => UIManager.Instance.GetComponent<Canvas>().enabled;
    static string Bgm => BGMManager.BGMAudioSource.clip?.name;
    /// <summary>
    /// Returns one entry per child of the enemy parent, so its length counts spawned enemies of any
    /// type.
    /// </summary>
    static float[] SpawnedX => EnemyManager.Instance.EnemyParent.Cast<Transform>().Select(t => t.position.x).ToArray();

    /// <summary>Level D's wave: n police of a prefab.</summary>
    static void Wave(int n)
    {
        EnemyDataScriptable data = ScriptableObjectManager.EnemyData;
        // Gives the first enemy type a prefab with an EnemyController, then adds n Car_Panda to
        // the spawn list at index 1.
        data.EnemyList[0].EnemyPrefab = MenuHost.Make<Transform>("PolicePrefab", p => p.gameObject.AddComponent<EnemyController>()).gameObject;
        data.EnemySpawnList[1].EnemySpawnCountList.Add(new EnemySpawnCount { enemyType = EnemyType.Car_Panda, Count = n });
    }

    [Fact]
    public void ThrillOverTheThresholdRaisesTheLevelPlaysThePoliceCutsceneAndSpawnsTheWave()
    {
        City();
        Wave(3);
        // A rabbit in the wave is not police, so it is not counted.
        EnemyDataScriptable data = ScriptableObjectManager.EnemyData;
        // The rabbit reuses the police prefab but is counted by its type.
        data.EnemyList[1].EnemyPrefab = data.EnemyList[0].EnemyPrefab;
        data.EnemySpawnList[1].EnemySpawnCountList.Add(new EnemySpawnCount { enemyType = EnemyType.Rabbit, Count = 1 });
        ThrillManager thrill = ThrillManager.Instance;
        thrill.CurrentThrill = 9;
        // Thrill of 9 plus 2.3 reaches level D: gauge sprite D at 0.065, BGM_D, and the clock at
        // 12.
        thrill.AddThrill(2.3f);
        Assert.Equal(DisasterLevel.D, thrill.CurrentDisasterLV);
        Assert.Equal("D", Front.sprite.name);
        Assert.Equal(0.065f, Front.material.GetFloat("_Value"), 4);
        Assert.Equal("BGM_D", Bgm);
        Assert.Equal(12, TimeManager.Hour);

        // The police cutscene starts between frames 17 and 19, stopping time and hiding the
        // canvas.
        EngineHost.Step(17);
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Step(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(CanvasOn);

        // Nothing spawns during those 85 frames. Within 10 more the cutscene has ended and four
        // enemies appear at x 10, -10, 10 and 10, but only the three police count.
        EngineHost.Step(85);
        Assert.Empty(SpawnedX);
        EngineHost.Step(10);
        Assert.True(CanvasOn);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new float[] { 10, -10, 10, 10 }, SpawnedX);
        Assert.Equal(3, EnemyManager.Instance.EnemyCount);

        // Playing the same cutscene again spawns the wave once more.
        CityTimelineManager.Instance.PlayTimeline(DisasterLevel.D);
        EngineHost.Step(120);
        // Four more spawns bring the total to eight.
        Assert.Equal(8, SpawnedX.Length);
        CityHost.NoErrors();
    }

    /// <summary>
    /// 35 thrill gives level C with a gauge of 5/30 and no B flag. 165 more gives level B with a
    /// gauge of 3.5, saves ReachedLV_B and shows the under-development mark. Past B, more thrill
    /// starts no cutscene.
    /// </summary>
    [Fact]
    public void LevelsFollowTheAscendingThresholdsAndStopAtTheLast()
    {
        City();
        ThrillManager thrill = ThrillManager.Instance;
        thrill.AddThrill(35);
        Assert.Equal(DisasterLevel.C, thrill.CurrentDisasterLV);
        Assert.Equal(5f / 30, Front.material.GetFloat("_Value"), 4);
        Assert.False(ES3.Load(SaveKeyUtility.ReachedLV_B, false));

        thrill.AddThrill(165);
        Assert.Equal(DisasterLevel.B, thrill.CurrentDisasterLV);
        Assert.Equal(3.5f, Front.material.GetFloat("_Value"), 4);
        Assert.True(ES3.Load(SaveKeyUtility.ReachedLV_B, false));
        Assert.True(UIManager.Instance.UnderDevMark.gameObject.activeSelf);
        EngineHost.Step(150);
        thrill.AddThrill(1);
        EngineHost.Step(30);
        Assert.False(CityTimelineManager.Instance.IsTimelinePlaying());
        CityHost.NoErrors();
    }

    [Fact]
    public void FirstPlayShowsTheOpeningCutsceneOnce()
    {
        // One frame in, the opening plays with time stopped, the canvas hidden and BGM silent, and
        // FirstPlay is already saved as false. After 91 frames the UI and music return.
        City(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(CanvasOn);
        Assert.False(BGMManager.BGMAudioSource.isPlaying);
        Assert.False(ES3.Load(SaveKeyUtility.FirstPlay, true));
        EngineHost.Step(91);
        Assert.True(CanvasOn);
        Assert.True(BGMManager.BGMAudioSource.isPlaying);

        // Asking for the opening again after it has played does not start it.
        CityTimelineManager.Instance.PlayTimeline(DisasterLevel.E);
        EngineHost.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(CityTimelineManager.Instance.IsTimelinePlaying());
        CityHost.NoErrors();
    }

    [Fact]
    public void LastPoliceDeathShowsTheExtinctionScreen()
    {
        // A rabbit death leaves the count alone. Two police deaths bring 3 to 1, and the two later
        // ones stop at 0 rather than going below. Reaching 0 starts the extinction animator, shows
        // the time and plays BGM_E.
        City();
        EnemyManager enemies = EnemyManager.Instance;
        enemies.EnemyCount = 3;
        enemies.EnemyDied(EnemyType.Rabbit);
        enemies.EnemyDied(EnemyType.Car_Panda);
        enemies.EnemyDied(EnemyType.Car_Panda);
        Assert.Equal(1, enemies.EnemyCount);
        Assert.False(enemies.ExtinctionAnimator.GetBool("Start"));
        EngineHost.Step(62, 1f);
        EngineHost.Step(30);
        enemies.EnemyDied(EnemyType.Car_Panda);
        enemies.EnemyDied(EnemyType.Car_Panda);
        Assert.Equal(0, enemies.EnemyCount);
        Assert.True(enemies.ExtinctionAnimator.GetBool("Start"));
        Assert.Equal("0:01:05", enemies.ExtinctTime.text);
        Assert.Equal("BGM_E", Bgm);

        GameObject first = new GameObject("Body0");
        enemies.EnemyDied(first.transform);
        // After 101 bodies, the parent holds 100 and the first body has been destroyed.
        for (int i = 1; i <= 100; i++) enemies.EnemyDied(new GameObject("Body" + i).transform);
        EngineHost.Step();
        Assert.Equal(100, enemies.DiedBodiesParent.childCount);
        Assert.True(first == null);
        CityHost.NoErrors();
    }

    [Fact]
    public void EventCutsceneFreezesTheGameAndSkippingStillEndsIt()
    {
        City();
        CityTimelineManager timelines = CityTimelineManager.Instance;
        timelines.SkipTimeline();
        SettingsManager.DSettings.Volume_SE = 0.4f;
        // While the Gun cutscene plays, the listener volume takes the SE setting of 0.4, time
        // stops and the canvas hides. Holding Menu for 8 frames skips it and restores all three.
        timelines.PlayTimeline(PlayableType.Gun);
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(CanvasOn);
        EngineHost.Step(10);
        Assert.True(timelines.IsTimelinePlaying());
        EngineHost.HoldButton("Menu");
        EngineHost.Step(8);
        Assert.False(timelines.IsTimelinePlaying());
        Assert.True(CanvasOn);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        CityHost.NoErrors();
    }

    [Fact]
    public void ChaseMusicFadesWithoutPoliceAndFallsBackToTheCalmTrack()
    {
        City();
        BGMManager.PlayBGM(DisasterLevel.D);
        var at = new Vector3(50, 0, 50);
        // Builds a checker at (50, 0, 50) with a trigger sphere, a kinematic body and a 10 s wait.
        DEnemyChecker checker = MenuHost.Make<DEnemyChecker>("EnemyChecker", c =>
        {
            c.transform.position = at;
            EngineHost.SetField(c, "waitTime", 10f);
            c.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            c.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        });
        AudioSource bgm = BGMManager.BGMAudioSource;
        // With no police in range, the volume stays at 0.5 for 590 frames and has faded to 0.03
        // within 80 more.
        EngineHost.Step(590);
        Assert.Equal(0.5f, bgm.volume, 3);
        EngineHost.Step(80);
        Assert.Equal(0.03f, bgm.volume, 3);

        // A rabbit on the enemy hit layer inside the sphere does not bring the music back.
        EnemyHitBox rabbit = Enemy(EnemyType.Rabbit, 1, at);
        rabbit.gameObject.layer = LayerMask.NameToLayer("EnemyHitCollider");
        EngineHost.Step(61);
        Assert.Equal(0.03f, bgm.volume, 3);
        // The police car spawns 5 units away and is then moved in, so it enters the sphere. Within
        // 70 frames the volume is back at 0.5.
        EnemyHitBox police = Enemy(EnemyType.Car_Panda, 1, at + Vector3.right * 5);
        police.gameObject.layer = LayerMask.NameToLayer("EnemyHitCollider");
        police.transform.position = at;
        EngineHost.Step(70);
        Assert.Equal(0.5f, bgm.volume, 3);

        police.gameObject.SetActive(false);
        // With the police gone, the music is still BGM_D at 0.03 after 28 s. Three seconds later
        // it has switched to BGM_E at 0.5, and the checker's RemainTime reads above 7.
        EngineHost.Step(60 * 28);
        Assert.Equal("BGM_D", Bgm);
        Assert.Equal(0.03f, bgm.volume, 3);
        EngineHost.Step(180);
        Assert.Equal("BGM_E", Bgm);
        Assert.Equal(0.5f, bgm.volume, 3);
        Assert.True(checker.RemainTime > 7);
        CityHost.NoErrors();
    }

    /// <summary>
    /// Builds an input field under the editor parent with an EnemyCountChanger set to the given
    /// level and type.
    /// </summary>
    static EnemyCountChanger Field(DisasterLevel lv, EnemyType type) =>
        MenuHost.Make<TMP_InputField>("Count", f =>
        {
            var c = f.gameObject.AddComponent<EnemyCountChanger>();
            EngineHost.SetField(c, "disasterLevel", lv);
            EngineHost.SetField(c, "enemyType", type);
        }, UIManager.Instance.EnemyEditorParent.transform).GetComponent<EnemyCountChanger>();

    static string Text(EnemyCountChanger c) => c.GetComponent<TMP_InputField>().text;

    [Fact]
    public void EditorCountsAreCappedSavedAndUsedByTheNextSpawn()
    {
        City();
        Wave(7);
        EnemyCountChanger panda = Field(DisasterLevel.D, EnemyType.Car_Panda);
        EnemyCountChanger rabbit = Field(DisasterLevel.D, EnemyType.Rabbit);
        Assert.Equal("7", Text(panda));
        // Panda counts are capped at 50 and rabbit counts at 20, and text that is not a number
        // becomes 0.
        panda.ValueChanged("75");
        Assert.Equal("50", Text(panda));
        rabbit.ValueChanged("75");
        Assert.Equal("20", Text(rabbit));
        rabbit.ValueChanged("abc");
        Assert.Equal("0", Text(rabbit));
        panda.ValueChanged("3");

        // After an engine reset, a new scene reads the saved 3 and spawns three police.
        EngineHost.Reset();
        City();
        Wave(7);
        Assert.Equal("3", Text(Field(DisasterLevel.D, EnemyType.Car_Panda)));
        EnemyManager.Instance.EnemySpawn(DisasterLevel.D);
        EngineHost.Step(5);
        Assert.Equal(3, EnemyManager.Instance.EnemyCount);

        // The editor's Reset returns the field to the list's 7. It also leaves the saved
        // dictionary present but empty, since Load returns it instead of the non-empty fallback.
        EnemyEditorManager.Instance.Reset();
        Assert.Equal("7", Text(UIManager.Instance.EnemyEditorParent.GetComponentInChildren<EnemyCountChanger>()));
        Assert.Empty(ES3.Load(SaveKeyUtility.EnemyCountDictionary, new Dictionary<DisasterEnemyStruct, int> { { default, 1 } }));
        CityHost.NoErrors();
    }
}
