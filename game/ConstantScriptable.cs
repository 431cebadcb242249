using UnityEngine;

/// <summary>
/// Tuning constants: knock-back forces, the puppet's normal mapping weight, the screen resolution
/// presets, and two tag names.
/// </summary>
[CreateAssetMenu]
public class ConstantScriptable : ScriptableObject
{
    public const string Tag_Civil = "Civil";
    public const string Tag_Zone = "Zone";

    public float FORCE_SMALL;
    public float FORCE_MEDIUM;
    public float FORCE_LARGE;
    public float NormalMappingWeight;
    public Vector2Int[] Resolutions = new Vector2Int[0];
}
