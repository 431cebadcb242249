/*
 * After five seconds of scaled time, puts the Rigidbody to sleep and removes this component, so
 * this happens once.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodySleep : UpdateFromEx
{
    private float remainTime = 5f;
    private float counter = 0;
    private float remainTime_collider = 10f;

    public override void UpdateMe()
    {
        counter += Time.deltaTime;
        if (counter >= remainTime)
        {
            GetComponent<Rigidbody>().Sleep();
            Destroy(this);
        }
    }
}
