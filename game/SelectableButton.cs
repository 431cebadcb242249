/*
 * A menu entry registered with SelectableButtonManager. Pointer entry makes it the manager's
 * current button, and Select and Deselect show or hide its marker. UpdateInput plays sound 0 and
 * fires ChoosedEvent on OK.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SelectableButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Button _button = null;
    /// <summary>
    /// On first access, caches the Button and turns its navigation off, so the UI system does not
    /// move focus between buttons by itself; returns null when there is no Button.
    /// </summary>
    private Button button 
    {
        get
        {
            if (!_button)
            {
                _button = GetComponent<Button>();
                if (!_button)
                {
                    return null;
                }

                var nav = _button.navigation;
                nav.mode = Navigation.Mode.None;
                _button.navigation = nav;
            }
            return _button;
        }
    }
    [SerializeField] private GameObject selectedMark = null;
    [SerializeField] UnityEvent ChoosedEvent;

    public bool IsPointerIn = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SelectableButtonManager.Instance.Change(this);
        IsPointerIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsPointerIn = false;
    }

    public void Select()
    {
        if (selectedMark)
        {
            selectedMark.SetActive(true);
        }
        if (button)
        {
            button.Select();
        }
    }
    public void Deselect()
    {
        if (selectedMark)
        {
            selectedMark.SetActive(false);
        }
    }

    /// <summary>
    /// Virtual, so subclasses such as SettingButton can add their own input after this.
    /// </summary>
    public virtual void UpdateInput()
    {
        if (InputUtility.GetButtonDown_OK(IsPointerIn))
        {
            SoundManager.PlaySound(0);
            ChoosedEvent.Invoke();
        }
    }
}
