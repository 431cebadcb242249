/*
 * Trigger volume that drains any Fire inside it by 1.5 size units per second.
 */
using UnityEngine;

public class FireVanisher : UpdateFromEx
{
    private void OnTriggerStay(Collider other) {
        var fire = other.GetComponent<Fire>();
        if (fire != null)
        {
            fire.Water(Time.deltaTime * 1.5f);
        }
    }
}
