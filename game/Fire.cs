/*
 * A fire that grows at a fixed rate up to a cap and damages health-bar objects or NPCs inside its
 * trigger. It spreads to Fireable objects that leave the trigger. Once water brings its size to
 * zero, it is removed from the shared fire list and destroyed. It adds itself to the FireManager
 * list on start, and the manager reads that list to send the fire fighter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fire : UpdateFromEx
{
    static float sizeupSpeed = 0.1f;
    static float damagePerSecond = 10;
    static float maxSize = 10;
    float fireSize = 1;
    // Start is called before the first frame update
    void Start()
    {
        FireManager.Fires.Add(this); 
        
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        // At 0.1 per second, the size grows from 1 to the cap of 10 in 90 seconds.
        fireSize += sizeupSpeed*Time.deltaTime;
        fireSize = Mathf.Min(fireSize,maxSize);
        transform.localScale = Vector3.one * fireSize;
        // The first child is scaled too, so the prefab needs at least one child.
        transform.GetChild(0).transform.localScale = Vector3.one * fireSize;
        // The rotation is reset every frame so the effect keeps the same world orientation even
        // when it is parented to a turning object.
        transform.rotation = Quaternion.Euler(-90,0,0);
    }

    private void OnTriggerStay(Collider other) {
        var h = other.gameObject.GetComponent<ObjectHasHealthBar>();
        if (h != null)
        {
           // Damage scales with frame time, about 10 per second while overlapping. A health-bar
           // component on the collider takes priority over an NPC on the same root.
           h.GetDamage(damagePerSecond*Time.deltaTime);
           return;
        }
        var npc = other.transform.root.GetComponent<NPCRoot>();
        if (npc)
        {
            npc.Damage(damagePerSecond*Time.deltaTime);
            return;
        }
    }

    private void OnTriggerExit(Collider other) {
        // Fire spreads on exit, and only to an object that has no fire yet.
        var fireable = other.gameObject.GetComponent<Fireable>();
        if (fireable != null && fireable.fire == null)
        {
            fireable.fire = FireManager.PopFire(other.ClosestPoint(transform.position),other.transform);
            return;
        }
    }

    public void Water(float volume)
    {
        // Water takes the volume straight off the size, so a fire that has grown larger needs more
        // water.
        fireSize -= volume;
        if (fireSize <= 0)
        {
            FireManager.Fires.Remove(this);
            Destroy(gameObject);
        }
    }
}
