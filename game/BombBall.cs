/*
 * Counts a fuse down each physics step and shows the seconds left on a UI text. At zero it spawns
 * the explosion effect, sets the PuppetMaster above each bomb point to Dead, pushes its
 * rigidbodies away from the bomb, and destroys itself.
 */
using UnityEngine;
using RootMotion.Dynamics;
using UnityEngine.UI;

public class BombBall : UpdateFromEx
{
    private float timer = 15;
    private float bombForce = 10000f;

    public GameObject explosion;

    public Rigidbody[] bombPoint;

    private Rigidbody rb;

    private float upForce;

    private bool bombed;

    public Text timerText;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate()
    {
        timer -= Time.deltaTime;
        // Stops a second blast before Destroy takes effect.
        if (bombed)
        {
            return;
        }
        if (timer <= 0)
        {
            timerText.text = "0.00";
            bombed = true;
            Instantiate(explosion, transform.position, transform.rotation);
            for(int i = 0;i < bombPoint.Length; i++)
            {
                Component component = bombPoint[i];
                component.GetComponentInParent<PuppetMaster>().state = PuppetMaster.State.Dead;
                Rigidbody[] rigidbodies = component.GetComponentsInChildren<Rigidbody>();
                for (int j = 0; j < rigidbodies.Length; j++)
                {
                    // The offset is not normalized, so force grows with distance: a body 2 units
                    // away gets 20000.
                    rigidbodies[j].AddForce((rigidbodies[j].transform.position - transform.position) * bombForce);
                }
            }
            Destroy(gameObject);
        }
        else
        {
            timerText.text = timer.ToString("0.00");
        }

    }
    private void OnCollisionEnter(Collision collision)
    {
        rb.AddForce(transform.up * upForce);
    }



}
