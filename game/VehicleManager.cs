/*
 * Holds vehicle settings: the city vehicle list, a wheel raycast layer mask and per-vehicle camera
 * Z values.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleManager : SingletonSerializedMonoBehaviour<VehicleManager>
{
    public float VehicleCamZ(VehicleType vehicleType)
    {
        // A vehicle type with no entry logs a message and falls back to 1.
        if(VehicleCamZs.ContainsKey(vehicleType))
        {
            return VehicleCamZs[vehicleType];
        }
        else
        {
            print("CamZなかった");
            return 1;
        }
    }

    [SerializeField] public List<GameObject> CityVehicleList;

    [SerializeField] Dictionary<VehicleType, float> VehicleCamZs = new Dictionary<VehicleType, float>();

    [SerializeField] public LayerMask WheelRayMask;
}
