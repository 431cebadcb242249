/*
 * Keeps per-level, per-enemy spawn count overrides in a dictionary keyed by DisasterEnemyStruct.
 * The dictionary is loaded from ES3 on first access and saved whenever the property is assigned.
 * Count returns a saved override or the caller's default. ValueChanged replaces one entry and
 * reassigns the dictionary so that it is saved. Opening the panel freezes time and closing it
 * restores time. Reset saves an empty dictionary and makes each EnemyCountChanger reload its
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyEditorManager : SingletonMonoBehaviour<EnemyEditorManager>
{
    EnemyCountChanger[] enemyCountChangers;

    Dictionary<DisasterEnemyStruct, int> _EnemyCountDictionary;
    public Dictionary<DisasterEnemyStruct, int> EnemyCountDictionary
    {
        get
        {
            if (_EnemyCountDictionary == null) {
                print("EnemyCountDictionary初期化");
                // Passing a default makes a missing save key yield an empty dictionary.
                _EnemyCountDictionary = ES3.Load(SaveKeyUtility.EnemyCountDictionary, new Dictionary<DisasterEnemyStruct, int>());
                if (_EnemyCountDictionary == null)
                {
                    print("null ");
                    _EnemyCountDictionary = new Dictionary<DisasterEnemyStruct, int>();
                    if (_EnemyCountDictionary == null)
                    {
                        print("やっぱnull");
                    }
                }
            }
            return _EnemyCountDictionary;
        }
        set
        {
            // Every assignment writes to disk, so callers must reassign after changing the
            // dictionary, as ValueChanged does.
            _EnemyCountDictionary = value;
            print("セーブ");
            ES3.Save(SaveKeyUtility.EnemyCountDictionary, value);
        }
    }

    public static bool IsOpen
    {
        get
        {
            // Returns false when there is no manager instance, without touching UIManager.
            return SingletonMonoBehaviour<EnemyEditorManager>.Instance 
                && SingletonSerializedMonoBehaviour<UIManager>.Instance.EnemyEditorParent.IsOpen;
        }
    }

    public void PanelOpen()
    {
        SingletonSerializedMonoBehaviour<UIManager>.Instance.EnemyEditorParent.SetActive(true);
        // A time scale of zero freezes gameplay while counts are edited.
        TimeScaleManager.ToZero();
    }

    public void PanelClose()
    {
        SingletonSerializedMonoBehaviour<UIManager>.Instance.EnemyEditorParent.SetActive(false);
        TimeScaleManager.ToOne();
    }

    public int Count(int count, DisasterLevel disasterLevel, EnemyType enemyType)
    {
        DisasterEnemyStruct des = new DisasterEnemyStruct
        {
            disasterLevel = disasterLevel,
            enemyType = enemyType,
        };
        // Pairs with a saved entry return the saved value; every other pair returns the count
        // passed in unchanged.
        if (EnemyCountDictionary.ContainsKey(des))
        {
            count = EnemyCountDictionary[des];
        }
        print($"count : {count} dis : {disasterLevel.ToString()} ene : {enemyType.ToString()}");
        return count;
    }

    public void ValueChanged(DisasterLevel disasterLevel, EnemyType enemyType, int count)
    {
        Dictionary<DisasterEnemyStruct, int> dic = EnemyCountDictionary;
        DisasterEnemyStruct des = new DisasterEnemyStruct
        {
            disasterLevel = disasterLevel,
            enemyType = enemyType,
        };
        // Removing first keeps one entry per pair, because Add throws on a duplicate key.
        if (dic.ContainsKey(des))
        {
            dic.Remove(des);
        }
        dic.Add(des, count);
        // Reassigning through the property triggers the save.
        EnemyCountDictionary = dic;
    }

    public void Reset()
    {
        print("リセット");
        EnemyCountDictionary = new Dictionary<DisasterEnemyStruct, int>();

        if (enemyCountChangers == null)
        {
            // Changers are gathered once, on the first Reset, from the panel's children.
            enemyCountChangers = SingletonSerializedMonoBehaviour<UIManager>.Instance.EnemyEditorParent.transform.GetComponentsInChildren<EnemyCountChanger>();
        }
        foreach (EnemyCountChanger ecc in enemyCountChangers)
        {
            ecc.Setup();
        }
    }

}
