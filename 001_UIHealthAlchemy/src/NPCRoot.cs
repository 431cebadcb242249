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
    [SerializeField] private float maxLife = 100;
    public NPCType npcType;

    private Animator _animator;
    public Animator Animator
    {
        get
        {
            if (!_animator)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    private PuppetMaster _puppetMaster;
    public PuppetMaster PuppetMaster
    {
        get
        {
            if (!_puppetMaster)
            {
                _puppetMaster = GetComponentInChildren<PuppetMaster>();
            }
            return _puppetMaster;
        }
    }

    /// <summary>
    /// A negative damage heals, up to maxLife. A dead NPC is not affected.
    /// </summary>
    public void Damage(float damage)
    {
        if (life <= 0)
        {
            return;
        }
        life = Mathf.Min(life - damage, maxLife);
        if (life <= 0)
        {
            life = 0;
            PuppetMaster.state = PuppetMaster.State.Dead;
        }
    }
}
