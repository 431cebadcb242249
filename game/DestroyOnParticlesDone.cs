/*
 * Returns a pooled effect object to its pool once every one of its particle systems has finished.
 */
using UnityEngine;

public class DestroyOnParticlesDone : MonoBehaviour {

    private string prefab;
    private ParticleSystem[] systems;

    /// <summary>
    /// Must run before the first Update, since systems is only set here; looping is turned off so
    /// each system can come to an end.
    /// </summary>
    public void Initialize(string aPrefab) {
       
        prefab = aPrefab;
        systems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem system in systems) {
            system.loop = false;
        }
    }

    void Update() {
        bool finished = true;
        foreach (ParticleSystem system in systems) {
            // Any system still alive or still holding particles keeps the object out of the pool;
            // an empty systems array returns it on the first Update.
            if (system.IsAlive() || system.particleCount > 0) {
                finished = false;
                break;
            }
        }

        if (finished) {
            PoolManager.ReturnObjectToPool(prefab, this.gameObject);
        }
    }
}
