/*
 * Periodically plays particle emitters at each Chikubi point for a fixed time. While they run, it
 * either sets an animator flag or drives a rigidbody. A countdown in FixedUpdate, reset to a
 * random value between the minimum and maximum interval, starts pushoutMilk. The coroutine sets
 * pushMilk, which pauses the countdown and enables the force on each step. In physics mode, the
 * puppet is set to Dead for the push and back to Alive two seconds after it. chikubis, forces and
 * particles are read by the same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MilkFly : UpdateFromEx
{
    public bool moveByPhysics;
    Animator animator;
    public RootMotion.Dynamics.PuppetMaster puppet;
    public Rigidbody body;
    public float milkIntervalMin = 8;
    public float milkIntervalMax = 16;
    public float pushMilkTime = 15;
    public Chikubi[] chikubis;
    public float[] forces;
    public ParticleSystem[] particles;
    [System.Serializable]
    public class Chikubi
    {
        public Transform top;
        public Transform angle;
    }
    float counter;
    bool pushMilk = false;

    // Start is called before the first frame update
    void Start()
    {
        counter = Random.Range(milkIntervalMin,milkIntervalMax);
        animator = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (pushMilk)
        {
            if (moveByPhysics)
            {
                for (int i = 0; i < chikubis.Length; i++)
                {
                    // Each point pushes along its direction from top to angle, scaled by its force
                    // and by 5 minus the body's height; at y=3 the factor is 2, and above y=5 the
                    // push reverses.
                    body.AddForce((chikubis[i].angle.position - chikubis[i].top.position)*forces[i]*(5 - body.position.y),ForceMode.Acceleration);
                }
            }
        }else
        {
            counter -= Time.fixedDeltaTime;
            if (counter < 0)
            {
                StartCoroutine(pushoutMilk());
                counter = Random.Range(milkIntervalMin,milkIntervalMax);
            }
        }
    }

    IEnumerator pushoutMilk()
    {
        for (int i = 0; i < chikubis.Length; i++)
        {
            particles[i].Play();
        }
        if (!moveByPhysics)
        {
           animator.SetBool("isFlying",true); 
        }
        
        // Particles start 0.3 seconds before the push begins.
        yield return new WaitForSeconds(0.3f);
        if (moveByPhysics)
        {
            puppet.state = RootMotion.Dynamics.PuppetMaster.State.Dead;
        }
        
        pushMilk = true;
        yield return new WaitForSeconds(pushMilkTime);
        for (int i = 0; i < chikubis.Length; i++)
        {
            particles[i].Stop();
        }
        pushMilk = false;
        if (!moveByPhysics)
        {
           animator.SetBool("isFlying",false); 
        }
        yield return new WaitForSeconds(2);
        if (moveByPhysics)
        {
            puppet.state = RootMotion.Dynamics.PuppetMaster.State.Alive;
        }
    }
}
