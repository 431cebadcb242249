/*
 * Animates a beam that grows and moves back and forth without end, and acts on objects tagged
 * Grabbable in its trigger. Entering sets the NPC's puppet to Dead, staying pulls the body toward
 * gravitationPoint, and leaving sets the puppet back to Alive.
 */
using UnityEngine;
using DG.Tweening;
using RootMotion.Dynamics;

public class UFOBeam : UpdateFromEx
{
    public Transform gravitationPoint;
    public Vector3 beamPos;
    public Vector3 beamScale;
    Vector3 initPos;
    Vector3 initScale;
	// Use this for initialization
	void Start()
	{
        initPos = transform.localPosition;
        initScale = transform.localScale;
	}

    //ビームが照射するシーケンス
    public void Beam()
    {
        var sequence = DOTween.Sequence();
        // Scale and position tween together over 5 seconds; -1 loops without end and Yoyo plays
        // every other loop backwards, so the beam swings between its start and its targets.
        sequence.Append(transform.DOScale(beamScale, 5))
            .Join(transform.DOLocalMove(beamPos, 5))
            .SetLoops(-1, LoopType.Yoyo);
    }

    //ビームにあたったオブジェクトは死ぬ
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Grabbable")) {
            // NPCRoot is looked up on the root, so any tagged part of an NPC changes the state of
            // its whole puppet.
            var npc = other.transform.root.GetComponent<NPCRoot>();
            if (npc != null) {
                npc.PuppetMaster.state = PuppetMaster.State.Dead;
            }
        }
    }

    //ビーム内にあるものには引力がかかる
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Grabbable")) {
            var rb = other.GetComponent<Rigidbody>();
            if (rb != null) {
                // Normalizing makes the pull a fixed 300 units/s², whatever the distance or mass.
                rb.AddForce((gravitationPoint.position - other.transform.position).normalized*300f, ForceMode.Acceleration);
            }
        }
    }

    //ビームから出たオブジェクトは重力を回復
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Grabbable")) {
            var npc = other.transform.root.GetComponent<NPCRoot>();
            if (npc != null) {
                npc.PuppetMaster.state = PuppetMaster.State.Alive;
            }
        }
    }
}
