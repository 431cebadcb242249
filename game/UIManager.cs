/*
 * Holds HUD references that ThrillManager, TutorialManager and ZoneManager reach through Instance.
 * Awake registers the singleton and shows the menu guide. It enables the canvas only if
 * DEEEERSetting.UIActive is set, and hides the listed elements and the civil panel.
 * ZoneButtonActive shows the zone button together with the image for a given zone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

[RequireComponent(typeof(Canvas))]
public class UIManager : SingletonSerializedMonoBehaviour<UIManager>
{

    public SelectableButtonParent MenuParent;
    public SelectableButtonParent EnemyEditorParent;

    /// <summary>
    /// ZoneButtonActive indexes this directly, so every zone passed with active true needs an
    /// entry.
    /// </summary>
    [SerializeField] Dictionary<ZoneType, GameObject> ZoneImages = new Dictionary<ZoneType, GameObject>();

    public Image ShotTargetImage;

    public EnergyBar HPBar;

    public UIAnimation MenuGuid;

    public UIAnimation RideButton;
    public UIAnimation GetOffButton;
    public UIAnimation HaveButton;
    public UIAnimation GetUpButton;

    public UIAnimation DiedPanel;

    public UIAnimation ZoneButton;
    public UIAnimation EquipButton;
    public UIAnimation UnequipButton;

    public UIAnimation DevelopperComment;

    public UIAnimation EnemyEditorVoice;
    public UIAnimation UnderDevMark;
    public UIAnimation DebugPanel;

    public UIAnimation CivilButtonsPanel;

    public UIAnimation TutorialPanel;

    public UIAnimation ThirilLevel;

    public UIAnimation TargetRobo;
    public UIAnimation RoboButton;
    public UIAnimation CamDistanceButton;

    [SerializeField] public FadeIn FadeIn;

    public RectTransform CivilPanel;

    public GameObject[] CivilDeerifyTexts;

    public ProceduralImage UnequipTimer;

    public override void Awake()
    {
        // base.Awake registers this object as the singleton instance before the setup below runs.
        base.Awake();

        MenuGuid.SetActive(true);
        GetComponent<Canvas>().enabled = ScriptableObjectManager.DEEEERSetting.UIActive;

        // The listed elements start deactivated; TutorialPanel, ThirilLevel, MenuGuid and HPBar
        // are not in the list.
        var objects = new List<UIAnimation>()
        {
            RideButton,
            GetOffButton,
            HaveButton,
            GetUpButton,

            DiedPanel,

            ZoneButton,
                EquipButton,
                UnequipButton,

                DevelopperComment,

                EnemyEditorVoice,
                UnderDevMark,
                DebugPanel,

            CivilButtonsPanel,

            TargetRobo,
            RoboButton,
            CamDistanceButton
        };

        SetActive(false, objects);
        CivilPanel.gameObject.SetActive(false);
    }

    void SetActive(bool active, List<UIAnimation> UIAnimations)
    {
        foreach (var item in UIAnimations)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void ZoneButtonActive(bool active, ZoneType zone)
    {
        //敵エディターに入った瞬間、声が鳴る
        if(ZoneManager.CurrentZoneType == ZoneType.EnemyEditor && ES3.Load<bool>(SaveKeyUtility.ReachedLV_B) == false)
        {
            EnemyEditorVoice.SetActive(true);
            return;
        }
        else
        {
            EnemyEditorVoice.SetActive(false);
        }
        
        if (active)
        {
            // Hides every zone image before showing the one for this zone, so only that one stays
            // visible.
            foreach (var item in ZoneImages.Keys)
            {
                ZoneImages[item].SetActive(false);
            }
            ZoneImages[zone].SetActive(true);
        }
        ZoneButton.SetActive(active);
    }


}
