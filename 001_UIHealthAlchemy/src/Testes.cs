using UnityEngine;
using DG.Tweening;
using LorleRel;
public class Testes : UpdateFromEx
{
    private void Start ()
    {
       // Indexes three cameras directly; fewer than three tagged MainCamera throws
       // IndexOutOfRange.
       GameObject[] cams = GameObject.FindGameObjectsWithTag("MainCamera");
       Debug.Log("Name:" + cams[0].name);
       Debug.Log("Name:" + cams[1].name);
       Debug.Log("Name:" + cams[2].name);
    }
    public override void UpdateMe()
    {
       
    }
}
