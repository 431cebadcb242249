// Stand-in for the Ultimate Text Damage asset (Guirao.UltimateTextDamage): the floating text is logged.
using UnityEngine;

namespace Guirao.UltimateTextDamage
{
    public class UltimateTextDamageManager : MonoBehaviour
    {
        public void Add(string text, Transform transform, string key = "default")
        {
            Debug.Log("UltimateTextDamage [" + key + "] " + text + " over " + transform.name);
        }
    }
}
