/*
 * Two inspector buttons switch camera quality by toggling every component in CamEffectList
 * together: the High button enables them all and the Low button disables them all.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Serialization;

public class CamQ : UpdateFromEx
{
    [SerializeField]
    private List<UpdateFromEx> CamEffectList;

    [Button("カメラ設定 : High")]
    private void OnClick_HighQ()
    {
        foreach(UpdateFromEx camEffect in this.CamEffectList)
        {
            camEffect.enabled = true;
        }
    }

    [Button("カメラ設定 : LowQ")]
    private void OnClick_Low()
    {
        foreach(UpdateFromEx camEffect in this.CamEffectList)
        {
            camEffect.enabled = false;
        }
    }
}
