using RootMotion.Dynamics;
using UnityEngine;

/// <summary>
/// Root of a city NPC with a PuppetMaster ragdoll: its head, life and type. When its life runs out
/// the puppet goes limp.
/// </summary>
public class NPCRoot : MonoBehaviour
{
    public Transform head;
    public float life = 100;
    public NPCType npcType;

    public Animator Animator
    {
        get { return GetComponentInChildren<Animator>(); }
    }

    public PuppetMaster PuppetMaster
    {
        get { return GetComponentInChildren<PuppetMaster>(); }
    }

    /// <summary>
    /// A negative damage heals.
    /// </summary>
    public void Damage(float damage)
    {
        life -= damage;
        if (life <= 0)
        {
            life = 0;
            PuppetMaster.state = PuppetMaster.State.Dead;
        }
    }
}
