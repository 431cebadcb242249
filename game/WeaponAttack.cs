/*
 * Fires at random intervals. A coroutine started in Start waits 0.5 to 1.4 seconds, then plays the
 * particles and sound, pushes the rigidbody toward negative world Z and restarts a DOTween
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WeaponAttack : MonoBehaviour
{
    [SerializeField] ParticleSystem fireParticle;
    [SerializeField] AudioSource fireSFX;
    [SerializeField] Rigidbody bodyRig;
    [SerializeField] float powerReat;
    [SerializeField] DOTweenAnimation dOTweenAnimation;

    void Start()
    {
        StartCoroutine(shotLoop());
    }

    void Update()
    {

        Input.GetKeyDown(KeyCode.A);
    }

    IEnumerator shotLoop()
    {

        // Loops until Unity stops the coroutine, for example when the GameObject is deactivated or
        // destroyed.
        while (true) {
            float interval = Random.Range(0.5f,1.4f);
            yield return new WaitForSeconds(interval);

            Shot();
        }            
    }

    void Shot()
    {
        fireParticle.Play();
        fireSFX.Play();
        // The force is applied only in this call, so a larger powerReat gives a harder push.
        bodyRig.AddForce(0, 0, -powerReat);
        dOTweenAnimation.DORestart();
    }
}
