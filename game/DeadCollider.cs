/*
 * Kills the deer when an object carrying DHitbox enters this trigger; all other colliders are
 * ignored.
 */
using UnityEngine;

public class DeadCollider : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<DHitbox>() != null)
        {
            print("DeadColliderに触れた。");
            SingletonMonoBehaviour<DeeeerManager>.Instance.DStatusScript.KillDeer();
        }
    }
}
