using UnityEngine;

/// <summary>
/// While isFire is set, launches a bullet effect every fireInterval seconds.
/// </summary>
public class GunFire : UpdateFromEx {
    public float bulletSpeed = 3000;
    public float fireInterval = 0.5f;
    public GameObject bulletEffect;
    float nextTime;
    public bool isFire;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    public override void UpdateMe() {
        if (isFire && Time.time > nextTime) {
            GameObject bullet = Instantiate(bulletEffect, transform.position, Quaternion.identity);
            // The prefab needs a Rigidbody.
            bullet.GetComponent<Rigidbody>().AddForce(transform.forward * bulletSpeed);
            nextTime = Time.time  + fireInterval;
        }

    }
}
