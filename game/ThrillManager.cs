/*
 * Turns accumulated thrill into a disaster level. Start copies each enemy spawn's NecessaryThrill
 * into a per-level threshold array, applies the serialized starting level and draws the bar.
 * AddThrill does nothing during the tutorial or when DeeeerManager.CurrentSTATEValue is
 * DSTATE.Dead. Otherwise it punches the back image, adds the points, raises the level once the
 * current threshold is met and redraws the bar.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ThrillManager : SingletonMonoBehaviour<ThrillManager>
{
    public DisasterLevel CurrentDisasterLV;
    [SerializeField] List<Sprite> AlphabetSprites;
    public float CurrentThrill;
    /// <summary>
    /// NecessaryThrill[i] is the total thrill at which level i's bar fills, and the array's length
    /// sets how many levels exist.
    /// </summary>
    float[] NecessaryThrill;

    [SerializeField] Image DisasterLVImage_Front;
    [SerializeField] Image DisasterLVImage_Back;

    public DisasterLevel jumpDisasterLevel;

    void Start()
    {
        EnemySpawn[] enemySpawns = ScriptableObjectManager.EnemyData.EnemySpawnList;
        NecessaryThrill = new float[enemySpawns.Length];
        for (int i = 0; i < enemySpawns.Length; i++)
        {
            NecessaryThrill[i] = enemySpawns[i].NecessaryThrill;
        }
        SetDisasterLV(CurrentDisasterLV);

        ThirillBarUpdate();
    }

    public void AddThrill(float addThrill)
    {
        //チュートリアル中は増減なし
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsPlayingTutorial == true)
        {
            return;
        }

        if(DeeeerManager.CurrentSTATEValue == DSTATE.Dead)
        {
            return;
        }

        // OnComplete sets the scale back to exactly one when the punch ends.
        DisasterLVImage_Back.transform.DOPunchScale(Vector3.one * 0.7f, 0.1f, 1, 0f).OnComplete(() => { DisasterLVImage_Back.transform.localScale = Vector3.one; });
        CurrentThrill += addThrill;

        if (DisasterLVUpCheck())
        {
            DisasterLVUp();
        }

        //これでUIのバーいじって、進捗表示
        ThirillBarUpdate();
    }
    /// <summary>
    /// Measures progress inside the current level, from the previous threshold (0 at level 0) up to
    /// this one. With thresholds 10 and 30 at level 1 and 20 thrill, this gives (20-10)/(30-10) =
    /// 0.5, which is written to the front material's _Value.
    /// </summary>
    void ThirillBarUpdate()
    {
        float befThrill = 0;
        if((int)CurrentDisasterLV > 0)
        {
            befThrill = NecessaryThrill[(int)CurrentDisasterLV - 1];
        }

        float prog = (CurrentThrill - befThrill) / (NecessaryThrill[(int)CurrentDisasterLV] - befThrill);
        SingletonMonoBehaviour<ThrillManager>.Instance.DisasterLVImage_Front.material.SetFloat("_Value", prog);
    }

    bool DisasterLVUpCheck()
    {
        if(CurrentThrill < NecessaryThrill[(int)CurrentDisasterLV])
        {
            return false;
        }
        //ラスト超えたらupぜず
        if ((int)CurrentDisasterLV >= NecessaryThrill.Length - 1)
        {
            return false;
        }
        //超えてたら上げるべき！
        return true;
    }

    /// <summary>
    /// Scans all but the last threshold; level becomes one past the highest threshold met.
    /// Example: thresholds 10, 30, 60 with 35 thrill gives level 2.
    /// </summary>
    void DisasterLVUp()
    {
        // One call can climb several levels if the new total passes more than one threshold.
        int level = 0;
        for (int i = 0; i < NecessaryThrill.Length - 1; i++)
        {
            if (CurrentThrill >= NecessaryThrill[i])
            {
                level = i + 1;
            }
        }

        // The integer is cast back to the enum, and SetLVSprite indexes AlphabetSprites by the
        // enum value, so the enum and the sprites must both follow threshold order.
        DisasterLevel toNext = (DisasterLevel)Enum.ToObject(typeof(DisasterLevel), level);
        SetDisasterLV(toNext);
    }

    public void SetDisasterLV(DisasterLevel disasterLV)
    {
        CurrentDisasterLV = disasterLV;
        SetLVSprite(disasterLV);
        SingletonSerializedMonoBehaviour<CityTimelineManager>.Instance.PlayTimeline(CurrentDisasterLV);
        // The enemy editor checks in UIManager and ZoneManager read this saved flag.
        if (disasterLV == DisasterLevel.B) ES3.Save(SaveKeyUtility.ReachedLV_B, true);

        if (disasterLV == DisasterLevel.B)
        {
            SingletonSerializedMonoBehaviour<UIManager>.Instance.UnderDevMark.SetActive(true);
        }
    }

    void SetLVSprite(DisasterLevel disasterLevel)
    {
        DisasterLVImage_Front.sprite = null;
        DisasterLVImage_Front.sprite = AlphabetSprites[(int)disasterLevel];

        DisasterLVImage_Back.sprite = null;
        DisasterLVImage_Back.sprite = AlphabetSprites[(int)disasterLevel];
    }
}
