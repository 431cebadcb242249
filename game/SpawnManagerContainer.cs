/*
 * Before the first scene loads, instantiates the Resources prefab ManagerContainer (DontDestroy),
 * or prints a message and stops if it is missing.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public class SpawnManagerContainer : MonoBehaviour
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Init()
    {
        var prefab = (GameObject)Resources.Load("Prefabs/ManagerContainer (DontDestroy)");

        if (!prefab)
        {
            print("ない");
            return;
        }
        Instantiate(prefab);
    }
}
