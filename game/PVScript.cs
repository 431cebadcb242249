/*
 * Pressing Menu stops the video, saves ZoneType.Other as the current zone through ES3 and loads
 * City.
 */
using UnityEngine;
using UnityEngine.Video;

public class PVScript : MonoBehaviour
{
    [SerializeField] private VideoPlayer videoPlayer;
    private void Update()
    {
        if (InputUtility.GetButtonDown("Menu"))
        {
            videoPlayer.Stop();
            ES3.Save<ZoneType>(SaveKeyUtility.CurrentZoneType, ZoneType.Other);
            SceneChanger.Load("City");
        }
    }
}
