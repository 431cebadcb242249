/*
 * Tumbles the owning enemy away from the contact point when a collider carrying a CarPath enters
 * its trigger. Hits that arrive within one second of the last accepted blow-off are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyHitBox))]
public class EnemyBlowOff : UpdateFromEx
{
    public bool enableBlowOff = true;
    float invincibleTime = 1.0f;
    float lastBlowOffTime = 0;
    EnemyController enemyController;

    void Start()
    {
        enemyController = GetComponent<EnemyHitBox>().EnemyControllerScript;
    }

    void OnTriggerEnter(Collider other)
    {
        if (enableBlowOff && other.gameObject.GetComponent<CarPath>())
        {
            blowOff(other.ClosestPoint(transform.position));
        }
    }

    void blowOff(Vector3 hitPos)
    {
        float time = Time.time;
        // lastBlowOffTime starts at 0, so a hit during the first second of play is also ignored.
        if (time - lastBlowOffTime < invincibleTime)
        {
            print("BlowOff無敵時間");
            return;
        }
        lastBlowOffTime = time;

        enemyController.Tumble(transform.position - hitPos);
    }
}
