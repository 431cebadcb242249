/*
 * Provides a singleton base for Odin-serialized components, plus a hook that runs once. Awake
 * registers the first instance and destroys the GameObject of any other. The Instance getter runs
 * InitIfNeeded only when it had to search the scene itself, so an instance registered by Awake
 * gets Init only when some caller invokes InitIfNeeded.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class SingletonSerializedMonoBehaviour<T> : SerializedMonoBehaviourWithInit where T : SerializedMonoBehaviourWithInit
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance != null)
                {
                    _instance.InitIfNeeded();
                }
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public override void Awake()
    {
        if (!_instance)
        {
            _instance = this as T;
        }
        else
        {
            if (Instance && this == Instance)
            {
                return;
            }

            Debug.Log(typeof(T) + " is duplicated");
            Destroy(gameObject);
        }
    }
}

public class SerializedMonoBehaviourWithInit : SerializedMonoBehaviour
{
    /// <summary>
    /// Keeps Init to at most one run per component, however often InitIfNeeded is called.
    /// </summary>
    private bool _isInitialized = false;

    public void InitIfNeeded()
    {
        if (_isInitialized)
        {
            return;
        }

        Init();

        _isInitialized = true;
    }

    protected virtual void Init()
    { }

    public virtual void Awake()
    { }
}
