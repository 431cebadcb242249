/*
 * Food item that registers itself with the NPC manager on start and shrinks as it is eaten. Each
 * bite heals the eater and enlarges it. When the last portion is gone, the item unregisters and
 * destroys itself. The grab callbacks only toggle a flag.
 */
using UnityEngine;

public class Feed : UpdateFromEx , IGrabbable{
    public NPCType type;
    Vector3 initialScale = Vector3.one;
    public int EatCount = 10;
    public int recoveryLife = 10;
    public float fatSize = 0.5f;
    float MaxEatCount = 10;
    public bool isGrabbing;
    void Start()
    {
        NPCManager.Instance.NewFeed(this);
        initialScale = transform.localScale;
        MaxEatCount = EatCount;
    }
    public void Eaten(NPCRoot npc)
    {
        
        EatCount--;
        // MaxEatCount is a float, so this is not integer division; with 10 portions, the third
        // bite leaves 7/10 of the scale.
        transform.localScale = initialScale * (EatCount/MaxEatCount);
        // A negative damage restores life.
        npc.Damage(-recoveryLife);
        // Each bite multiplies the size, so growth compounds: two bites at 0.5 give 2.25 times the
        // size.
        npc.Animator.transform.localScale *= (1 + fatSize);
        npc.PuppetMaster.transform.localScale *= (1 + fatSize);
        if (EatCount == 0)
        {
            
            NPCManager.Instance.EatFeed(this);
            Destroy(gameObject);
        }
        
    }

    public void OnEquip()
    {
        isGrabbing = true;
    }

    public void OnUnequip()
    {
        isGrabbing = false;
    }
}
