using UnityEngine;

/// <summary>
/// Spins about angle at speed degrees per second.
/// </summary>
public class IronRod : UpdateFromEx
{
    public Vector3 angle = Vector3.one;
    public float speed = 180;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    public override void UpdateMe()
    {
        transform.Rotate(angle*speed*Time.deltaTime);
    }
}
