/*
 * Opens and closes a menu panel through a serialized button parent, stopping game time while it is
 * open and restoring normal speed when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class MenuManagerWithoutUIManager : SingletonSerializedMonoBehaviour<MenuManagerWithoutUIManager>
{
    [SerializeField] SelectableButtonParent MenuParent;

    /// <summary>
    /// 閉まってるときはfalse
    /// </summary>
    public static bool IsOpen
    {
        get
        {
            // With no instance in the scene the menu counts as closed instead of failing.
            if (!Instance)
            {
                return false;
            }
            else
            {
                return Instance.MenuParent.IsOpen;
            }
        }
    }
    public void DoMenu(bool open)
    {
        MenuParent.SetActive(open);

        if (open)
        {
            TimeScaleManager.ToZero();
        }
        else
        {
            TimeScaleManager.ToOne();
        }
    }
}
