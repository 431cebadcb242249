/*
 * Building that hides its victims until StartFire. StartFire spawns one fire at the fire point,
 * parented to the building, then shows each victim and starts its burning routine.
 */
using UnityEngine;

public class FireBuilding : UpdateFromEx
{
    public FireVictim[] victims;
    public Transform firePosition;
    float firePower = 100;
    // Start is called before the first frame update
    void Start()
    {
        foreach (var v in victims)
        {
            v.gameObject.SetActive(false);
        }
    }

    public void StartFire()
    {
        FireManager.PopFire(firePosition.position,transform);
        foreach (var v in victims)
        {
            v.gameObject.SetActive(true);
            v.StartFire();
        }
    }
}
