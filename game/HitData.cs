/// <summary>
/// Serializable outcome of a hit test, defaulting to zero position, an upward direction and
/// infinite distance.
/// </summary>
[System.Serializable]
public class HitData {

    public bool result;
    public UnityEngine.Vector3 position = UnityEngine.Vector3.zero;
    public UnityEngine.Vector3 direction = UnityEngine.Vector3.up;
    public float distance = float.PositiveInfinity;
    public UnityEngine.Collider collider;
    public UnityEngine.GameObject gameObject;
}
