/*
 * Drives fires and what they touch on hand-built scenes: FireScene sets up one building, a fire
 * prefab and a firefighter and hands them to FireManager, and each test starts a fire with
 * StartFireAccident, directly or from a clock schedule, then steps frames and reads scales,
 * health, states and ratings. Npc builds an NPCRoot with a head, a body collider, an Animator and
 * a PuppetMaster, the children the asserts read, and EmotionScene gives the emotion and rating
 * managers their love and trouble prefabs. EngineHost.Errors is checked after the longer runs so
 * that an error logged in any frame fails them.
 */
using System.Linq;
using RootMotion.Dynamics;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Fires and the firefighter, fire victims, the popularity rating and emotions, feed.</summary>
public class CityFireTests : HostTest
{
    FireFighter fighter;
    FireBuilding building;

    // One building at the origin, the firefighter at home, the fire prefab.
    void FireScene(Vector3 home)
    {
        GameObject fire = CityHost.Prefab("Fire");
        fire.AddComponent<Fire>();
        fire.AddComponent<SphereCollider>().isTrigger = true;
        fire.AddComponent<Rigidbody>().isKinematic = true;
        CityHost.Obj("Flame", default, fire.transform);
        building = CityHost.Add<FireBuilding>("Building");
        building.firePosition = building.transform;
        building.victims = new FireVictim[0];
        fighter = CityHost.Add<FireFighter>("FireFighter", home);
        fighter.gameObject.AddComponent<NavMeshAgent>();
        fighter.gameObject.AddComponent<AudioSource>();
        fighter.aimIK = fighter.gameObject.AddComponent<LookAtIK>();
        fighter.water = CityHost.Add<ParticleSystem>("Water", home, fighter.transform);
        CityScene.Set(CityHost.Add<FireManager>("FireManager"), "firePrefab", fire, "fireBuildings", new[] { building }, "fireFighter", fighter);
    }

    /// <summary>
    /// The head sits one unit above the NPC, where the emotion bubbles appear.
    /// </summary>
    static NPCRoot Npc(string name, Vector3 position)
    {
        var npc = CityHost.Add<NPCRoot>(name, position);
        npc.head = CityHost.Obj("Head", position + Vector3.up, npc.transform).transform;
        CityHost.Add<BoxCollider>("Body", position, npc.transform);
        CityHost.Add<Animator>("Model", position, npc.transform);
        CityHost.Add<PuppetMaster>("Puppet", position, npc.transform);
        return npc;
    }

    /// <summary>
    /// Love and Trouble are the only emotions configured; their clones, named Love(Clone) and
    /// Trouble(Clone), are what the rating asserts look for under the head.
    /// </summary>
    static void EmotionScene()
    {
        var config = ScriptableObject.CreateInstance<EmotionEffectConfig>();
        config.EmotionDict[EmotionType.Love] = CityHost.Prefab("Love");
        config.EmotionDict[EmotionType.Trouble] = CityHost.Prefab("Trouble");
        CityHost.Add<EmotionManager>("Emotion").config = config;
        CityHost.Add<PopularRatingManager>("Rating");
    }

    [Fact]
    public void FireGrowsBurnsWhatStaysInsideAndSpreadsToFireables()
    {
        FireScene(new Vector3(100, 0, 0));
        var crate = CityHost.Add<BoxCollider>("Crate", new Vector3(0.2f, 0, 0)).gameObject.AddComponent<ObjectHasHealthBar>();
        NPCRoot npc = Npc("Npc", new Vector3(-0.2f, 0, 0));
        var tree = CityHost.Add<BoxCollider>("Tree", new Vector3(0, 0.2f, 0)).gameObject.AddComponent<Fireable>();

        FireManager.Instance.StartFireAccident();
        // 60 frames grow the fire from 1 to 1.1 in both its scale and its Flame's height, with the
        // fire rotated -90 about x, and the crate at +0.2 and the NPC at -0.2, both inside it, are
        // down to 90.
        EngineHost.Step(60);
        Fire fire = building.GetComponentInChildren<Fire>();
        Assert.Equal(new[] { fire }, FireManager.Fires);
        Assert.Equal(1.1f, fire.transform.localScale.x, 3);
        Assert.Equal(1.1f, fire.transform.GetChild(0).localScale.y, 3);
        CityHost.Near(Quaternion.Euler(-90, 0, 0), fire.transform.rotation);
        Assert.Equal(90f, crate.HP, 0);
        Assert.Equal(90f, npc.life, 0);

        // Out of the fire, the tree catches one; burning, it catches no second.
        foreach (float y in new[] { 10f, 0.2f, 10f })
        {
            // Each position is held for two frames; only the middle one puts the tree inside the
            // first fire.
            tree.transform.position = new Vector3(0, y, 0);
            EngineHost.Step(2);
        }
        // Two fires: the first one and the tree's, which is parented to the tree.
        Assert.Equal(2, FireManager.Fires.Count);
        Assert.Same(tree.transform, tree.fire.transform.parent);
        // 100 frames of 1 s each would carry the fire from 1.1 past 11 at 0.1 a second, so exactly
        // 10 is its largest scale.
        EngineHost.Step(100, 1f);
        Assert.Equal(10f, fire.transform.localScale.x);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FirefighterSpraysTheFireUntilWaterPutsItOutThenGoesHome()
    {
        // The firefighter starts at x = 16 and stands at 14.8 to 15 when it sprays the fire at the
        // origin.
        var home = new Vector3(16, 0, 0);
        FireScene(home);
        // The water volume is a trigger FireVanisher at the origin, overlapping the fire from its
        // first frame.
        var hose = CityHost.Add<BoxCollider>("Water volume");
        hose.isTrigger = true;
        hose.gameObject.AddComponent<FireVanisher>();
        FireManager.Instance.StartFireAccident();
        Fire fire = building.GetComponentInChildren<Fire>();

        Assert.True(CityHost.StepUntil(() => fighter.water.isPlaying));
        Assert.True(fighter.state == FireFighter.State.Attack && fighter.aimIK.enabled);
        Assert.Same(fire.transform, fighter.aimIK.solver.target);
        Assert.InRange(fighter.transform.position.x, 14.8f, 15f);
        // Water takes 1.5 a second off a fire of size 1 that grows 0.1: gone after about 0.71 s.
        Assert.True(CityHost.StepUntil(() => fire == null));
        // Time.time counts from the start of the run, and with the water there from the first
        // frame the whole burn falls inside this window.
        Assert.InRange(Time.time, 0.7f, 0.75f);
        Assert.Empty(FireManager.Fires);
        // One more frame for the firefighter to see the fire gone: it turns to Return and stops
        // the water, the aim IK and the sound.
        EngineHost.Step();
        Assert.Equal(FireFighter.State.Return, fighter.state);
        Assert.False(fighter.water.isPlaying || fighter.aimIK.enabled || fighter.GetComponent<AudioSource>().isPlaying);
        // It then walks back until Wait, standing exactly at home with its NavMeshAgent turned
        // off.
        Assert.True(CityHost.StepUntil(() => fighter.state == FireFighter.State.Wait));
        Assert.Equal(home, fighter.transform.position);
        Assert.False(fighter.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void VictimsRaiseTheRatingWhileBurningAndShowLoveOnceRescued()
    {
        EmotionScene();
        FireScene(new Vector3(100, 0, 0));
        // Hidden by the building before its own Start runs.
        NPCRoot npc = Npc("Victim", new Vector3(3, 0, 0));
        FireVictim victim = npc.gameObject.AddComponent<FireVictim>();
        building.victims = new[] { victim };
        EngineHost.Step();
        Assert.False(victim.gameObject.activeSelf);

        // The clock's schedule starts the fire and shows the victim within UpdateManager's pass.
        var schedule = new Schedule { name = "Fire", hour = 8, minute = 1 };
        schedule.callMethod.AddListener(FireManager.Instance.StartFireAccident);
        CityClockTests.Clock(schedule);
        Assert.True(CityHost.StepUntil(() => victim.gameObject.activeSelf));
        // 186 frames in the fire leave the victim at 90 life, raise the Human rating to 10 and put
        // a love bubble one unit above the head.
        EngineHost.Step(186);
        Assert.Equal(10, PopularRatingManager.Instance.Rating(NPCType.Human));
        Assert.Equal(90f, npc.life);
        Transform bubble = npc.head.Cast<Transform>().Single();
        Assert.Equal("Love(Clone)", bubble.name);
        Assert.Equal(npc.head.position + Vector3.up, bubble.position);

        // Carried over 10 units away: no more damage; the first love is lost on the bubble still shown.
        npc.transform.position += new Vector3(11, 0, 0);
        EngineHost.Step(120);
        Assert.Equal(0, npc.head.childCount);
        // A second bubble appears 186 frames on, yet the rating and life stay at the first burn's
        // 10 and 90.
        EngineHost.Step(186);
        Assert.Equal("Love(Clone)", npc.head.GetChild(0).name);
        Assert.Equal(10, PopularRatingManager.Instance.Rating(NPCType.Human));
        Assert.Equal(90f, npc.life);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Rows come in pairs on either side of each band edge, -80/-79, -50/-49, -10/-9, 9/10, 49/50
    /// and 79/80: a delta of exactly -80 still gives rank 0, one of 80 already gives rank 6, and -9
    /// to 9 share rank 3.
    /// </summary>
    [Theory]
    [InlineData(-80, 0)]
    [InlineData(-79, 1)]
    [InlineData(-50, 1)]
    [InlineData(-49, 2)]
    [InlineData(-10, 2)]
    [InlineData(-9, 3)]
    [InlineData(9, 3)]
    [InlineData(10, 4)]
    [InlineData(49, 4)]
    [InlineData(50, 5)]
    [InlineData(79, 5)]
    [InlineData(80, 6)]
    public void RatingFallsInItsBandAndShowsLoveOrTrouble(int delta, int rank)
    {
        // A saved rating is loaded when the manager wakes.
        ES3.Save(SaveKey.PopulationRating, new System.Collections.Generic.Dictionary<NPCType, int> { [NPCType.Animal] = 9 });
        EmotionScene();
        NPCRoot npc = Npc("Npc", Vector3.zero);
        EngineHost.Step();
        // A delta above zero puts a Love bubble on the head and one below zero a Trouble bubble;
        // no row uses zero.
        PopularRatingManager.Instance.AddRating(npc, delta);
        Assert.Equal((PopularRatingManager.PopularRank)rank, PopularRatingManager.Instance.Rank(NPCType.Human));
        Assert.Equal(delta > 0 ? "Love(Clone)" : "Trouble(Clone)", npc.head.GetChild(0).name);
        // The Animal rating keeps the 9 saved before the manager woke and its Normal rank,
        // untouched by the change to the Human rating.
        Assert.Equal(PopularRatingManager.PopularRank.Normal, PopularRatingManager.Instance.Rank(NPCType.Animal));
        Assert.Equal(9, PopularRatingManager.Instance.Rating(NPCType.Animal));
    }

    [Fact]
    public void FeedShrinksAsNpcsEatItAndHealsAndFattensThem()
    {
        CityHost.Add<NPCManager>("NPCManager");
        var feed = CityHost.Add<Feed>("Feed");
        NPCRoot npc = Npc("Npc", Vector3.zero);
        npc.life = 50;
        EngineHost.Step();
        // The checks after the third bite show each bite taking 0.1 off the feed's scale (1 to
        // 0.7), adding 10 life (50 to 80) and multiplying the model and puppet scales by 1.5 (1.5
        // x 1.5 x 1.5 = 3.375).
        for (int i = 1; i <= 10; i++)
        {
            feed.Eaten(npc);
            if (i == 3)
            {
                Assert.Equal(0.7f, feed.transform.localScale.x, 4);
                Assert.Equal(80f, npc.life);
                Assert.Equal(3.375f, npc.Animator.transform.localScale.x, 4);
                Assert.Equal(3.375f, npc.PuppetMaster.transform.localScale.x, 4);
            }
        }
        // After the tenth bite the feed is destroyed within a frame.
        EngineHost.Step();
        Assert.True(feed == null);
    }
}
