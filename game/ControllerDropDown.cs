using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image of a drop-down panel that shows the sprite for the current controller type, indexed by
/// the CTRLType value like ControllerTypeUGUI.
/// </summary>
public class ControllerDropDown : MonoBehaviour
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private Sprite[] sprites;

    void OnEnable()
    {
        if (InControl.SingletonMonoBehavior<ControllerManager>.Instance)
        {
            // Registers so the manager can call ChangeCTRL when the controller changes.
            InControl.SingletonMonoBehavior<ControllerManager>.Instance.ControllerDropDowns.Add(this);
            ChangeCTRL(InControl.SingletonMonoBehavior<ControllerManager>.Instance.CurrentCTRL);
        }
    }

    void OnDisable()
    {
        if (InControl.SingletonMonoBehavior<ControllerManager>.Instance)
        {
            InControl.SingletonMonoBehavior<ControllerManager>.Instance.ControllerDropDowns.Remove(this);
        }
    }

    public void ChangeCTRL(CTRLType ctrl)
    {
        int ctrlNum = (int)ctrl;
        if (sprites.Length > ctrlNum)
        {
            image.sprite = sprites[ctrlNum];
        }
    }
}
