using UnityEngine;

/// <summary>
/// What a scene holds for the city and props tests: plain objects, a main camera and prefabs.
/// </summary>
static class CityHost
{
    static Transform prefabs;

    public static GameObject Obj(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component =>
        Obj(name, position, parent).AddComponent<T>();

    /// <summary>An object kept out of the running scene, as a prefab asset is, until it is instantiated.</summary>
    public static GameObject Prefab(string name, params System.Type[] components)
    {
        if (!prefabs)
        {
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
        }
        var prefab = new GameObject(name, components);
        prefab.transform.SetParent(prefabs, false);
        return prefab;
    }

    public static Camera MainCamera(Vector3 position = default)
    {
        var camera = Add<Camera>("Main Camera", position);
        camera.tag = "MainCamera";
        return camera;
    }

    public static void Near(float expected, float actual) =>
        Xunit.Assert.True(Mathf.Abs(expected - actual) < 1e-3f, $"Expected {expected}, got {actual}");

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Xunit.Assert.True(Vector3.Distance(expected, actual) < tolerance, $"Expected {expected}, got {actual}");

    public static void Near(Quaternion expected, Quaternion actual) =>
        Xunit.Assert.True(Quaternion.Angle(expected, actual) < 0.01f, $"Expected {expected.eulerAngles}, got {actual.eulerAngles}");

    /// <summary>What the game logs while the action runs.</summary>
    public static string Log(System.Action action)
    {
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }

    public static void NoErrors() => Xunit.Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));

    /// <summary>Runs frames until the condition holds; false if it never does within the limit.</summary>
    public static bool StepUntil(System.Func<bool> condition, int maxFrames = 6000, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            EngineHost.Step(1, deltaTime);
        }
        return condition();
    }
}
