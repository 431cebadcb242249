/*
 * When a collider tagged targetTag enters this trigger, spawns effectObj unrotated at the point on
 * its bounds nearest this object.
 */
using UnityEngine;
using DG.Tweening;
using LorleRel;
public class TouchAndEffect : MonoBehaviour
{
    [SerializeField] private GameObject effectObj;
    [SerializeField]string targetTag;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag==targetTag)
        {
            Vector3 point = other.ClosestPointOnBounds(transform.position);
            Instantiate(effectObj, point, Quaternion.identity);
        }
    }
}
