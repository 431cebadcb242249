using UnityEngine;

/// <summary>
/// Same firing logic as GunFire, but firing by default.
/// </summary>
public class MichinGun : UpdateFromEx {
    public float bulletSpeed = 3000;
    public float fireInterval = 0.5f;
    public GameObject bulletEffect;
    public bool isFire = true;
    float nextTime;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    public override void UpdateMe() {
        if (isFire && Time.time > nextTime) {
            GameObject bullet = Instantiate(bulletEffect, transform.position, Quaternion.identity);
            bullet.GetComponent<Rigidbody>().AddForce(transform.forward * bulletSpeed);
            nextTime = Time.time  + fireInterval;
        }

    }
}
