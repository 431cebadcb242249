/*
 * A single fire fighter that waits at its start point, walks by NavMesh to a target fire, and
 * sprays water with head aiming while within 15 units. It walks back when the fire is gone. The
 * manager starts an attack whenever this unit is in Wait, and reaching the start point again
 * returns it to Wait, which lets the next fire be picked. The agent is disabled while waiting, so
 * movement only happens between StartAttacking and the end of the return.
 */
using UnityEngine;

public class FireFighter : UpdateFromEx
{
    public ParticleSystem water;
    public enum State{
        Wait,
        Attack,
        Return
    }
    public RootMotion.FinalIK.LookAtIK aimIK;

    UnityEngine.AI.NavMeshAgent navMeshAgent;
    AudioSource audioSource;
    int currentState;
    public State state;

    Fire targetFire;
    Vector3 initialPosition;
    // Start is called before the first frame update
    void Start()
    {
        state = State.Wait;
        navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        navMeshAgent.enabled = false;
        aimIK.enabled = false;
        initialPosition = transform.position;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        if(state == State.Attack)
        {
            // A destroyed Unity object compares equal to null, so a fire put out by water ends the
            // attack here.
            if (targetFire ==null)
            {
                EndFire();
                return;
            }

            // Beyond 15 units the destination is refreshed every frame, since the fire may be
            // parented to a moving object.
            if (Vector3.Distance(transform.position,targetFire.transform.position) > 15)
            {
                water.Stop();
                aimIK.enabled = false;
                SetDestination(targetFire.transform.position);
            }else
            {
                water.Play();
                aimIK.enabled = true;
            }
        }else if(state == State.Return)
        {
            // The return ends by distance rather than by agent status, so stoppingDistance decides
            // how close counts as home.
            if (Vector3.Distance(transform.position,initialPosition) <= navMeshAgent.stoppingDistance)
            {
                navMeshAgent.enabled = false;
                state = State.Wait;
            }
        }

    }

    public void StartAttacking(Fire target)
    {
        targetFire = target;
        aimIK.solver.target = target.transform;
        SetDestination(target.transform.position);
        navMeshAgent.enabled = true;
        state = State.Attack;
        audioSource.Play();
    }

    void SetDestination(Vector3 position)
    {
        // Requests made while the agent is off the NavMesh, including while it is disabled, are
        // dropped without a path being set.
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.SetDestination(position);
        }
    }

    public void EndFire()
    {
        audioSource.Stop();
        state = State.Return;
        SetDestination(initialPosition);
        water.Stop();
        aimIK.enabled = false;
    }
}
