using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Any trigger entry swings the door bone to openAngle (120) around local Y. After closeDelay it
/// closes once something has left.
/// </summary>
public class DoorOpener : UpdateFromEx
{
    float openAngle = 120f;
    [SerializeField] float openSpeed = 0.5f;
    [SerializeField] float closeDelay = 1f;
    [SerializeField] Transform doorBoneTra;

    bool isClosed = true;

    private void OnTriggerEnter(Collider other)
    {
        // isClosed stays false while open, so another entry does not restart the opening tween.
        if (isClosed)
        {
            isClosed = false;
            // Z stays at -90 in both the open and the closed rotation.
            doorBoneTra.transform.DOLocalRotate(new Vector3(0, openAngle, -90), openSpeed).OnComplete(()=> 
            {
                StartCoroutine(waitAndClose());
            });
        }
    }

    IEnumerator waitAndClose()
    {
        // Real-time wait, unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(closeDelay);
        while (!isClosed) yield return null;
        doorBoneTra.transform.DOLocalRotate(new Vector3(0, 0, -90), openSpeed);
    }

    private void OnTriggerExit(Collider other)
    {
        isClosed = true;
    }
}
