/*
 * Builds a money scene by hand, collects one pickup worth 25, then checks the display's count-up,
 * the pickup's removal, the effect and icon punch, that only one manager stays and how spawned
 * money is split.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Money pickups and the money display.</summary>
public class CityMoneyTests : HostTest
{
    [Fact]
    public void PickupAddsItsPriceTheDisplayCountsUpAndSpawnsSplitByHundred()
    {
        CityHost.MainCamera();
        // The sound manager's one-shot source is filled in through EngineHost.SetField, so sound
        // played by the pickup has an AudioSource to use.
        EngineHost.SetField(CityHost.Add<SoundManager>("Sound"), "pool_OneShot", CityHost.Add<AudioSource>("OneShot"));
        var manager = CityHost.Add<MoneyManager>("Money");
        manager.moneyDisplay = CityHost.Add<Text>("Display");
        manager.moneyIcon = CityHost.Obj("Icon").transform;
        manager.moneyEffect = CityHost.Add<ParticleSystem>("Effect");
        manager.moneyPregab = CityHost.Prefab("Coin");
        var pickup = manager.moneyPregab.AddComponent<Money>();
        // Instantiating the component clones the coin out of the inactive prefab root and returns
        // the clone's Money at (3, 0, 4); the price is set on that clone, not the prefab.
        pickup = Object.Instantiate(pickup, new Vector3(3, 0, 4), Quaternion.identity);
        pickup.price = 25;
        EngineHost.Step();

        pickup.GetMoney();
        var shown = new List<string>();
        for (int i = 0; i < 7; i++)
        {
            EngineHost.Step();
            shown.Add(manager.moneyDisplay.text);
            // Only the first frame is checked for the icon punch; by the last frame its scale is
            // back to one.
            Assert.True(i > 0 || manager.moneyIcon.localScale != Vector3.one);
        }
        // From 0 to 25 the display is expected to take two steps of 10, then steps of 1 for the
        // last 5.
        Assert.Equal(new[] { "10", "20", "21", "22", "23", "24", "25" }, shown);
        Assert.True(pickup == null);
        Assert.Equal(new Vector3(3, 0, 4), manager.moneyEffect.transform.position);
        Assert.True(manager.moneyEffect.isPlaying && manager.moneyIcon.localScale == Vector3.one);

        // Never counted down; a second manager removes itself.
        manager.Money = 5;
        EngineHost.Step(10);
        Assert.Equal("25", manager.moneyDisplay.text);
        Assert.Empty(EngineHost.Errors);
        var second = CityHost.Add<MoneyManager>("Money 2");
        EngineHost.Step();
        Assert.True(second == null && MoneyManager.Instance == manager);

        // 250 is expected to split into 100, 100 and 50, and a zero amount adds no coins. Each
        // coin lands at height 0.5 within 2.83 of the drop point, just over 2√2, so offsets of up
        // to 2 on both x and z pass.
        MoneyManager.SpawnMoney(250, new Vector3(10, 0, 10));
        MoneyManager.SpawnMoney(0, Vector3.zero);
        Money[] spawned = Object.FindObjectsOfType<Money>();
        Assert.Equal(new[] { 50, 100, 100 }, spawned.Select(m => m.price).OrderBy(p => p));
        Assert.All(spawned, m => Assert.True(Vector3.Distance(m.transform.position, new Vector3(10, 0.5f, 10)) <= 2.83f && m.transform.position.y == 0.5f));
    }
}
