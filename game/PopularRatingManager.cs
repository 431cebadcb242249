/*
 * Keeps a popularity score per NPC type in a dictionary, loaded from ES3 save data when the key
 * exists. AddRating shifts a type's score and shows an emotion on that NPC's head. Rank sorts a
 * score into one of seven bands. Instance gives the single manager once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopularRatingManager : UpdateFromEx
{
    private Dictionary<NPCType,int> ratingDict;
    public enum PopularRank {
        VeryVeryBad,
        VeryBad,
        Bad,
        Normal,
        Good,
        VeryGood,
        VeryVeryGood,
    }

    #region シングルトンインスタンス
    static PopularRatingManager instance = null;

    public static PopularRatingManager Instance {
        get {
            return instance;
        }
    }
    #endregion

    //初期化
    void Awake()
    {
        // A second copy destroys itself before ratingDict is touched, so only the first instance
        // loads the data.
        if (instance && instance!= this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        if (!ES3.KeyExists(SaveKey.PopulationRating)) {
            ratingDict = new Dictionary<NPCType, int>();
        } else {
            ratingDict = ES3.Load<Dictionary<NPCType, int>>(SaveKey.PopulationRating);
        }
        
    }

    public void AddRating(NPCRoot npc, int delta)
    {
        // An unknown type starts from 0, because Rating adds it before the delta is applied.
        ratingDict[npc.npcType] = Rating(npc.npcType) + delta;
        // A delta of 0 counts as a drop and shows the Trouble emotion.
        if (0 < delta)
        {
            EmotionManager.PlayEmotion(EmotionType.Love, npc.head);
        }
        else
        {
            EmotionManager.PlayEmotion(EmotionType.Trouble, npc.head);
        }
    }

    public int Rating(NPCType type)
    {
        // Reading an unknown type also stores 0 for it, so the dictionary grows on lookups too.
        if (!ratingDict.ContainsKey(type)) {
            ratingDict.Add(type,0);
        }
        return ratingDict[type];
    }

    public PopularRank Rank(NPCType type)
    {
        PopularRank rank;
        int rating = Rating(type);
        // Bounds are inclusive on the bad side and exclusive on the good side: -80 is VeryVeryBad,
        // -50 VeryBad, -10 Bad, -9 to 9 Normal, 10 Good, 50 VeryGood, and 80 or more VeryVeryGood.
        if (rating <= -80) rank = PopularRank.VeryVeryBad;
        else if (rating <= -50) rank = PopularRank.VeryBad;
        else if (rating <= -10) rank = PopularRank.Bad;
        else if (rating <  10) rank = PopularRank.Normal;
        else if (rating <  50) rank = PopularRank.Good;
        else if (rating <  80) rank = PopularRank.VeryGood;
        else rank = PopularRank.VeryVeryGood;

        return rank;
    }
}
