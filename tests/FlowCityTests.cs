using System.Linq;
using UnityEngine;
using Xunit;

public class FlowCityTests : HostTest
{
    // Standing in the Othello zone shows its button; leaving hides it; Mount goes to its scene,
    // and back in the city the deer starts at that zone's spawn point.
    [Fact]
    public void ZoneShowsItsButtonAndMountGoesThereAndBack()
    {
        CityScene.Parts city = CityScene.Build();
        city.Hitbox.gameObject.AddComponent<DZoneChecker>();
        var zone = new GameObject("OthelloZone") { tag = ConstantScriptable.Tag_Zone };
        zone.AddComponent<BoxCollider>().isTrigger = true;
        zone.AddComponent<Rigidbody>().isKinematic = true;
        zone.AddComponent<EventZone>().zoneType = ZoneType.Othello;
        zone.transform.position = city.Hitbox.transform.position;
        EngineHost.Step(120);
        GameObject button = city.UI.ZoneButton.gameObject;
        Assert.Equal((ZoneType.Othello, true, true), (ZoneManager.CurrentZoneType, button.activeSelf, DeerHost.Part(city.UI, "Zone_Othello").activeSelf));

        zone.transform.position += Vector3.right * 50;
        EngineHost.Step(3);
        Assert.Equal((ZoneType.Other, false), (ZoneManager.CurrentZoneType, button.activeSelf));

        // The enemy editor before level B was reached: only its voice.
        zone.GetComponent<EventZone>().zoneType = ZoneType.EnemyEditor;
        zone.transform.position = city.Hitbox.transform.position;
        EngineHost.Step(3);
        Assert.Equal((ZoneType.EnemyEditor, false, true), (ZoneManager.CurrentZoneType, button.activeSelf, city.UI.EnemyEditorVoice.gameObject.activeSelf));

        zone.transform.position += Vector3.right * 50;
        EngineHost.Step(3);
        zone.GetComponent<EventZone>().zoneType = ZoneType.Othello;
        zone.transform.position = city.Hitbox.transform.position;
        EngineHost.Step(3);
        MenuHost.Press("Mount");
        Assert.Equal((ZoneType.Othello, "Othello"), (ES3.Load<ZoneType>(SaveKeyUtility.CurrentZoneType), PlayerPrefs.GetString("LoadScene")));

        EngineHost.Reset();
        city = CityScene.Build();
        EngineHost.Step();
        Assert.Equal(30f, city.Deer.transform.position.x, 3);
        Assert.Equal(ZoneType.Other, ES3.Load<ZoneType>(SaveKeyUtility.CurrentZoneType));
    }

    // The marker maps the deer's x and z onto the map and turns against the camera's yaw.
    [Fact]
    public void MapMarkerFollowsTheDeerAndTheCamera()
    {
        CityScene.Parts city = CityScene.Build();
        var map = new GameObject("Marker", typeof(RectTransform)).AddComponent<DeerMapPosition>();
        var c11 = new GameObject("C11", typeof(RectTransform)).GetComponent<RectTransform>();
        c11.anchoredPosition = new Vector2(50, 100);
        EngineHost.SetField(map, "world00", CityHost.Obj("W00").transform);
        EngineHost.SetField(map, "world11", CityHost.Obj("W11", new Vector3(100, 0, 200)).transform);
        EngineHost.SetField(map, "canvas00", CityHost.Obj("C00").AddComponent<RectTransform>());
        EngineHost.SetField(map, "canvas11", c11);
        EngineHost.Step();
        city.Deer.transform.SetPositionAndRotation(new Vector3(20, 0, 40), Quaternion.Euler(0, 90, 0)); // the camera turns with it
        EngineHost.Step(2);
        Assert.Equal(new Vector3(10, 20, 0), map.transform.localPosition);
        Assert.Equal(270f, map.transform.localEulerAngles.z, 3);
    }

    // The five steps clear in order, each with its mark and sound; the last saves the flag, and
    // the next start skips the tutorial.
    [Fact]
    public void TutorialStepsClearInOrderAndTheNextStartSkipsIt()
    {
        CityScene.Parts city = DeerHost.Scene(300);
        var marks = Enumerable.Range(0, 5).Select(i => DeerHost.Part(city.UI, "CheckMark_" + i)).ToArray();
        Assert.True(TutorialManager.Instance.IsPlayingTutorial && city.UI.TutorialPanel.gameObject.activeSelf);
        Assert.False(city.UI.ThirilLevel.gameObject.activeSelf);

        MenuHost.Press("Jump"); // not the current step: ignored
        Assert.False(marks[0].activeSelf || marks[1].activeSelf);
        city.Deer.transform.position += new Vector3(0, 0, 4); // the animal asset walks the deer; here the host does
        EngineHost.Step(2);
        MenuHost.Press("Jump");
        EngineHost.HoldButton("Human");
        EngineHost.HoldKey(KeyCode.W);
        EngineHost.Step(130);
        EngineHost.ReleaseAll();
        EngineHost.Step(10);
        MenuHost.Press("Attack");
        EngineHost.HoldButton("Neck"); // into the wall ahead
        EngineHost.Step(60);
        Assert.True(marks.All(m => m.activeSelf));
        Assert.Equal(4, DeerHost.Heard().Count(n => n == "SFX_12"));
        Assert.Contains("SFX_13", DeerHost.Heard());
        Assert.True(ES3.Load<bool>(SaveKeyUtility.TutorialDone) && city.UI.ThirilLevel.gameObject.activeSelf);
        EngineHost.Step(300);
        Assert.False(city.UI.TutorialPanel.gameObject.activeSelf);

        EngineHost.Reset();
        city = CityScene.Build();
        EngineHost.Step();
        Assert.False(TutorialManager.Instance.enabled || city.UI.TutorialPanel.gameObject.activeSelf);
    }
}
