/*
 * While any key is held, each physics step plays the particles, speeds this rigidbody toward the
 * head and sets the puppet to Dead; once no key is held, the particles stop and the puppet is set
 * to Alive.
 */
using UnityEngine;
using RootMotion.Dynamics;
using DG.Tweening;

public class RocketForce : UpdateFromEx
{
    public float force = 10f;
    public ParticleSystem partcile;

    public PuppetMaster puppetMaster;

    public Transform head;
	// Use this for initialization
	void Start()
	{
        // Falls back to a PuppetMaster on a parent when none is assigned.
        if (!puppetMaster) puppetMaster = gameObject.GetComponentInParent<PuppetMaster>();
    }
	
	void FixedUpdate()
	{
        if (UnityEngine.Input.anyKey)
        {
            partcile.Play();
            // The pull grows with distance and ignores mass: with the head 2 units away and force
            // 10, the acceleration is 20 units/s².
            GetComponent<Rigidbody>().AddForce((head.position - this.transform.position) * force, ForceMode.Acceleration);
            puppetMaster.state = PuppetMaster.State.Dead;
        }
        else
        {
            partcile.Stop();
            puppetMaster.state = PuppetMaster.State.Alive;
        }
    }
}
