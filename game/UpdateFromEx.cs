using UnityEngine;

/// <summary>
/// Base of components whose per-frame work runs through UpdateManager: UpdateMe every frame,
/// FixedUpdateMe every fixed step and LateUpdateMe after the updates, while enabled and active.
/// </summary>
public class UpdateFromEx : MonoBehaviour, IUpdateFromEx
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
