/*
 * Forwards open or close to SettingsGUIManager.Instance, and does nothing when there is none.
 */
using UnityEngine;

public class SettingCall : MonoBehaviour
{
    public void DoSettings(bool open)
    {
        if (!SettingsGUIManager.Instance)
        {

            return;
        }
        SettingsGUIManager.Instance.DoSettings(open);
    }
}
