using Sirenix.OdinInspector;

/// <summary>
/// Odin-serialized twin of UpdateFromEx, driven the same way by UpdateManager.
/// </summary>
public class UpdateFromExSerialized : SerializedMonoBehaviour, IUpdateFromEx
{
    public virtual void OnEnable()
    {
        UpdateManager.Add(this);
    }

    public virtual void OnDisable()
    {
        UpdateManager.Remove(this);
    }

    public virtual void UpdateMe()
    { }

    public virtual void FixedUpdateMe()
    { }

    public virtual void LateUpdateMe()
    { }
}
