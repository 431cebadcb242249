using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Held by "Load Scene": on start it loads the scene that SceneChanger.Load named in the PlayerPrefs
/// key "LoadScene", in place of every scene loaded.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(PlayerPrefs.GetString("LoadScene"), LoadSceneMode.Single);
    }
}
