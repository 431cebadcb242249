/*
 * Swaps this object for a rideable vehicle and back again, with newObj holding the current vehicle
 * between the two calls. Ride spawns the prefab listed for cityVehicleType, prepares its mesh and
 * controls, hides this object and seats the rider. GetOff puts the rider down and hides the
 * vehicle. It then shows this object again at the vehicle's get-off pose with the vehicle's mesh
 * copied back, and moves the hidden vehicle away.
 */
using Lean.Gui;
using LorleRel;
using UnityEngine;
using Sirenix.OdinInspector;


public class VehicleChanger : MonoBehaviour
{
    [SerializeField] public CityVehicleType cityVehicleType;
    [SerializeField] private int meshIndex;
    [SerializeField] private MeshFilter meshFilter;
    private GameObject newObj;
   [SerializeField][LabelText("乗り物出現位置(牛など。空欄可)")] private Transform spawnPosition;
    public void Ride()
    {
      
        // Without a spawn position the vehicle appears at this object's pose, and only its yaw is
        // kept further down.
        Transform spawnPos=transform;
        if (spawnPosition)
        {
            spawnPos = spawnPosition;
        }
            // The enum's numeric value indexes CityVehicleList, so the list order must match
            // CityVehicleType.
            GameObject vehiclePrefab = SingletonSerializedMonoBehaviour<VehicleManager>.Instance.CityVehicleList[(int)cityVehicleType];
            // The vehicle left from an earlier ride is removed before a new one is made.
            Destroy(newObj);
            newObj = Instantiate(vehiclePrefab, spawnPos.position, spawnPos.rotation);
        newObj.transform.parent = SingletonMonoBehaviour<SpawnParentManager>.Instance.Parent_Vehicles;
        if (!spawnPosition)
        {
            newObj.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
        DVehicleController vc = newObj.GetComponent<DVehicleController>();
        if (vc)
        {
            vc.MeshChange(meshIndex);
        }
        MoreMountains.HighroadEngine.BaseController mh = newObj.GetComponent<MoreMountains.HighroadEngine.BaseController>();
        if (mh)
        {
            mh.EnableControls(0);
        }
        // This object is hidden before RideOn, so the vehicle takes its place in the scene.
        gameObject.SetActive(false);
        DVehicle dv = newObj.GetComponent<DVehicle>();
        if (dv)
        {
            dv.RideOn();
        }
        SetDeer(true,vc.RidePosition);
    }

    public void GetOff()
    {
        // Does nothing if Ride has not yet created a vehicle.
        if (!newObj) return;
         // Runs before the vehicle is hidden, while its ride position still marks where the rider
         // sits.
         DeerUpPosition();
        newObj.SetActive(false);
        gameObject.SetActive(true);
        DVehicleDeformer deformer = newObj.GetComponent<DVehicleDeformer>();
        if ( deformer )
        {
            // Copies the vehicle's current, possibly deformed, mesh onto this object's MeshFilter.
            deformer.MeshChange_GetOff(meshFilter);
        }
        DVehicleController dVc = newObj.GetComponent<DVehicleController>();
        // Prefers the vehicle's get-off point and otherwise takes the vehicle's own pose.
        if (dVc && dVc.GetOffPosition)
        {
            transform.SetPositionAndRotation(dVc.GetOffPosition.position, dVc.GetOffPosition.rotation);
        }
        else
        {
            transform.SetPositionAndRotation(newObj.transform.position, newObj.transform.rotation);
        }
        DVehicle dv = newObj.GetComponent<DVehicle>();
        if (dv)
        {
            dv.RideOff();
        }

        EnemyController enemyController =transform.GetComponent<EnemyController>();
        if (enemyController)
        {
                enemyController.Die(false);
        }

        VehiclePostionSetter vpController = transform.GetComponent<VehiclePostionSetter>();
        if (vpController)
        {
            vpController.PositionInit();
        }
        ActivateRigidbody(true);

        newObj.transform.AddPositionY(1000);

    }
    void DeerUpPosition()
    {
        DVehicleController dVc = newObj.GetComponent<DVehicleController>();
        if (dVc)
        {
            SetDeer(false, dVc.RidePosition);
        }
        HeadController hc = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript;
        // The head goes 2 units above the rider and takes this object's yaw, read before GetOff
        // moves this object.
        hc.transform.position = SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.transform.position+Vector3.up*2;
        hc.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        hc.ModifyPuppetPelvisPosition();
    }
    public void ActivateRigidbody(bool isGetOff = false)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        Collider coll = GetComponent<Collider>();
        // A Rigidbody of mass 1000 is added only when none exists and a Collider does; a CarPath
        // on the object is then stopped.
        if (!rb && coll)
        {
            rb = gameObject.AddComponent<Rigidbody>();
            rb.mass = 1000;
            CarPath cp = GetComponent<CarPath>();

            if (cp)
            {
                cp.Stop();
            }
        }
    }

    /// <summary>
    /// Mounting parents the rider to rideParent with its full rotation, while dismounting parents
    /// it under the head controller's parent with yaw only; both place it half a unit above
    /// rideParent.
    /// </summary>
    void SetDeer(bool active,Transform rideParent)
    {
        Transform riderTransform = SingletonMonoBehaviour<DeeeerManager>.Instance.DRiderScript.transform;
        if (active)
        {
            riderTransform.parent = rideParent;
            riderTransform.position = rideParent.position + Vector3.up / 2;
            riderTransform.rotation = rideParent.rotation;
        }
        else
        {
            riderTransform.parent = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript.transform.parent;
            riderTransform.position = rideParent.position + Vector3.up / 2;
            riderTransform.transform.eulerAngles = new Vector3(0, rideParent.eulerAngles.y, 0);
        }
    }
}
