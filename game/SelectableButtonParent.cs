/*
 * Shows or hides a panel through its CanvasGroup and keeps its buttons registered with
 * SelectableButtonManager while open. Open sets full alpha, makes the panel interactable and
 * raycast-blocking, activates the object and registers the buttons. Close reverses the CanvasGroup
 * settings and unregisters them. On enable the panel opens or closes according to
 * acitvateWhenStart, and disabling it unregisters the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

[RequireComponent(typeof(CanvasGroup))]
public class SelectableButtonParent : MonoBehaviour
{
    CanvasGroup _CanvasGroup;
    CanvasGroup CanvasGroup
    {
        get
        {
            if (!_CanvasGroup)
            {
                _CanvasGroup = GetComponent<CanvasGroup>();
            }
            return _CanvasGroup;
        }
    }

    /// <summary>
    /// This order is the order handed to the manager; if left empty, Setup fills it once from child
    /// SelectableButtons in hierarchy order.
    /// </summary>
    [SerializeField, LabelText("選択可能ボタン ※順番間違えないように。")] 
    List<SelectableButton> SelectableButtonList = new List<SelectableButton>();
    [SerializeField] bool acitvateWhenStart = false;

    public bool IsOpen
    {
        get
        {
            // Counts as open only at alpha exactly 1, which Open sets.
            return CanvasGroup.alpha == 1;
        }
    }

    private void OnEnable()
    {
        SetActive(acitvateWhenStart);
    }
    private void OnDisable()
    {
        ClearButtons();
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    void Open()
    {
        CanvasGroup.alpha = 1;
        CanvasGroup.interactable = true;
        CanvasGroup.blocksRaycasts = true;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        Setup();
    }

    void Close()
    {
        CanvasGroup.alpha = 0;
        CanvasGroup.interactable = false;
        CanvasGroup.blocksRaycasts = false;
        ClearButtons();
    }

    void Setup()
    {
        if (SelectableButtonList.Count == 0)
        {
            foreach (var item in transform.GetComponentsInChildren<SelectableButton>())
            {
                SelectableButtonList.Add(item);
            }
        }
        // Removed first, so opening again does not register the buttons twice.
        ClearButtons();
        SelectableButtonManager.SetupButton(SelectableButtonList);
    }
    void ClearButtons()
    {
        SelectableButtonManager.RemoveButtons(SelectableButtonList);
    }
}
