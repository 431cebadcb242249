/*
 * Circles a character around a chair until start is set, then runs it at the chair while turning
 * it to face the chair, and switches the animator from walking to running. Nothing moves while the
 * puppet behaviour is outside its Puppet state or the puppet master is dead.
 */
using UnityEngine;
using DG.Tweening;
using RootMotion.Dynamics;

public class ChairGamePlayer :  UpdateFromEx
{
    public float speed = -1;
    public Transform chair;
    public bool start;
    public BehaviourPuppet puppet;
    public PuppetMaster puppetMaster;
    public Rigidbody body;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animator>().SetBool("isWalking",true);
        puppetMaster = transform.parent.GetComponentInChildren<PuppetMaster>();
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        if (puppet.state != BehaviourPuppet.State.Puppet || puppetMaster.state == PuppetMaster.State.Dead)
        {
            return;
        }
        if (start)
        {
            GetComponent<Animator>().SetBool("isWalking",false);
            GetComponent<Animator>().SetBool("isRunning",true);
            // The step is speed times three units per second along local forward; with the default
            // speed of -1 this is 3 units per second along local back.
            transform.Translate(Vector3.forward * speed * 3 * Time.deltaTime);
            var nextRotation = Quaternion.LookRotation(chair.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, nextRotation, Time.deltaTime * 10);
            
        }
        else
        {
            // Here speed is an angle in degrees applied each frame around the chair's vertical
            // axis, with no deltaTime scaling.
            transform.RotateAround(chair.position, -Vector3.up, speed);
        }
    }
}
