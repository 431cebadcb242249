using UnityEngine;

/// <summary>
/// Both methods are empty; the component does nothing.
/// </summary>
public class VehicleChangerCow : MonoBehaviour
{
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
