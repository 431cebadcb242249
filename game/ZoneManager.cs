/*
 * Keeps the current zone on the scene's ZoneManager instance, and setting CurrentZoneType to a new
 * value updates the zone button through UIManager. Start reads the zone saved before leaving for a
 * zone scene, resets the saved value to Other, and moves DeeeerManager's transform to that zone's
 * spawn point. A saved zone is therefore used only once. LoadZoneScnene saves the zone and loads
 * the Othello scene, or opens the enemy editor once level B has been reached.
 */
using UnityEngine;

[RequireComponent(typeof(Zones))]
public class ZoneManager : SingletonMonoBehaviour<ZoneManager>
{
    ZoneType currentZoneType;
    public static ZoneType CurrentZoneType
    {
        get
        {
            return SingletonMonoBehaviour<ZoneManager>.Instance.currentZoneType;
        }
        set
        {
            // Setting the same zone again does nothing, so the UI is updated only on a real
            // change.
            if (SingletonMonoBehaviour<ZoneManager>.Instance.currentZoneType == value)
            {
                return;
            }
            SingletonMonoBehaviour<ZoneManager>.Instance.currentZoneType = value;
            // ZoneType.Other hides the zone button; any other zone shows its image.
            if (value == ZoneType.Other)
            {
                SingletonSerializedMonoBehaviour<UIManager>.Instance.ZoneButtonActive(false, value);
            }
            else
            {
                SingletonSerializedMonoBehaviour<UIManager>.Instance.ZoneButtonActive(true, SingletonMonoBehaviour<ZoneManager>.Instance.currentZoneType);
            }
        }
    }

    public static void LoadZoneScnene()
    {
        if(CurrentZoneType == ZoneType.Othello)
        {
            //Main画面に戻ったとき、ここから始まるように、セーブする
            ES3.Save(SaveKeyUtility.CurrentZoneType, CurrentZoneType);

            SceneChanger.Load(SingletonMonoBehaviour<ZoneManager>.Instance.zones.ZoneInfos[CurrentZoneType].SceneName);
        }
        if (CurrentZoneType == ZoneType.EnemyEditor && ES3.Load<bool>(SaveKeyUtility.ReachedLV_B) == true)
        {
            SingletonMonoBehaviour<EnemyEditorManager>.Instance.PanelOpen();
        }
    }

    Zones zones;

    void Start()
    {
        zones = GetComponent<Zones>();
        var z = ES3.Load(SaveKeyUtility.CurrentZoneType, ZoneType.Other);//初回起動はOtherだけど
        ES3.Save(SaveKeyUtility.CurrentZoneType, ZoneType.Other);//リセット
        DeerPositionSet(z);
        if (ES3.Load<bool>(SaveKeyUtility.ReachedLV_B) == true)
        {
            zones.CanUse_EnemyEditor.SetActive(true);
        }
    }


    public void DeerPositionSet(ZoneType zoneType)
    {
        // ZoneInfos needs an entry for every zone passed here, including the default Other.
        Vector3 pos = zones.ZoneInfos[zoneType].SpawnTransform.position;
        DeeeerManager.Instance.transform.position = pos;
    }

}
