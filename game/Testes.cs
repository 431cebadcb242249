using UnityEngine;
using DG.Tweening;
using LorleRel;
public class Testes : UpdateFromEx
{
    private void Start ()
    {
       // Logs the name of every camera tagged MainCamera.
       GameObject[] cams = GameObject.FindGameObjectsWithTag("MainCamera");
       foreach (GameObject cam in cams)
           Debug.Log("Name:" + cam.name);
    }
    public override void UpdateMe()
    {
       
    }
}
