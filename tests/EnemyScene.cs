using UnityEngine;

/// <summary>
/// The example's city for the enemy and disaster tests, and what they add to it. City data: Car_Panda
/// is police with Durability 1, Rabbit has 0.5; levels E..B start at 8, 12, 16, 20 h and need 10/30/60/100
/// thrill; police cutscenes last 1.5 s; two spawn points at x 10 and -10.
/// </summary>
static class EnemyScene
{
    /// <summary>The city past the tutorial; by default after the opening cutscene and a second and a half of play.</summary>
    public static CityScene.Parts City(int frames = 180)
    {
        ES3.Save(SaveKeyUtility.TutorialDone, true);
        CityScene.Parts city = CityScene.Build();
        EngineHost.Step(frames);
        return city;
    }

    /// <summary>An enemy of the type whose hitbox part has the given durability.</summary>
    public static EnemyHitBox Enemy(EnemyType type, float partDurability = 1, Vector3 position = default)
    {
        var enemy = MenuHost.Make<EnemyController>("Enemy", e =>
        {
            e.enemyType = type;
            e.transform.position = position;
            EngineHost.SetField(e, "animator", e.gameObject.AddComponent<Animator>());
        });
        return MenuHost.Make<EnemyHitBox>("HitBox", h =>
        {
            h.gameObject.AddComponent<BoxCollider>();
            EngineHost.SetField(h, "Durability", partDurability);
        }, enemy.transform);
    }
}
