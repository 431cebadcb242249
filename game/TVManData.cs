using UnityEngine;

/// <summary>
/// Data asset for the TV man; no script reads a field of it yet.
/// </summary>
[CreateAssetMenu]
public class TVManData : ScriptableObject
{
}
