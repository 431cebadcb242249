using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches the title-screen panels. StartTitle replaces the start panel with the title panel, and
/// ShowDeleteDataPanel swaps between the title and delete-data panels so only one of them shows.
/// </summary>
public class TitleManager : SingletonMonoBehaviour<TitleManager>
{
    [SerializeField] SelectableButtonParent panel_Start;
    [SerializeField] public SelectableButtonParent panel_Title;
    [SerializeField] SelectableButtonParent panel_DeleteData;

    void Start()
    {
        // Unlocks and shows the cursor so the title menus can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }


    public void StartTitle()
    {
        print("StartTitle");
        panel_Start.SetActive(false);
        panel_Title.SetActive(true);
    }

    public void ShowDeleteDataPanel(bool active)
    {
        if (active)
        {
            panel_Title.SetActive(false);
            panel_DeleteData.SetActive(true);
        }
        else
        {
            panel_DeleteData.SetActive(false);
            panel_Title.SetActive(true);
        }
    }

}
