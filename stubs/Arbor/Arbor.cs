// Stand-in for the Arbor 3 asset (Arbor): a state machine with named states and transitions between them, and
// the agent controller that works the NavMeshAgent on its object.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Arbor
{
    [System.Serializable]
    public class State
    {
        public string name;

        public State(string name)
        {
            this.name = name;
        }
    }

    public class ArborFSM : MonoBehaviour
    {
        public List<State> states = new List<State>();

        public State currentState { get; private set; }

        public State FindState(string stateName)
        {
            return states.Find(s => s.name == stateName);
        }

        public bool Transition(State nextState)
        {
            if (nextState == null)
            {
                return false;
            }
            currentState = nextState;
            return true;
        }
    }

    public class AgentController : MonoBehaviour
    {
        public NavMeshAgent agent => GetComponent<NavMeshAgent>();

        public void Stop()
        {
            agent.isStopped = true;
        }

        public void Resume()
        {
            agent.isStopped = false;
        }

        public void Warp(Vector3 newPosition)
        {
            agent.Warp(newPosition);
        }
    }
}
