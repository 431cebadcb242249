/*
 * Spawns the enemies listed for a disaster level and tracks how many police remain. Spawning runs
 * as a coroutine, one enemy per frame, placing enemies round-robin over the spawn points. When the
 * police count falls to zero, the level E music plays and an extinction screen shows the real time
 * since Start. Dead bodies are moved under one parent that is trimmed back whenever it holds over
 * 100.
 */
#region

using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

#endregion

public class EnemyManager : SingletonSerializedMonoBehaviour<EnemyManager>
{
	#region Inspector/Serialized

	[SerializeField] List<Transform> EnemySpawnPositionList;
	[ReadOnly] public int EnemyCount;
    [SerializeField] public Transform EnemyParent;
    [SerializeField] public Transform DiedBodiesParent;
    [SerializeField] public Animator ExtinctionAnimator;
    [SerializeField] public TextMeshProUGUI ExtinctTime;

    /// <summary>
    /// realtimeSinceStartup ignores time scale, so time spent in frozen timelines and the menu
    /// counts toward the shown time.
    /// </summary>
    float extinctStartTime;

    #endregion

	#region Built-in MonoBehaviour Methods

    void Start()
    {
        extinctStartTime = Time.realtimeSinceStartup;
	}

	#endregion

	#region Methods

	public void EnemySpawn(DisasterLevel disasterLevel)
	{
		StartCoroutine(_EnemySpawn(disasterLevel));
	}

	IEnumerator _EnemySpawn(DisasterLevel disasterLevel)
	{
		EnemySpawn es = ScriptableObjectManager.EnemyData.EnemySpawnList[(int)disasterLevel];
		int length = EnemySpawnPositionList.Count;

		foreach (EnemySpawnCount esc in es.EnemySpawnCountList)
		{
			EnemyType enemyType = esc.enemyType;
			GameObject enemyPrefab = EnemyPrefabFromType(enemyType);
			// The index resets for each enemy type, so every type starts at the first spawn point.
			// With 3 points and 5 enemies, they use points 0, 1, 2, 0, 1.
			int spawnIndex = 0;
			int spawnCount = esc.Count;

            // エディター以外も対応できるように機能を変更
            spawnCount = EnemyEditorManager.Instance.Count(spawnCount, disasterLevel, enemyType);

			for (int i = 0; i < spawnCount; i++)
			{
				yield return new WaitForEndOfFrame();

				Transform spawnTransform = EnemySpawnPositionList[spawnIndex % length];
				
				Instantiate(enemyPrefab, spawnTransform.position, spawnTransform.rotation).transform.parent = EnemyParent;
				// Only police types are counted, as EnemyDied lowers the counter only for them.
				if (IsPolice(enemyType)) EnemyCount++;
                spawnIndex++;
			}
		}
	}

	public void EnemyDied(EnemyType enemyType)
	{
        if (IsPolice(enemyType))
        {
            Instance.EnemyCount--;
            // The count is clamped at 0. The extinction sequence runs on any police death that
            // leaves the count at or below zero.
            if (Instance.EnemyCount <= 0)
            {
                Instance.EnemyCount = 0;
                BGMManager.PlayBGM(DisasterLevel.E);

                ExtinctionAnimator.SetTrigger("Start");
                ExtinctTime.text = ExtinctTimeText();
            }
        }
    }

    string ExtinctTimeText()
    {
        float time = Time.realtimeSinceStartup - extinctStartTime;
        System.DateTime t = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        t = t.AddSeconds(time);
        // 65 s shows as "0:01:05". Anything past 24 h wraps around.
        return t.Hour + ":" + t.Minute.ToString("00") + ":" + t.Second.ToString("00");
    }

	public void EnemyDied(Transform target)
	{
		target.parent = DiedBodiesParent;

        // MEMO ; DIEDが増えすぎるとメモリを圧迫するかもしれない。
		if (DiedBodiesParent.childCount > 100)
		{
			Transform toDestroy = DiedBodiesParent.GetChild (0);
			// Detaching first lowers childCount at once, since Destroy only takes effect at the
			// end of the frame.
			toDestroy.parent = null;
			Destroy (toDestroy.gameObject);
		}
	}

    public static bool IsPolice(EnemyType enemyType)
    {
        return ScriptableObjectManager.EnemyData.EnemyList[(int)enemyType].IsPolice;
    }

	private GameObject EnemyPrefabFromType(EnemyType enemyType)
	{
		return ScriptableObjectManager.EnemyData.EnemyList[(int)enemyType].EnemyPrefab;
	}

	#endregion
}
