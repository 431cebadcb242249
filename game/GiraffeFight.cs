using UnityEngine;

/// <summary>
/// Sets the attack flag for a single frame every 2 to 4 seconds.
/// </summary>
public class GiraffeFight : UpdateFromEx {
    Animator animator;
    float nextTime;
    // Start is called before the first frame update
    void Start() {
        nextTime = Time.time + UnityEngine.Random.Range(2f, 4f);
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame

    public override void UpdateMe() {
        if (Time.time > nextTime) {
            animator.SetBool("attack", true);
            nextTime = Time.time + UnityEngine.Random.Range(2f, 4f);
        } else {
            animator.SetBool("attack", false);
        }


    }
}
