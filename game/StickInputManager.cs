/*
 * Reports a menu direction as pressed when its arrow key goes down this frame, through Unity's
 * input or InputUtility, or when the active InControl device's left stick is past half travel that
 * way. The four direction properties run the same checks in the same order.
 * SelectableButtonManager polls Up and Down each frame to move its cursor.
 */
using UnityEngine;
using InControl;

/// <summary>
/// Reads one-press menu directions from the arrow keys or the left stick.
/// </summary>
public class StickInputManager : SingletonMonoBehavior<StickInputManager>
{
    /// <summary>
    /// Each call adds another unnamed game object carrying its own component.
    /// </summary>
    public static StickInputManager Initiate()
    {
        return new GameObject().AddComponent<StickInputManager>();
    }

    public static bool IsPressed_LeftStick_Left
    {
        get
        {
            // The first source that reports a press returns at once, so later sources are not read
            // that frame.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                return true;
            }
            if(InputUtility.GetKeyDown(KeyCode.LeftArrow))
            {
                return true;
            }
            // The stick counts as pressed past half its travel, and this fires each frame it is
            // held, unlike the keys, which fire once.
            if ( InputManager.ActiveDevice.LeftStick.Left.IsDown(0.5f))
            { 
                return true; 
            }
            return false;
        }
    }
    public static bool IsPressed_LeftStick_Right
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                return true;
            }
            if (InputUtility.GetKeyDown(KeyCode.RightArrow))
            {
                return true;
            }
            if (InputManager.ActiveDevice.LeftStick.Right.IsDown(0.5f))
            {
                return true;
            }
            return false;
        }
    }
    public static bool IsPressed_LeftStick_Up
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                return true;
            }
            if (InputUtility.GetKeyDown(KeyCode.UpArrow))
            {
                return true;
            }
            if ( InputManager.ActiveDevice.LeftStick.Up.IsDown(0.5f))
            {
                return true;
            }
            return false;
        }
    }
    public static bool IsPressed_LeftStick_Down
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                return true;
            }
            if (InputUtility.GetKeyDown(KeyCode.DownArrow))
            {
                return true;
            }
            // A held stick stays true every frame, so the menu cursor steps once per frame while
            // it is held.
            if ( InputManager.ActiveDevice.LeftStick.Down.IsDown(0.5f) )
            {
                return true;
            }
            return false;
        }
    }
}
