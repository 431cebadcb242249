/*
 * Tracks which controller style is in use and when the mouse last moved. Every frame it records
 * mouse movement. Only when InControl's device count changes does it rescan the devices and call
 * ChangeCTRL, which updates every registered UI element if the type differs.
 */
using UnityEngine;
using InControl;
using System.Collections.Generic;

public class ControllerManager : SingletonMonoBehavior<ControllerManager> {
    public List<ControllerTypeUGUI> ControllerTypeUGUIs = new List<ControllerTypeUGUI>();
    public List<ControllerDropDown> ControllerDropDowns = new List<ControllerDropDown>();
    public CTRLType CurrentCTRL;

    int lastDeviceCount;
    float lastMouseMovedTime;
    Vector3 lastMousePosition;

    public void Update()
    {
        Update_Mouse();
        Update_CheckGamePad();
    }

    void Update_CheckGamePad()
    {
        string[] joystickNames = Input.GetJoystickNames();
        int count = InputManager.Devices.Count;
        // The count starts at 0, so with no device attached at launch no scan runs and CurrentCTRL
        // keeps its default.
        if (count == lastDeviceCount)
            return;
        lastDeviceCount = count;
        print("デバイス数が変わった");
        bool isXbox = false;
        bool isPS4 = false;
        // The first Xbox or PlayStation device in the list decides the type; for example, finding
        // an Xbox360 device gives XBOX. If neither is found, the type is KEYBOARD.
        foreach (var device in InputManager.Devices)
        {
            if (device.DeviceStyle == InputDeviceStyle.XboxOne || device.DeviceStyle == InputDeviceStyle.Xbox360)
            {
                isXbox = true;
                break;
            }
            else if (device.DeviceStyle == InputDeviceStyle.PlayStation4 ||
                device.DeviceStyle == InputDeviceStyle.PlayStation3)
            {
                isPS4 = true;
                break;
            }
        }
        if (isXbox)
            ChangeCTRL(CTRLType.XBOX);
        else if (isPS4)
            ChangeCTRL(CTRLType.PS4);
        else
            ChangeCTRL(CTRLType.KEYBOARD);
    }

    void Update_Mouse()
    {
        if (lastMousePosition != Input.mousePosition)
        {
            lastMouseMovedTime = Time.time;
            lastMousePosition = Input.mousePosition;
        }
    }

    public bool IsMovedMouse()
    {
        // True for 0.1 s of game time after the mouse position last changed.
        return Time.time - lastMouseMovedTime < 0.1f;
    }

    public void ChangeCTRL(CTRLType ctrl)
    {
        print("ChangeCTRL " + ctrl.ToString());
        // Repeat calls with the current type do nothing, so the UI lists update only on an actual
        // change.
        if (CurrentCTRL == ctrl)
            return;
        CurrentCTRL = ctrl;
        foreach (var item in ControllerTypeUGUIs)
            item.ChangeCTRL(ctrl);
        foreach (var item in ControllerDropDowns)
            item.ChangeCTRL(ctrl);
    }
}
