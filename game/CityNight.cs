/*
 * Switches the scene between day and night by turning on one of two light objects and writing the
 * matching emissive color into each building material; the overload with no argument toggles the
 * stored state.
 */
using UnityEngine;
using DG.Tweening;

public class CityNight : UpdateFromEx
{

    [SerializeField]
    private Material[] BuildingMaterials;
    [SerializeField]
    private Color dayEmissiveColor;
    [SerializeField]
    private Color nightEmissiveColor;
    [SerializeField]
    private Camera skyCam;
    [SerializeField]
    private Color daySkyColor;
    [SerializeField]
    private Color nightSkyColor;
    [SerializeField]
    private GameObject dayLight;
    [SerializeField]
    private GameObject nightLight;

    /// <summary>
    /// Starts false, so the first ChangeNight() call switches to night.
    /// </summary>
    bool isNight;
    // Use this for initialization
    void Start()
    {
    }
    public void ChangeNight()
    {
        ChangeNight(!isNight);
    }
    public void ChangeNight(bool b)
    {
        isNight = b;
        if (isNight)
        {
            dayLight.SetActive(false);
            nightLight.SetActive(true);
            foreach (var m in BuildingMaterials)
            {
                // SetColor changes the shared Material objects, so every renderer that uses them
                // changes at once.
                m.SetColor("_Emissive_Color", nightEmissiveColor);
            }
        }
        else
        {
            dayLight.SetActive(true);
            nightLight.SetActive(false);
            foreach (var m in BuildingMaterials)
            {
                m.SetColor("_Emissive_Color", dayEmissiveColor);
            }
        }
    }

    void OnApplicationQuit()
    {
        // Returning to day on quit leaves the material assets with their day emission, since edits
        // made to assets in the editor remain after play mode.
        ChangeNight(false);
    }
}
