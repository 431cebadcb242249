/*
 * Each update writes the window size and the monitor's current resolution, as width:height on two
 * lines, to the attached TextMeshPro text.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class ScreenSizeUIText : UpdateFromEx
{
    private TextMeshProUGUI _TEXT;
    /// <summary>
    /// Fetches the text component on first use and caches it.
    /// </summary>
    private TextMeshProUGUI TEXT 
    {
        get
        {
            if (!_TEXT)
            {
                _TEXT = GetComponent<TextMeshProUGUI>();
            }
            return _TEXT;
        }
    }

    public override void UpdateMe()
    {
        float aspect = (float)Screen.width / Screen.height;
        TEXT.text = Screen.width + ":" + Screen.height + "\n" +  Screen.currentResolution.width + ":" + Screen.currentResolution.height;
    }
}
