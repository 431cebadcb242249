/*
 * Generic lazy singleton. Instance finds an existing T in the scene, or else creates a new
 * GameObject named after T. Awake keeps the first instance alive across scene loads and destroys
 * the GameObject of any later duplicate.
 */
using UnityEngine;

public class InstantiateSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else if (this != instance)
        {
            Destroy(this.gameObject);
            // Returning here keeps the duplicate from being marked DontDestroyOnLoad.
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
