using UnityEngine;

/// <summary>
/// Starts the flying animation.
/// </summary>
public class Fly : UpdateFromEx
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animator>().SetBool("isFlying",true);
    }
}
