using UnityEngine;

public class UFO : UpdateFromEx
{
    public UFOBeam beam;
    public GameObject body;
	// Use this for initialization
	void Start()
	{
        // Starts the endless beam tween once. The body spins 30 degrees per second.
        beam.Beam();
	}
	
	// Update is called once per frame
	public override void UpdateMe()
	{
        body.transform.Rotate(Vector3.forward * Time.deltaTime * 30);
    }
}
