/*
 * Scene-wide registry of live fires and factory for new ones. Each frame, it hands the first
 * listed fire to the fire fighter when that unit is waiting. PopFire spawns a fire, parents it to
 * an optional target, and marks that target's Fireable as burning. StartFireAccident lights one
 * random building.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireManager : UpdateFromEx
{
    static FireManager instance;
    public static FireManager Instance{get{return instance;}}
    public GameObject firePrefab;
    public FireFighter fireFighter;
    public FireBuilding[] fireBuildings;
    List<Fire> fires = new List<Fire>();
    /// <summary>
    /// Static access depends on Awake having set instance; Fire.Start adds to this list, so fires
    /// must start after this Awake.
    /// </summary>
    public static List<Fire> Fires{get{return instance.fires;}} 
    // Start is called before the first frame update
    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        Check();
    }

    public void Check()
    {
        if (fireFighter.state == FireFighter.State.Wait && fires.Count > 0 )
        {
            fireFighter.StartAttacking(fires[0]);
        }
    }

    public static GameObject PopFire(Vector3 position,Transform target = null){
        var f = Instantiate(instance.firePrefab,position,Quaternion.identity);
        if (target != null)
        {
            f.transform.SetParent(target);
            var t = target.GetComponent<Fireable>();
            if (t != null)
            {
                t.fire = f;
            }
        }
        
        return f;
    }

    public void StartFireAccident()
    {
        // The integer form of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length-1; an empty array fails on the index.
        fireBuildings[Random.Range(0,fireBuildings.Length)].StartFire();
    }
}
