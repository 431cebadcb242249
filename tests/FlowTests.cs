using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class FlowTests : HostTest
{
    static bool Exists(string name) => Object.FindObjectsOfType<GameObject>().Any(g => g.name == name);

    // The container is spawned before the first scene; a save of another version is erased.
    [Fact]
    public void StartupSpawnsTheContainerAndAnOldSaveIsErased()
    {
        EngineHost.RunRuntimeInitializeMethods(typeof(SpawnManagerContainer).Assembly);
        Assert.True(Exists("ManagerContainer (DontDestroy)(Clone)"));

        ES3.Save("Old", 5);
        var container = MenuHost.Make<ManagerContainer>();
        var copy = MenuHost.Make<ManagerContainer>();
        Assert.Equal((false, 1), (ES3.KeyExists("Old"), ES3.Load<int>("1")));
        EngineHost.Step();
        SceneManager.LoadScene("City");
        Assert.True(container != null && copy == null);

        ES3.Save("Old", 5); // the next launch: the version matches
        EngineHost.Reset();
        MenuHost.Make<ManagerContainer>();
        Assert.True(ES3.KeyExists("Old"));
    }

    // A scene change shows the load canvas, resets time and sound, and goes through "Load Scene".
    [Fact]
    public void SceneChangeGoesThroughTheLoadScene()
    {
        Time.timeScale = 0;
        Cursor.visible = false;
        SceneChanger.Load("City");
        Assert.True(Exists("Load Canvas(Clone)"));
        Assert.Equal((true, 1f, 0f), (Cursor.visible, Time.timeScale, AudioListener.volume));
        Assert.Equal(("City", "Load Scene"), (PlayerPrefs.GetString("LoadScene"), SceneManager.GetSceneAt(1).name));

        MenuHost.Make<ForcedReset>();
        MenuHost.Press("ResetObject");
        Assert.Equal((1, "Main"), (SceneManager.sceneCount, SceneManager.GetActiveScene().name));
        AudioListener.volume = 1;
    }

    // Menu after death reloads through the Load Scene, whose loader brings a fresh city, sound back on.
    [Fact]
    public void DeathThenMenuReloadsAFreshCityThroughTheLoader()
    {
        CityScene.Parts scene = null;
        CityScene.Play(parts => scene = parts);
        CityScene.Parts first = scene;
        EngineHost.Step(120);
        first.Status.KillDeer();
        MenuHost.Press("Menu");
        Assert.True(first.Deer == null && scene.Deer != null && Exists("ManagerContainer (DontDestroy)(Clone)"));
        Assert.Equal((1, "City", 1f), (SceneManager.sceneCount, SceneManager.GetActiveScene().name, AudioListener.volume));
        Assert.Equal(DSTATE.Normal, DeeeerManager.CurrentSTATEValue);
        Assert.Empty(EngineHost.Errors);
    }

    // A minute without input loads the video; Menu in the video goes back to the city.
    [Fact]
    public void IdleMinuteLoadsTheVideoAndMenuThereReturns()
    {
        Text text = MenuHost.Make<Text>();
        MenuHost.Make<PVTimeChecker>("pvRemainingTimeText", text);
        EngineHost.Step(31, 1f);
        Assert.Equal("30", text.text);
        EngineHost.HoldKey(KeyCode.A);
        EngineHost.Step(1, 1f);
        EngineHost.ReleaseKey(KeyCode.A);
        EngineHost.Step(59, 1f);
        Assert.Equal("1", text.text);
        EngineHost.Step(1, 1f);
        Assert.Equal("PV Scene", PlayerPrefs.GetString("LoadScene"));

        ES3.Save(SaveKeyUtility.CurrentZoneType, ZoneType.Othello);
        var video = MenuHost.Make<VideoPlayer>();
        video.Play();
        MenuHost.Make<PVScript>("videoPlayer", video);
        MenuHost.Press("Menu");
        Assert.Equal((false, ZoneType.Other, "City"), (video.isPlaying, ES3.Load<ZoneType>(SaveKeyUtility.CurrentZoneType), PlayerPrefs.GetString("LoadScene")));
        AudioListener.volume = 1;
    }
}
