using UnityEngine;

public class SimpleForward : UpdateFromEx
{
    public Vector3 speed;

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	public override void UpdateMe()
	{
        // Translate is in local space, so speed follows the object's own axes.
        transform.Translate(speed * Time.deltaTime);
	}
}
