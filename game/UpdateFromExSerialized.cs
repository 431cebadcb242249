using Sirenix.OdinInspector;

/// <summary>
/// Odin-serialized twin of UpdateFromEx, driven the same way by UpdateManager; its subclasses use
/// only UpdateMe.
/// </summary>
public class UpdateFromExSerialized : SerializedMonoBehaviour, IUpdateFromEx
{
    void OnEnable()
    {
        UpdateManager.Add(this);
    }

    void OnDisable()
    {
        UpdateManager.Remove(this);
    }

    public virtual void UpdateMe()
    { }

    void IUpdateFromEx.FixedUpdateMe()
    { }

    void IUpdateFromEx.LateUpdateMe()
    { }
}
