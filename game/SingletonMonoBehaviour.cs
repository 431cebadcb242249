using UnityEngine;

/// <summary>
/// Scene singleton; Instance is null when the scene holds none, and the first copy stays Instance.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
            }

            return _instance;
        }
    }

    public virtual void Awake()
    {
        if (!_instance)
        {
            _instance = this as T;
        }
    }
}
