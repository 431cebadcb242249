using UnityEngine;

/// <summary>
/// Game-wide switches: the Obi neck rope and the in-game canvas.
/// </summary>
[CreateAssetMenu]
public class DEEEERSettingScriptable : ScriptableObject
{
    public bool IsObiOn;
    public bool UIActive;
}
