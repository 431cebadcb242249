/*
 * Spawns an emotion effect one unit above a head transform and removes it after two seconds. The
 * prefab for each emotion comes from a dictionary asset. A single manager instance tracks which
 * heads are showing an effect, so each head gets one effect at a time unless the caller forces a
 * play. Awake keeps the first instance and destroys any later copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EmotionType {
    IdeaPlus,
    IdeaMinus,
    Heart,
    Warning,
    Anger,
    Sad,
    Excladmation,
    Question,
    Exusse,
    Music,
    Love,
    Trouble
}

[CreateAssetMenu]
public class EmotionEffectConfig : Sirenix.OdinInspector.SerializedScriptableObject {
    [SerializeField]
    public Dictionary<EmotionType, GameObject> EmotionDict = new Dictionary<EmotionType, GameObject>();
}

[System.Serializable]
public class Emotion {
    public EmotionType type;
    public GameObject effectPrefab;
}

public class EmotionManager : UpdateFromEx {
    public EmotionEffectConfig config;

    #region  singleton
    // singlton//
    static EmotionManager instance;
    public static EmotionManager Instance { get { return instance; } }
    void Awake() {
        // 他のゲームオブジェクトにアタッチされているか調べる.
        // アタッチされている場合は破棄する.
        if (instance != null && instance != this) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }
    #endregion
    /// <summary>
    /// Heads with a live effect. A head can appear more than once after forced plays, and each
    /// ending coroutine removes one entry.
    /// </summary>
    List<Transform> current = new List<Transform>();

    /// <summary>
    /// 表情を表現する
    /// </summary>
    public static void PlayEmotion(EmotionType type, Transform head, bool forcePlay = false) {
        // Calls need the singleton to exist, since every access here goes through instance.
        if (forcePlay == false && instance.current.Contains(head)) { return; }

        instance.current.Add(head);
        GameObject particle;
        // The dictionary indexer throws if the type has no entry in the config. Parenting on the
        // next line keeps the effect following the head.
        particle = Instantiate(instance.config.EmotionDict[type], head.position + Vector3.up, Quaternion.identity);
        particle.transform.SetParent(head);
        instance.StartCoroutine(instance.EndEmotion(particle, head, 2));
    }

    IEnumerator EndEmotion(GameObject effect, Transform head, float delay) {
        // PlayEmotion passes 2, so each effect lasts two seconds.
        yield return new WaitForSeconds(delay);
        current.Remove(head);
        Destroy(effect);
    }
}
