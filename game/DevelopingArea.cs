/*
 * Each update, measures how far the DHitbox is from this area's centre, using half the x scale as
 * the radius. Inside the radius the developer comment is hidden. Beyond it, the comment shows and
 * the developper figure eases toward a point beside the hitbox and turns to face it. More than 200
 * units beyond the radius, the player is sent back to the start position instead.
 */
using UnityEngine;

public class DevelopingArea : UpdateFromEx
{

    [SerializeField] Transform developper;
    [SerializeField] float distance = 2f;
    [SerializeField] float speed = 1f;
    float y = -2.3f;

    Transform dHitBox;
    float r;

    void Start()
    {
        dHitBox = SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.transform;
        // Example: an x scale of 10 gives r = 5, so following starts past 5 units and a reset
        // happens past 205.
        r = transform.localScale.x / 2;
    }

    public override void UpdateMe()
    {
        if (Vector3.Distance(dHitBox.position, transform.position) > r)
        {
            if (Vector3.Distance(dHitBox.position, transform.position) > r + 200)
            {
                SingletonMonoBehaviour<DeeeerManager>.Instance.SetStartPosition();
                return;
            }
            SingletonSerializedMonoBehaviour<UIManager>.Instance.DevelopperComment.SetActive(true);
            // The offset points from the area centre through the hitbox, so the target sits
            // distance units beyond the hitbox on the far side.
            Vector3 dir = Vector3.Normalize(dHitBox.position - transform.position) * distance;
            developper.position = Vector3.Lerp(developper.position, dHitBox.position + dir, Time.deltaTime * speed);
            developper.GetChild(0).LookAt(dHitBox);
            // Only yaw is kept, so the figure turns without tilting.
            developper.GetChild(0).SetLocalEulerAngleX(0);
            developper.GetChild(0).SetLocalEulerAngleZ(0);
        } else
        {
            SingletonSerializedMonoBehaviour<UIManager>.Instance.DevelopperComment.SetActive(false);
        }
    }
}
