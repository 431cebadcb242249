/*
 * Drops an item one unit above a point. Random.Range's exclusive upper bound gives Count+1 equal
 * outcomes, the last being the katana, so with 3 entries each outcome has a 25% chance. The first
 * drop from this instance is always entry 0.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class ItemDropManager : SingletonMonoBehaviour<ItemDropManager>
{
	#region Inspector/Serialized

	[SerializeField] private List<DEquipType> DropEquipList;
	[SerializeField] private GameObject prefab_katana;
	bool isFirst = true;

	#endregion

	#region Methods

	public void DropItem_Random(Vector3 pos)
	{
		pos += Vector3.up * 1f;
		int random = Random.Range(0, DropEquipList.Count+1);
		if (isFirst)
		{
			isFirst = false;
			random = 0;
		}
		if (random < DropEquipList.Count)
		{
			DEquipType type = DropEquipList[random];
			GameObject gmObj = DeeeerManager.Instance.DEquipCheckerScript.DEquipments[type].Prefab;
			Instantiate(gmObj, pos, gmObj.transform.rotation);
		}
		else
        {
            Instantiate(prefab_katana, pos, prefab_katana.transform.rotation);
        }
    }

	#endregion
}
