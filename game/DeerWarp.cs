/*
 * Reloads the scene through SceneChanger when a collider tagged DHitBox enters this trigger.
 */
using UnityEngine;



public class DeerWarp : MonoBehaviour

{

    [SerializeField] private ZoneType zoneType;



    private void OnTriggerEnter(Collider other)

    {

        if (other.tag == "DHitBox")

        {

            SceneChanger.Reload();

        }

    }

}
