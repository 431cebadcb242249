using UnityEngine;

/// <summary>
/// Spins at rotateVector degrees per second.
/// </summary>
public class HeliRotor : UpdateFromEx
{
    public Vector3 rotateVector = new Vector3(0,300,0);

    // Update is called once per frame
    public override void UpdateMe()
    {
        transform.Rotate(rotateVector * Time.deltaTime);
    }
}
