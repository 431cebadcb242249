/*
 * Fixed pool of hit particle objects, created in Awake under this manager. PlayEffect moves the
 * first inactive object to the given point and plays it. A coroutine then deactivates it after
 * particleLength seconds so it can be reused. When every object is busy, the request is dropped
 * with a log message, and a flag turns effects off entirely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitEffectManager : UpdateFromEx {
    static HitEffectManager instance;

    public GameObject particlePrefab;
    public float particleLength = 0.2f;
    [SerializeField]
    int objectPoolLength = 5;

    List<ParticleSystem> pool = new List<ParticleSystem>();

    [SerializeField]
    bool noEffect;

    void Awake() {
        instance = this;
        for (int i = 0; i < objectPoolLength; i++) {
            var e = Instantiate(particlePrefab);
            e.transform.SetParent(instance.transform);
            e.name = "Hit Effect";
            var p = e.GetComponent<ParticleSystem>();
            p.gameObject.SetActive(false);
            pool.Add(p);
        }
    }

    /// <summary>
    /// Returns without doing anything when no manager exists.
    /// </summary>
    public static void PlayEffect(Vector3 pos) {
        if (!instance) {
            return;
        }

        if (instance.noEffect) {
            return;
        }

        // With the default pool of five and a length of 0.2 seconds, any hits beyond five within
        // 0.2 seconds are not played.
        for (int i = 0; i < instance.pool.Count; i++) {
            if (!instance.pool[i].gameObject.activeInHierarchy) {
                instance.pool[i].transform.position = pos;
                instance.pool[i].gameObject.SetActive(true);
                instance.pool[i].Play();
                // The object is inactive again after the delay, which is what marks it free for
                // the search above.
                instance.StartCoroutine(instance.ReturnToPool(instance.pool[i].gameObject, instance.particleLength));
                return;
            }
        }

        Debug.Log("Hit Effectのプールサイズが足りていません");
    }

    IEnumerator ReturnToPool(GameObject obj, float delay) {
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    public static float minCollisionImpulse = 100;
}
