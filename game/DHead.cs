/*
 * Keeps the DEEEER puppet kinematic for startTime seconds, then switches it to active mode, and on
 * each update casts a ray along the head's forward direction. A hit sets the puppet's
 * mappingWeight to 1. A miss sets it to the configured NormalMappingWeight, but only while the
 * state is Normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.Dynamics;
using Sirenix.OdinInspector;

public class DHead : UpdateFromEx//DEEEER
{
    [SerializeField]
    private LayerMask layerMask = default;
    public RaycastHit Hit = default;
    [SerializeField]
    private float startDistance = 1;
    [SerializeField]
    private float distance = default;
    [ReadOnly]
    public bool Active = default;
    [SerializeField]
    private float startTime = 5;
    private PuppetMaster puppet = default;
    private BehaviourPuppet bPuppet;

    void Start()
    {
        puppet = DeeeerManager.Instance.DeeeerPuppet;
        puppet.mode = PuppetMaster.Mode.Kinematic;
        StartCoroutine(WaitActive());
    }
    public override void UpdateMe()
    {
        if (!Active)
        {
            return;
        }
        Vector3 direction = transform.forward;
        // The ray starts startDistance ahead of the head, 1 unit by default, so colliders in that
        // first stretch are not tested.
        bool hit = PhysicsExtentsion.RaycastAndDraw(new Ray(transform.position + direction * startDistance, direction), out Hit, distance, layerMask);
        ActivateKinematic(!hit);
    }

    /// <summary>
    /// startTime文だけActiveになるのを待つ
    /// </summary>
    IEnumerator WaitActive()
    {
        yield return new WaitForSeconds(startTime);
        Active = true;
        puppet.mode = PuppetMaster.Mode.Active;
    }

    /// <summary>
    /// 顔にかかるスクリプトを制御
    /// </summary>
    /// <param name="active">DEEEER状態でのkinematicかどうか</param>
    private void ActivateKinematic(bool active)
    {
        // A hit (active false) always forces weight 1, whatever the state.
        if(active && !DeeeerManager.StateEquals(DSTATE.Normal))
        {
            return;
        }
        puppet.mappingWeight = active ? ScriptableObjectManager.Constant.NormalMappingWeight : 1;
    }

}
