/*
 * Runs the tutorial only when the TutorialDone save key is false. currentIndex becomes 0 when the
 * panel opens, three seconds after Start, and Update then runs only the check for the current
 * index: move the hitbox, press Jump, hold Human while moving the stick, press Attack, then stay
 * stuck. A met check calls Clear, which advances through Next. After the last check mark, the flag
 * is saved and the panel hides five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    public bool IsPlayingTutorial;

    [SerializeField] RectTransform content;
    [SerializeField] float h = 95; //100だと1.05と思われてずれたので、95にした
    [SerializeField] float duration = 1;

    [SerializeField] List<GameObject> CheckMarks;

    /// <summary>
    /// -1 means no check is active yet; Update runs nothing for any index outside 0 to 4.
    /// </summary>
    int currentIndex = -1;

    //head軸なので、途中で向こうに消えるとクリアなので、hitboxで
    HeadController head;
    
    Transform hitBox;

    Vector3 firstPosition;
    float humanTime;
    float stuckTime;


    void Start()
    {

        if(ES3.Load(SaveKeyUtility.TutorialDone, false) == false)
        {
            IsPlayingTutorial = true;

            SingletonSerializedMonoBehaviour<UIManager>.Instance.ThirilLevel.gameObject.SetActive(false);

            StartCoroutine(WaitAndOpen());
            
        }
        else
        {
            SingletonSerializedMonoBehaviour<UIManager>.Instance.TutorialPanel.gameObject.SetActive(false);
            // Disabling the component stops Update, and returning skips the hitbox and head
            // lookups that the checks rely on.
            this.enabled = false;
            return;
        }

        foreach (var item in CheckMarks)
        {
            item.SetActive(false);
        }

        hitBox = SingletonMonoBehaviour<DeeeerManager>.Instance.DHitboxScript.transform;
        // Check_Move measures distance from this starting hitbox position.
        firstPosition = hitBox.position;

        head = SingletonMonoBehaviour<DeeeerManager>.Instance.HeadControllerScript;
    }


    private IEnumerator WaitAndOpen()
    {
        yield return new WaitForSeconds(3);
        SingletonSerializedMonoBehaviour<UIManager>.Instance.TutorialPanel.SetActive(true);
        currentIndex = 0;
    }



    void Update()
    {
        if (currentIndex == 0)
        {
            Check_Move();
        }

        if (currentIndex == 1)
        {
            Check_Jump();
        }

        if (currentIndex == 2)
        {
            Check_Human();
        }
        
        if (currentIndex == 3)
        {
            Check_Attack();
        }

        if (currentIndex == 4)
        {
            Check_Neck();
        }

    }


    void Check_Move()
    {
        
        // This is straight-line distance, so moving more than 3 units in any direction clears step
        // 0.
        if(Vector3.Distance(hitBox.position, firstPosition) > 3)
        {
            Clear(0);
        }
    }

    void Check_Jump()
    {
        if (InputUtility.GetButtonDown("Jump"))
        {
            Clear(1);
        }
    }
    void Check_Human()
    {
        // Any frame without Human held or with the stick exactly centred resets the timer, so the
        // 2 seconds must be unbroken.
        if (InputUtility.GetButton("Human") && (InputUtility.LeftStick.x != 0 || InputUtility.LeftStick.y != 0))
        {
            humanTime += Time.deltaTime;
            if (humanTime > 2)
            {
                Clear(2);
            }
        }
        else
        {
            humanTime = 0;
        }
    }
    void Check_Attack() 
    {
        if (InputUtility.GetButtonDown("Attack"))
        {
            Clear(3);
        }
    }
    void Check_Break() 
    {

    }
    void Check_Neck() 
    {
        if (head.IsStuck)
        {
            stuckTime += Time.deltaTime;
            if(stuckTime > 0.3f)
            {
                Clear(4);
            }
        }
        else
        {
            stuckTime = 0;
        }
    }

    public void Next()
    {
        var img = CheckMarks[currentIndex];
        img.SetActive(true);
        //弾ませる
        img.transform.DOPunchScale(Vector3.one * 0.7f, 0.1f, 1, 0f).OnComplete(() => { img.transform.localScale = Vector3.one; });


        currentIndex++;

        // Scrolls the list by h per step beyond the first: after the first clear currentIndex is
        // 1, so the target Y is 0; after the second clear it is h.
        content.DOLocalMoveY(h * (currentIndex - 1), duration);

        // Reaching CheckMarks.Count ends the tutorial; earlier steps play a sound with a random
        // pitch instead.
        if (currentIndex >= CheckMarks.Count)
        {
            TutorialDone();
        }
        else
        {
            SoundManager.PlaySound_PitchRandom(SE.BefEveType.Cr);
        }
    }

    void TutorialDone()
    {
        IsPlayingTutorial = false;

        SingletonSerializedMonoBehaviour<UIManager>.Instance.ThirilLevel.SetActive(true);

        SoundManager.PlaySound(SE.BefEveType.WaveLoad);

        ES3.Save(SaveKeyUtility.TutorialDone, true); //クリアしたからフラグ

        StartCoroutine(WaitAndClose());
    }

    IEnumerator WaitAndClose()
    {
        yield return new WaitForSeconds(5);
        SingletonSerializedMonoBehaviour<UIManager>.Instance.TutorialPanel.SetActive(false); //クリアしてから5秒後に消す
    }

    /// <summary>
    /// Ignores a clear for any step other than the current one, so a repeated or late trigger
    /// cannot skip ahead.
    /// </summary>
    public void Clear(int index)
    {
        if (currentIndex == index)
        {
            Next();
        }
    }



}
