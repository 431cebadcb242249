/*
 * NPC trapped in a burning building. After StartFire it loses life every three seconds and adds
 * popularity rating until it dies or is carried more than 10 units from where its head started.
 * Once it is moved that far, it is marked rescued a single time, which stops the damage loop and
 * plays love emotions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireVictim : UpdateFromEx
{
    public NPCType npcType;
    NPCRoot nPCRoot;
    Vector3 initialPosition;
    bool isRescued;
    // Start is called before the first frame update
    void Start()
    {
        nPCRoot = GetComponent<NPCRoot>();
        initialPosition = nPCRoot.head.position;
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        // The rescued flag makes this trigger only once, so a single rescue coroutine runs.
        if (!isRescued && Vector3.Distance(initialPosition , nPCRoot.head.position) > 10)
        {
            isRescued = true;
            StartCoroutine(rescued());
        }
    }


    public void StartFire()
    {
        StartCoroutine(inFire());
    }

    IEnumerator inFire()
    {
        yield return new WaitForSeconds(3);
        while (!isRescued && nPCRoot.life > 0)
        {
            // Each three-second tick adds 10 rating for this NPC and deals 10 damage.
            PopularRatingManager.Instance.AddRating(nPCRoot,10);
            nPCRoot.Damage(10);
            yield return new WaitForSeconds(3);
        }
    }
    IEnumerator rescued()
    {
        int counter = 0;
        // This plays up to ten emotions five seconds apart, about 50 seconds in all, and stops
        // early if life reaches zero.
        while (nPCRoot.life > 0 && counter<10)
        {
            EmotionManager.PlayEmotion(EmotionType.Love,nPCRoot.head);
            counter++;
            yield return new WaitForSeconds(5);
        }
        
    }
}
