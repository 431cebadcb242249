using UnityEngine;

/// <summary>
/// While any key is held, spawns the prefab about every 0.1 seconds.
/// </summary>
public class BirthChild : UpdateFromEx {
    public GameObject prefab;
    float interval = 0.1f;
    // Start is called before the first frame update
    void Start() {

    }

    public override void UpdateMe() {
        interval -= Time.deltaTime;
        // The timer keeps counting down while no key is held, so the first press spawns at once.
        if (interval < 0 && Input.anyKey) {
            Instantiate(prefab, transform.position, Quaternion.identity);
            interval = 0.1f;
        }
    }
}
