using Arbor;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Nav agent of a civilian or enemy: a friend follows the deer, anyone else patrols around where it
/// started, and a greeting or dance stops it for a while before it goes back to that.
/// </summary>
public class EnemyAgentController : AgentController
{
    [SerializeField] private float patrolRadius = 10f;
    [SerializeField] private float dialogueTime = 3f;

    private AgentMode agentMode = AgentMode.Patrol;
    private float dialogueEndTime;
    private Vector3 homePosition;
    private Vector3 patrolPoint;

    /// <summary>
    /// Follow makes it a friend and Patrol ends the friendship; the dialogue modes leave it as it is.
    /// </summary>
    public AgentMode AgentMode
    {
        get { return agentMode; }
        set
        {
            agentMode = value;
            switch (value)
            {
                case AgentMode.Follow:
                    IsFriend = true;
                    break;
                case AgentMode.Patrol:
                    IsFriend = false;
                    break;
                default:
                    dialogueEndTime = Time.time + dialogueTime;
                    break;
            }
        }
    }

    public bool IsFriend { get; private set; }

    void Start()
    {
        homePosition = transform.position;
        patrolPoint = homePosition;
    }

    void Update()
    {
        if (!agent.isOnNavMesh)
        {
            return;
        }

        switch (agentMode)
        {
            case AgentMode.Follow:
                agent.SetDestination(DeeeerManager.DPosition);
                break;
            case AgentMode.Patrol:
                // A new random point near home once the last one is reached.
                if (Vector3.Distance(transform.position, patrolPoint) <= agent.stoppingDistance + 0.5f)
                {
                    Vector3 random = homePosition + new Vector3(Random.Range(-patrolRadius, patrolRadius), 0, Random.Range(-patrolRadius, patrolRadius));
                    NavMeshHit hit;
                    if (NavMesh.SamplePosition(random, out hit, patrolRadius, -1))
                    {
                        patrolPoint = hit.position;
                    }
                }
                agent.SetDestination(patrolPoint);
                break;
            default:
                // Stands still during a greeting or dance, then goes back to following or patrolling.
                agent.SetDestination(transform.position);
                if (Time.time >= dialogueEndTime)
                {
                    AgentMode = IsFriend ? AgentMode.Follow : AgentMode.Patrol;
                }
                break;
        }
    }
}
