/*
 * Shows only the UI object that matches the current controller type. Each enabled instance joins
 * ControllerManager's ControllerTypeUGUIs list and sets itself from CurrentCTRL, and it leaves the
 * list when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerTypeUGUI : MonoBehaviour {

    [SerializeField]
    private GameObject[] UGUIs;

    void OnEnable()
    {
        if(InControl.SingletonMonoBehavior<ControllerManager>.Instance)
        {
            InControl.SingletonMonoBehavior<ControllerManager>.Instance.ControllerTypeUGUIs.Add(this);
            ChangeCTRL(InControl.SingletonMonoBehavior<ControllerManager>.Instance.CurrentCTRL);
        }
    }

    void OnDisable()
    {
        if (InControl.SingletonMonoBehavior<ControllerManager>.Instance)
        {
            InControl.SingletonMonoBehavior<ControllerManager>.Instance.ControllerTypeUGUIs.Remove(this);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Three entries are expected, one per controller type; any other length only logs an
        // error.
        if (UGUIs.Length != 3)
        {
            Debug.LogError("エラー　ControllerTypeUGUI");
        }
    }


    public void ChangeCTRL(CTRLType ctrl)
    {
        foreach (var go in UGUIs)
        {
            if (go)
            {
                go.SetActive(false);
            }
        }

        // The enum value is the array index, so a type with value 1 shows UGUIs[1]; an index past
        // the end or a null entry leaves every object hidden.
        int ctrlNum = (int)ctrl;

        if (UGUIs.Length > ctrlNum && UGUIs[ctrlNum])
        {
            UGUIs[ctrlNum].SetActive(true);
        }
    }
}
