/*
 * Merges Unity's built-in Input with the InControl active device, so callers read one value for
 * sticks, keys and buttons. Keyboard and mouse are checked first, and the device answers only when
 * they report nothing. Named buttons are mapped to device controls by InputControlByName. A name
 * with no mapping yields null, which the button queries turn into false.
 */
using InControl;
using UnityEngine;


public static class InputUtility
{
    private static InputDevice activeDevice;
    public static InputDevice ActiveDevice { get { return InputManager.ActiveDevice; } }
    public static Vector2 RightStick
    {
        get
        {
            // Any mouse movement takes priority over the right stick and is scaled down by 5, so a
            // delta of (10, 0) gives (2, 0).
            var mouseDelta = new Vector2( Input.GetAxis( "Mouse X" ), Input.GetAxis( "Mouse Y" ) );
            if ( mouseDelta != Vector2.zero )
            {
                return mouseDelta / 5;
            }
            else
            {
                var stick = (Vector2)ActiveDevice.RightStick;
                return new Vector2( stick.x, -stick.y );
            }
        }
    }
    public static Vector2 LeftStick
    {
        get
        {
            Vector2 res = ActiveDevice.LeftStick;
            // WASD is read only when the device stick is exactly at rest; W plus D gives (1, 1),
            // of length about 1.41 and not normalized.
            if ( res == Vector2.zero )
            {
                if ( Input.GetKey( KeyCode.W ) ) res.y += 1;
                if ( Input.GetKey( KeyCode.S ) ) res.y -= 1;
                if ( Input.GetKey( KeyCode.A ) ) res.x -= 1;
                if ( Input.GetKey( KeyCode.D ) ) res.x += 1;
            }
            return res;
        }
    }

    public static bool GetButtonDown_OK(bool isPointerIn)
    {
        // & binds tighter than ||, so this is Jump or a left click while isPointerIn; & also
        // evaluates both of its operands.
        return GetButtonDown("Jump") || Input.GetMouseButtonDown( 0 ) & isPointerIn;
    }

    public static bool GetKeyDown( KeyCode key )
    {
        if ( Input.GetKeyDown( key ) )
        {
            return true;
        }
        // Only the four arrow keys have a D-pad fallback; any other key returns false once the
        // keyboard check misses.
        if ( key == KeyCode.UpArrow )
        {
            return ActiveDevice.DPadUp.WasPressed;
        }
        else if ( key == KeyCode.DownArrow )
        {
            return ActiveDevice.DPadDown.WasPressed;
        }
        else if ( key == KeyCode.RightArrow )
        {
            return ActiveDevice.DPadRight.WasPressed;
        }
        else if ( key == KeyCode.LeftArrow )
        {
            return ActiveDevice.DPadLeft.WasPressed;
        }
        return false;
    }
    public static bool GetButtonDown( string buttonName )
    {
        if ( Input.GetButtonDown( buttonName ) )
        {
            return true;
        }
        // The device control is consulted only when Unity's named button is not down.
        var res = InputControlByName(buttonName);
        return res != null ? res.WasPressed : false;
    }
    public static bool GetButton( string buttonName)
    {
        if (Input.GetButton(buttonName))
        {
            return true;
        }
        var res = InputControlByName( buttonName);
        return res != null ? res.IsPressed : false;
    }
    public static bool GetButtonUp( string buttonName)
    {
        if (Input.GetButtonUp(buttonName))
        {
            return true;
        }
        var res = InputControlByName( buttonName);
        return res != null ? res.WasReleased : false;
    }

    public static InputControl InputControlByName(string buttonName)
    {
        switch (buttonName)
        {
            case "Jump":
                return ActiveDevice.Action1;
      
            case "Neck":
                return ActiveDevice.LeftBumper;
      
            case "Attack":
                return ActiveDevice.RightTrigger;
      
            case "Mount":
                return ActiveDevice.Action4;
            case "Human":
                return ActiveDevice.LeftTrigger;
            case "Menu":
                return ActiveDevice.Command;

            // "Photo" has no device control, so a device never reports it pressed.
            case "Photo":
                return null;
         
            default:
                return null;
        }
    }
}
