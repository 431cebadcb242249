/*
 * Shows floating health bars from a pool of five, built inactive at Start. Parallel arrays hold
 * each slot's target and remaining display time. DisplayHealthBar refreshes the slot already
 * showing that target, otherwise activates a free slot and starts ReturnToPool, and otherwise
 * takes over slot 0. ReturnToPool counts the slot's timer down and then resets and hides the bar,
 * so any later write to the timer extends its life.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Guirao.UltimateTextDamage;
using UnityEngine;

#endregion

public class HealthBarManager : SingletonMonoBehaviour<HealthBarManager>
{
	#region Inspector/Serialized

	public GameObject healthBarPrefab;
	[SerializeField] UltimateTextDamageManager ultimateTextDamageManager;

	public float displayTime = 0.2f;
	int					objectPoolLength = 5;
	List<EnergyBar>	pool = new List<EnergyBar>();
	GameObject[]		currentDisplayTarget;
	float[]			displayTimeCounter;

	#endregion

	#region Built-in MonoBehaviour Methods

	void Start ()
	{
		for (int i = 0; i < objectPoolLength; i++)
		{
			GameObject obj = Instantiate (healthBarPrefab, transform);
			obj.name = "HealthBar";
			EnergyBar eb = obj.GetComponent<EnergyBar> ();
            eb.gameObject.SetActive(false);
			pool.Add (eb);
		}
		currentDisplayTarget = new GameObject[objectPoolLength];
		displayTimeCounter = new float[objectPoolLength];
	}

	#endregion

	#region Methods

	public static void DisplayHealthBar(GameObject target, int hp, float damage = -1f, bool isEnemy = false)
	{
		// Damage defaults to -1, meaning no number is shown. A value of 0 or more adds it as
		// floating text above the target.
		if (damage >= 0)
			Instance.ultimateTextDamageManager.Add(NumberHelper.ToStringScientific(damage), target.transform, "default");

		float displayTime = Instance.displayTime;

		//hpゲージが0の時は直接不活性化
		if (hp <= 0)
			displayTime = 0.1f;


                for (int i = 0; i < Instance.pool.Count; i++)
                {
		    // For a target that already has an active bar, only the timer and value change; the
		    // running coroutine picks up the new time.
		    if (Instance.currentDisplayTarget[i] == target && Instance.pool[i].gameObject.activeInHierarchy)
		    {
			Instance.displayTimeCounter[i] = displayTime;
			Instance.pool[i].SetValueCurrent (hp);
			return;
		    }
                }

                for (int i = 0; i < Instance.pool.Count; i++)
                {
		    if (!Instance.pool[i].gameObject.activeInHierarchy)
		    {
			EnergyBarToolkit.EnergyBarFollowObject follow = Instance.pool[i].transform.GetComponent<EnergyBarToolkit.EnergyBarFollowObject> ();
			Instance.pool[i].gameObject.SetActive (true);
			follow.followObject = target;
			Instance.pool[i].SetValueCurrent (hp);
			Instance.StartCoroutine(Instance.ReturnToPool (Instance.pool[i].gameObject, displayTime, i, isEnemy));
			Instance.currentDisplayTarget[i] = target;
			return;
		    }
		}

                // When the pool is full, slot 0 is taken over and its running coroutine's timer
                // restarted.
                Debug.Log("HealthBarのプールサイズが足りていません");
                EnergyBarToolkit.EnergyBarFollowObject follow2 = Instance.pool[0].transform.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>();
                Instance.pool[0].gameObject.SetActive(true);
                follow2.followObject = target;
                Instance.pool[0].SetValueCurrent(hp);
                Instance.displayTimeCounter[0] = displayTime;
                Instance.currentDisplayTarget[0] = target;
    }

	IEnumerator ReturnToPool(GameObject obj, float delay, int index, bool isEnemy)
	{
		displayTimeCounter[index] = delay;

		while (displayTimeCounter[index] > 0)
		{
			// Uses scaled deltaTime, so bars stay up while the time scale is 0.
			displayTimeCounter[index] -= Time.deltaTime;
			yield return null;
		}

		// The bar goes back to the pool at a value of 100 before it is hidden.
		pool[index].SetValueCurrent(100);

		obj.SetActive(false);
		currentDisplayTarget[index] = null;
	}

	#endregion
}
