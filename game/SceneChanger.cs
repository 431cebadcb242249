/*
 * Load spawns the loading canvas, frees the cursor, stops vibration and BGM and resets timeScale.
 * It then stores the target under the PlayerPrefs key LoadScene and opens Load Scene additively
 * instead of the target itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public static void Load(string sceneName)
    {
        Instantiate(Resources.Load("Prefabs/Load Canvas"));
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        InControl.InputManager.ActiveDevice.Vibrate(0f, 0.0f);
        BGMManager.StopBGM();

        SoundManager.SceneLoadStart();
        // timeScale is global, so a paused value would otherwise carry into the next scene.
        Time.timeScale = 1f;
        PlayerPrefs.SetString("LoadScene", sceneName);
        SceneManager.LoadScene("Load Scene", LoadSceneMode.Additive);
    }

    public static void Reload()
    {
        Load(SceneManager.GetActiveScene().name);
    }

    public void Load_ForEvent(string sceneName)
    {
        Load(sceneName);
    }

    public void Reload_ForEvent()
    {
        Reload();
    }
}

/// <summary>
/// Converts implicitly to and from string, so it can be passed straight to Load.
/// </summary>
[System.Serializable]
public class SceneObject
{
    [SerializeField] private string m_SceneName = default;
    public static implicit operator string(SceneObject sceneObject)
    {
        return sceneObject.m_SceneName;
    }
    public static implicit operator SceneObject(string sceneName)
    {
        return new SceneObject() { m_SceneName = sceneName };
    }
}
