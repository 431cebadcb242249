/*
 * Holds an enemy's health and reacts to damage. GetDamage reduces HP by damage divided by
 * Durability. At zero HP it calls Die, which reports the death, adds thrill, plays a voice, and
 * then either makes the PuppetMaster limp or spawns a ragdoll prefab and destroys the live object.
 * Tumble turns the body into a ragdoll, pushes it shortly afterwards through BlowOff, and can
 * schedule GetUp, which warps the NavMesh agent to where the body landed. Start loads the enemy
 * data these methods read.
 */
using System.Collections;
using System;
using UnityEngine;
using RootMotion.Dynamics;
using UniRx;
using Arbor;
using UnityEngine.AI;
using Sirenix.OdinInspector;

public class EnemyController : UpdateFromEx
{
    /// <summary>
    /// Starts at 100. Once it is at or below 0, GetDamage no longer changes it and ModeChange does
    /// nothing.
    /// </summary>
    [ReadOnly]
    public float HP = 100;
    /// <summary>
    /// Divides incoming damage and is overwritten from the enemy data in Start. A value of zero or
    /// less makes any non-invincible hit kill outright.
    /// </summary>
    [ReadOnly]
    public float Durability = 1;

    [SerializeField]
    public bool isInvincible;

    [SerializeField]
    public EnemyType enemyType;

    [SerializeField] bool isBoss;

    Enemy enemy;

    [SerializeField, LabelText("パぺマス"), BoxGroup("(無くても可)")]
    PuppetMaster puppetMaster;

    [SerializeField, LabelText("ラグドールになったときに消す物"), BoxGroup("(無くても可)")]
    GameObject destroyObject;

    [SerializeField, LabelText("Animator"), BoxGroup("(無くても可)")]
    Animator animator;

    [SerializeField, LabelText("HPバー＆ラグ出現 posi"), BoxGroup("(無くても可)")]
    Transform HPBarAndRagdollPosition;

    [SerializeField, LabelText("Arbor FSM"), BoxGroup("(無くても可)")]
    ArborFSM arborFSM;

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check. It fires on every
    /// non-invincible hit, even after death.
    /// </summary>
    public System.Action Attacked = () => { };

    [HideInInspector]
    public AgentController AgentController
    {
        get
        {
            // Stays null while no ArborFSM is assigned, and keeps retrying the lookup until it
            // finds one.
            if (!_AgentController && arborFSM)
            {
                _AgentController = arborFSM.transform.GetComponent<AgentController>();
            }
            return _AgentController;
        }

    }
    AgentController _AgentController;

    [HideInInspector]
    public EnemyAgentController EnemyAgentController
    {
        get
        {
            // Cached only when the agent controller is the enemy subtype; otherwise it is null and
            // ModeChange returns early.
            if (!_EnemyAgentController && AgentController is EnemyAgentController)
            {
                _EnemyAgentController = (EnemyAgentController)AgentController;
            }
            return _EnemyAgentController;
        }
    }
    EnemyAgentController _EnemyAgentController;

    public bool Grabbed;

    /// <summary>
    /// Used by the interval overload of GetDamage to throttle repeated hits.
    /// </summary>
    float lastDamagedTime = 0;

    /// <summary>
    /// Seconds after a tumble before GetUp runs; 0 leaves the enemy as a ragdoll.
    /// </summary>
    [SerializeField] float waitToRevive = 0;

    /// <summary>
    /// Delay between going limp and receiving the push, and also between revival and returning to
    /// kinematic.
    /// </summary>
    float waitToBlowOff = 0.01f;

    [SerializeField] bool isTumbleEnabled = true;

    public void GrabbedStart()
    {
        // While Grabbed is true, GetUp refuses to revive, so a revival scheduled during a grab is
        // skipped.
        Grabbed = true;
        Voice_Damaged();
        BeRagdoll();
    }

    public void GrabbedFinish()
    {
        Grabbed = false;
        Voice_Damaged();
        // Release tumbles the enemy away from the player's position.
        Tumble();
    }

    public virtual void Start()
    {
        // The index is the enum's integer value, so the EnemyList order must match EnemyType.
        enemy = ScriptableObjectManager.EnemyData.EnemyList[(int)enemyType];
        Durability = enemy.Durability;

        if (puppetMaster)
        {
            // The puppet starts kinematic and disabled; BeRagdoll enables it later.
            puppetMaster.mode = PuppetMaster.Mode.Kinematic;
            puppetMaster.enabled = false;
        }

        if (!HPBarAndRagdollPosition)
        {
            // Without this fallback, health bars and spawned ragdolls would have no anchor, so
            // they use this object's transform.
            HPBarAndRagdollPosition = transform;
        }
    }

    public void ModeChange(AgentMode agentMode)
    {
        if (HP <= 0)
        {
            return;
        }
        if (!EnemyAgentController)
        {
            return;
        }
        EnemyAgentController.AgentMode = agentMode;
        // The transition only happens if the FSM defines a state named AgentTransition.
        State at = arborFSM.FindState("AgentTransition");
        if (at != null)
        {
            arborFSM.Transition(at);
        }
    }

    public virtual void GetDamage(float damage)
    {
        if (isInvincible)
        {
            // Invincible enemies still show their bar with zero damage and skip every other
            // effect.
            HealthBarManager.DisplayHealthBar(HPBarAndRagdollPosition.gameObject, (int)HP, 0, true);
            return;
        }

        Attacked();

        if (arborFSM)
        {
            State at = arborFSM.FindState("Attacked");
            if (at != null)
            {
                arborFSM.Transition(at);
            }
        }

        // For a dead enemy, the event and FSM transition above have still run, but HP and feedback
        // are left untouched.
        if (HP <= 0)
        {
            return;
        }

        if (Durability <= 0)
        {
            Die();
            return;
        }

        // Example: 30 damage with Durability 1.5 subtracts 20, taking 100 HP to 80.
        HP -= damage / Durability;
        if (HP <= 0)
        {
            Die();
        }
        else
        {
            DInputManager.Vibrate(0f, 0.5f, 0.1f);

            if (animator)
            {
                animator.SetTrigger("Hit");
            }
            Voice_Damaged();

            // Bosses show their health through BossHPManager below instead of a floating bar.
            if (!isBoss)
            {
                HealthBarManager.DisplayHealthBar(HPBarAndRagdollPosition.gameObject, (int)HP, damage, true);
            }
        }

        if (isBoss)
        {
            BossHPManager.DisplayHealthBar((int)HP);
        }
    }

    /// <summary>
    /// With a positive interval, damage lands at most once per interval. For example, with an
    /// interval of 0.5, a second hit 0.3 s after the first is dropped. The tumble still runs even
    /// when the damage was dropped.
    /// </summary>
    public void GetDamage(float damage, float damageInterval, bool activateRagdoll)
    {
        if (damageInterval <= 0)
        {
            GetDamage(damage);
        } else
        {
            float t = Time.time;
            if(t - lastDamagedTime >= damageInterval)
            {
                lastDamagedTime = t;
                GetDamage(damage);
            }
        }

        if (activateRagdoll)
        {
            Tumble();
        }
    }

    void Voice_Damaged()
    {
        //ダメージ音声
        if (enemy.Voices_Damaged.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so i is always a valid index.
            int i = UnityEngine.Random.Range(0, enemy.Voices_Damaged.Count); //ダメージ音をランダムで選ぶ
            SoundManager.PlaySound_PitchRandom(enemy.Voices_Damaged[i], 5f);
        }
    }

    public void Die(bool thrillUp = true)
    {
        DInputManager.Vibrate(1f, 1f, 0.1f);
        // HP is set to 0 first, so later GetDamage, ModeChange and GetUp calls treat the enemy as
        // dead.
        HP = 0;

        HealthBarManager.DisplayHealthBar(HPBarAndRagdollPosition.gameObject, (int)HP, -1, false);
        // Both the bar anchor and this object are cleared, in case they differ.
        HealthBarManager.DisplayHealthBar(gameObject, 0, -1, false);
        SingletonSerializedMonoBehaviour<EnemyManager>.Instance.EnemyDied(enemyType);

        // Passing thrillUp as false kills without awarding thrill. The award is Durability plus
        // 0.3, so tougher enemies give more.
        if (thrillUp && !isBoss)
        {
            //少し多めに
            SingletonMonoBehaviour<ThrillManager>.Instance.AddThrill(Durability + 0.3f);
        }

        //死亡音声
        if (enemy.Voices_Dead.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, enemy.Voices_Dead.Count); //死亡音をランダムで選ぶ
            SoundManager.PlaySound_PitchRandom(enemy.Voices_Dead[i], 10f);
        }

        // With a PuppetMaster the same body goes limp; otherwise a separate ragdoll prefab
        // replaces the live object.
        if (puppetMaster)
        {
            //ラグドール出現
            BeRagdoll();
        }
        else if (enemy.DeadRagdoll)
        {
            GameObject o = Instantiate(enemy.DeadRagdoll, HPBarAndRagdollPosition.position, HPBarAndRagdollPosition.rotation);
            SingletonSerializedMonoBehaviour<EnemyManager>.Instance.EnemyDied(o.transform);

            // With no object configured, the whole enemy is deactivated and destroyed.
            if (!destroyObject)
            {
                destroyObject = gameObject;
            }

            destroyObject.SetActive(false);
            Destroy(destroyObject);
        }

        // A CarPath on the enemy is stopped so it no longer moves.
        CarPath carP = GetComponent<CarPath>();
        if (carP)
        {
            carP.Stop();
        }
    }

    public void Tumble()
    {
        Vector3 hipPos = transform.position;
        // When the puppet is active, the hips (its first child) give the push origin; otherwise
        // this transform does. The push direction runs from the player toward that point.
        if (puppetMaster && puppetMaster.isActive && puppetMaster.transform.childCount > 0)
        {
            hipPos = puppetMaster.transform.GetChild(0).position;
        }
        Vector3 dir = hipPos - DeeeerManager.DPosition;
        Tumble(dir);
    }

    public void Tumble(Vector3 dir)
    {
        if (!isTumbleEnabled)
        {
            return;
        }

        BeRagdoll();
        // Both timers are tied to this component with AddTo, so they are disposed if it is
        // destroyed before they fire.
        Observable.Timer(TimeSpan.FromSeconds(waitToBlowOff)).Subscribe
        (
            _ => BlowOff(dir)
        ).AddTo(this);

        // Only a positive waitToRevive schedules revival, and GetUp rechecks the grab, the active
        // state and HP when it runs.
        if (waitToRevive > 0)
        {
            Observable.Timer(TimeSpan.FromSeconds(waitToRevive)).Subscribe
            (
            _ => GetUp()
            ).AddTo(this);
        }

    }

    public void GetUp()
    {
        if (Grabbed)
        {
            return;
        }
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (HP > 0)
        {
            StartCoroutine(BeNotRagdoll());
        } else
        {
            print("もう死んでいる");
        }
    }

    /// <summary>
    /// Pushes the hips rigidbody, or this object's own rigidbody when there are no puppet bones.
    /// VelocityChange ignores mass.
    /// </summary>
    public void BlowOff(Vector3 dir)
    {
        Rigidbody rb;
        if (puppetMaster && puppetMaster.transform.childCount > 0)
        {
            rb = puppetMaster.transform.GetChild(0).GetComponent<Rigidbody>();
        }
        else
        {
            rb = transform.GetComponent<Rigidbody>();
        }

        dir.Normalize();
        // The direction is normalised, y is set to 1 and it is normalised again, so a flat
        // direction launches at 45 degrees. For example, (3,0,4) becomes (0.6,1,0.8), which
        // normalises to about (0.42,0.71,0.57).
        dir.y = 1f;
        float force = ScriptableObjectManager.Constant.FORCE_MEDIUM;
        rb.AddForce(force * dir.normalized, ForceMode.VelocityChange);
        // Equal torque on every axis makes the body spin as it flies.
        rb.AddTorque(force * Vector3.one, ForceMode.VelocityChange);
    }

    void BeRagdoll()
    {
        if (!puppetMaster)
        {
            return;
        }
        puppetMaster.enabled = true;
        // The Dead state lets the puppet collapse under physics.
        puppetMaster.state = PuppetMaster.State.Dead;
    }

    IEnumerator BeNotRagdoll()
    {
        if (!puppetMaster)
        {
            yield break;
        }
        // Without an agent or ragdoll bones, the puppet is revived where it lies, with no
        // repositioning.
        if (!AgentController || !AgentController.agent || puppetMaster.transform.childCount == 0)
        {
            print("AgentController ない");
            puppetMaster.mode = PuppetMaster.Mode.Active;
            puppetMaster.state = PuppetMaster.State.Alive;
            yield break;
        }

        print("Nav Stop");
        AgentController.Stop();
        // The agent is halted and its position frozen while the body is still a ragdoll.
        AgentController.agent.updatePosition = false;

        NavMeshHit navHit = new NavMeshHit();
        Transform t = puppetMaster.transform.GetChild(0);
        // Waits frame by frame until a NavMesh point lies within 10 units of the hips; -1 accepts
        // all areas.
        yield return new WaitWhile(() => !NavMesh.SamplePosition(t.position, out navHit, 10f, -1));
        print("Nav Resume");
        // Moves the agent to the sampled point, so walking resumes where the body landed.
        AgentController.Warp(navHit.position);
        AgentController.Resume();
        AgentController.agent.updatePosition = true;

        puppetMaster.mode = PuppetMaster.Mode.Active;
        puppetMaster.state = PuppetMaster.State.Alive;

        // After the short delay, the puppet returns to kinematic, matching its state from Start.
        Observable.Timer(TimeSpan.FromSeconds(waitToBlowOff)).Subscribe
        (
            _ => puppetMaster.mode = PuppetMaster.Mode.Kinematic
        );
    }
}
