/*
 * Holds one shared list of selectable buttons and a cursor index into it. The left stick moves the
 * cursor, and each frame's input goes to the selected button. Panels register their buttons with
 * SetupButton and unregister them with RemoveButtons, and both reset the cursor to 0. Change moves
 * the highlight by deselecting the button at the old index before selecting the one at the new
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using EasyFeedback;

public class SelectableButtonManager : SingletonMonoBehaviour<SelectableButtonManager>
{
    public List<SelectableButton> SelectableButtonList = new List<SelectableButton>();

    int currentButtonIndex;
    public static int CurrentButtonIndex 
    { 
        get => Instance.currentButtonIndex; 
        set => Instance.currentButtonIndex = value; 
    }

    public SelectableButton CurrentSelectedButton
    {
        get
        {
            // Returns null and logs when the index is past the end of the list, for example after
            // buttons were removed.
            if (SelectableButtonList.Count <= CurrentButtonIndex)
            {
                print("SelectableButtonListの数がおかしい");
                return null;
            }
            return SelectableButtonList[CurrentButtonIndex];
        }
    }


    // Update is called once per frame
    public void Update()
    {
        UpdateInput();
    }

    /// <summary>
    /// ボタン入力と、カーソル移動更新
    /// </summary>
    public void UpdateInput()
    {
        if (!ExistButtons()) { return; }

        // Input is ignored while the feedback form is open, so the stick does not move the cursor
        // behind it.
        if ( FeedbackForm.Instance && FeedbackForm.Instance.IsOpen ) return;

        // The selected button handles its own input before the cursor can move in the same frame.
        CurrentSelectedButton.UpdateInput();
        if (StickInputManager.IsPressed_LeftStick_Down)
        {
            Change(true);
        }
        if (StickInputManager.IsPressed_LeftStick_Up)
        {
            Change(false);
        }
    }




    public static void RemoveButtons(List<SelectableButton> SelectableButtons)
    {
        if (Instance == null) { return; }

        // The cursor goes back to 0 so it stays inside the shorter list while any buttons remain.
        SelectableButtonManager.CurrentButtonIndex = 0;
        foreach (var button in SelectableButtons)
        {
            Instance.SelectableButtonList.Remove(button);
        }
    }

    public static void SetupButton(List<SelectableButton> sbl)
    {
        if (Instance == null) { return; }

        foreach (var button in sbl)
        {
            Instance.SelectableButtonList.Add(button);
            // Added buttons start deselected. Afterwards the first button passed in is highlighted
            // and the cursor is set to 0.
            button.Deselect();
        }

        CurrentButtonIndex = 0;
        sbl[0].Select();
    }


    public void Change(SelectableButton selectableButton)
    {
        // A button that is not in the list gives -1 from IndexOf and is ignored.
        int index = SelectableButtonList.IndexOf(selectableButton);
        if(index >= 0)
        {
            Change(index);
        }
    }

    //カーソルが上下に移動する演出
    static public void Change(bool next)
    {
        if (Instance == null) { return; }
        if (!ExistButtons()) { return; }

        // Plays entry 0 of the effect list at normal pitch as the cursor sound.
        SoundManager.PlaySound(0, 1f);

        int nextIndex = CurrentButtonIndex;
        if (next)
        {
            nextIndex++;
        }
        else
        {
            nextIndex--;
        }

        // Wraps at both ends. With 3 buttons, moving down from index 2 goes to 0, and moving up
        // from 0 goes to 2.
        if (nextIndex >= Instance.SelectableButtonList.Count)
        {
            nextIndex = 0;
        }
        if(nextIndex < 0)
        {
            nextIndex = Instance.SelectableButtonList.Count - 1;
        }

        Change(nextIndex);
    }

    //カーソルが上下に移動する演出
    static public void Change(int index)
    {
        if (Instance == null) { return; }
        if (!ExistButtons()) { return; }

        //消える
        Instance.SelectableButtonList[CurrentButtonIndex].Deselect();

                
        // The index is not range-checked here. Callers pass values already wrapped or found with
        // IndexOf.
        CurrentButtonIndex = index;
        //戻る
        Instance.SelectableButtonList[CurrentButtonIndex].Select();
    }

    public static bool ExistButtons()
    {
        if (!Instance)
        {
            return false;
        }
        if (Instance.SelectableButtonList == null)
        {
            return false;
        }


        // An empty list counts as no buttons, so input forwarding and cursor moves stop.
        return Instance.SelectableButtonList.Count > 0;
    }
}
