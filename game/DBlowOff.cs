/*
 * Knocks the deer's ragdoll away when it touches a moving car. The trigger finds the hit point,
 * BlowOff applies a one-second cooldown and a state filter, and a coroutine then pushes the puppet
 * pelvis away from the hit point at the end of the frame. BlowOff is public, so every caller
 * shares the same cooldown timestamp.
 */
using UnityEngine;
using System.Collections;
using RootMotion.Dynamics;
using DebugLog;

public class DBlowOff : UpdateFromEx
{
    void OnTriggerEnter(Collider other)
    {
        var carPath = other.gameObject.GetComponent<CarPath>();
        // Objects without a CarPath are ignored, and so are cars whose IsRunning is false.
        if (carPath && carPath.IsRunning)
        {
            Vector3 hitPos = other.ClosestPoint(transform.position);
            BlowOff(hitPos);
            EffectManager.EffectPlay(EffectType.BlowOff_Car, hitPos);
        }
    }

    private float lastBlowOffTime = 0;
    private float invincibleTime = 1f;

    public void BlowOff(Vector3 hitPos)
    {
        if (Time.time - lastBlowOffTime < invincibleTime)
        {
            print("BlowOff無敵時間");
            return;
        }
        lastBlowOffTime = Time.time;

        var state = DeeeerManager.CurrentSTATEValue;
        // In Human, Ride and Photo the hit is ignored, even though the cooldown timestamp has
        // already been reset above.
        if (state == DSTATE.Normal || state == DSTATE.Ragdoll || state == DSTATE.Dead)
        {
            if (state == DSTATE.Normal)
            {
                SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.ActivateRagDoll(false);
            }

            StartCoroutine(WaitAndBlowOff(hitPos));
        }
    }

    private IEnumerator WaitAndBlowOff(Vector3 hitPos)
    {
        // The delay applies the force after the rest of this frame's work, including the ragdoll
        // activation requested above.
        yield return new WaitForEndOfFrame();

        Vector3 dir = transform.position - hitPos;
        dir.Normalize();
        // Overwriting y after normalizing gives a fixed upward component. For example, a
        // horizontal direction of (1,0,0) becomes (1,1,0) before DamageManager scales it by
        // FORCE_LARGE.
        dir.y = 1;

        Rigidbody rig = SingletonMonoBehaviour<DeeeerManager>.Instance.DeeeerPuppetPelvisRigidbody;

        float power = ScriptableObjectManager.Constant.FORCE_LARGE;

        DamageManager.BlowOff(rig, dir, power);
    }




}
