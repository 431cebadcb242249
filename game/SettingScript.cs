/*
 * Holds inspector references to a toggle, slider or text list and a kind selector for them;
 * Update_Setting has an empty body and does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour
{
    private enum SettingType
    {
        Toggle, Slider, TextList
    }

    [SerializeField] private SettingType settingType = default;
    [SerializeField] private Toggle toggle = default;
    [SerializeField] private Slider slider = default;
    [SerializeField] private List<string> textList = default;

    public void Update_Setting()
    {
    }
}
