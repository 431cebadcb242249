/*
 * Runs an Othello scene as a phase machine stepped from Update: a paged description, then a mode
 * choice, then battle, then a result panel. Start frees the cursor, starts the BGM and shows the
 * first description page. Paging past the last page switches to ChooseMode. The mode picked there
 * is handed to othello.Init on the next frame, which enters Battle. During Battle each frame
 * drives the board cursor, while the board calls the text helpers here and GoResult to finish.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OthelloManager : SingletonMonoBehaviour<OthelloManager>
{
    [SerializeField] private AudioClip BGM;
    [SerializeField] private GameObject DiscrptionObject = default;
    [SerializeField] private SelectableButtonParent BattleChoiceObject = default;
    [SerializeField] private SelectableButtonParent ResultObject = default;
    [SerializeField] public Othello othello = default;
    [SerializeField] public GameObject TextObj_YouWin;
    [SerializeField] public GameObject TextObj_CowWin;
    [SerializeField] public GameObject TextObj_Player1Win;
    [SerializeField] public GameObject TextObj_Player2Win;
    [SerializeField] public GameObject TextObj_Draw;
    [SerializeField] public GameObject TextObj_YouTurn;
    [SerializeField] public GameObject TextObj_CowTurn;
    [SerializeField] public GameObject TextObj_Player1Turn;
    [SerializeField] public GameObject TextObj_Player2Turn;
    [SerializeField] public GameObject TextObj_CantPutBlack;
    [SerializeField] public GameObject TextObj_CantPutWhite;
    [SerializeField] private Text CowCountText_Black = default;
    [SerializeField] private Text CowCountText_White = default;
    [SerializeField] private List<GameObject> DiscriptionObjList = new List<GameObject>();

    private enum Phase
    {
        Discription,
        ChooseMode,
        Battle,
        Result
    }

    private Phase currentPhase = Phase.Discription;


    private void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        BGMManager.PlayBGM(BGM);

        DiscrptionObject.SetActive(true);

        foreach (var item in DiscriptionObjList)
        {
            item.SetActive(false);
        }
        // currentDiscriptionIndex starts at 0, so after every page is hidden only the first one is
        // shown.
        DiscriptionObjList[currentDiscriptionIndex].SetActive(true);

        TurnTextClear();
        CantPutTextClear();
    }

    /// <summary>
    /// -1 means no mode has been picked yet; ChooseMode sets 0 for single play or 1 otherwise.
    /// </summary>
    int choosedIndex = -1;


    void Update()
    {
        switch (currentPhase)
        {
            case Phase.Discription: Update_Discription(); break;
            case Phase.ChooseMode: Update_ChooseMode(); break;
            case Phase.Battle: Update_Battle(); break;
            case Phase.Result: Update_Result(); break;
        }
    }

    /// <summary>
    /// Hides the description, mode and result panels and closes the menu, so no earlier panel stays
    /// up across a phase change.
    /// </summary>
    void AllPanelOff()
    {
        DiscrptionObject.SetActive(false);
        BattleChoiceObject.SetActive(false);
        ResultObject.SetActive(false);
        MenuManagerWithoutUIManager.Instance.DoMenu(false);
    }

    void Update_Discription()
    {
        if (InputUtility.GetButtonDown_OK(true) || StickInputManager.IsPressed_LeftStick_Right)
        {
            DiscriptionChange(true);
        }
        if (StickInputManager.IsPressed_LeftStick_Left)
        {
            DiscriptionChange(false);
        }
    }
    int currentDiscriptionIndex = 0;
    /// <summary>
    /// Steps one page either way. With three pages, going forward from index 2 gives 3, which
    /// resets the index to 0 and closes the description without showing any page. Going back from 0
    /// gives -1, which wraps to 2.
    /// </summary>
    void DiscriptionChange(bool next)
    {
        DiscriptionObjList[currentDiscriptionIndex].SetActive(false);
        if (next)
        {
            currentDiscriptionIndex += 1;
        }
        else
        {
            currentDiscriptionIndex -= 1;
        }
        if (currentDiscriptionIndex >= DiscriptionObjList.Count)
        {
            currentDiscriptionIndex = 0;
            CloseDiscription();
            return;
        }
        if (currentDiscriptionIndex < 0)
        {
            currentDiscriptionIndex = DiscriptionObjList.Count - 1;
        }
        DiscriptionObjList[currentDiscriptionIndex].SetActive(true);
    }

    void CloseDiscription()
    {
        AllPanelOff();
        currentPhase = Phase.ChooseMode;
        BattleChoiceObject.SetActive(true);
    }

    public void ChooseMode(bool single)
    {
        if (single) { choosedIndex = 0; return; }
        else { choosedIndex = 1; }
    }
    void Update_ChooseMode()
    {
        // Stays in ChooseMode until ChooseMode(bool) has set the index; Init gets true for single
        // play.
        if (choosedIndex >= 0)
        {
            AllPanelOff();
            othello.Init(choosedIndex == 0);
            currentPhase = Phase.Battle;
        }
    }

    void Update_Battle()
    {
        // Cursor input and the Menu button are only read while the menu is closed, so the board
        // cursor does not move behind an open menu.
        if (!MenuManagerWithoutUIManager.IsOpen)
        {
            othello.OthelloSelectScript.Update_Select();
            if (InputUtility.GetButtonDown("Menu"))
            {
                MenuManagerWithoutUIManager.Instance.DoMenu(true);
            }
        }
    }

    void Update_Result()
    {
        
    }

    /// <summary>
    /// Clears all four turn texts first, so only the given one stays visible.
    /// </summary>
    public void TurnTextUpdate(GameObject turnTextObj)
    {
        TurnTextClear();
        turnTextObj.SetActive(true);
    }
    public void TurnTextClear()
    {
        TextObj_YouTurn.SetActive(false);
        TextObj_CowTurn.SetActive(false);
        TextObj_Player1Turn.SetActive(false);
        TextObj_Player2Turn.SetActive(false);
    }
    public void CantPutTextClear()
    {
        TextObj_CantPutBlack.SetActive(false);
        TextObj_CantPutWhite.SetActive(false);
    }

    public void CountStonesTextUpdate(int count_b, int count_w)
    {
        CowCountText_Black.text = count_b.ToString();
        CowCountText_White.text = count_w.ToString();
    }


    /// <summary>
    /// Hides the turn, cannot-put and all five result texts before showing the given one, then
    /// opens the result panel; Update_Result does nothing.
    /// </summary>
    public void GoResult(GameObject resultTextObj)
    {
        TurnTextClear();
        CantPutTextClear();

        TextObj_YouWin.SetActive(false);
        TextObj_CowWin.SetActive(false);
        TextObj_Player1Win.SetActive(false);
        TextObj_Player2Win.SetActive(false);
        TextObj_Draw.SetActive(false);

        resultTextObj.SetActive(true);
        ResultObject.SetActive(true);
        currentPhase = Phase.Result;
    }
}
