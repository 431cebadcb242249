/*
 * Counts real seconds since the last right-stick, key or controller-button input. After loadPVTime
 * (60) idle seconds it loads the PV Scene once, and shows the remaining time when a text is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVTimeChecker : UpdateFromEx
{
    private float loadPVTime = 60f;
    float lastInputTime = 0;
    float sceneStartedTime = 0;
    [SerializeField] Text pvRemainingTimeText;

    bool isSceneChanging = false;
    void Start()
    {
        lastInputTime = Time.realtimeSinceStartup;
        sceneStartedTime = Time.realtimeSinceStartup;
    }

    public override void UpdateMe()
    {
        Check_PVTime();
    }

    bool Check_PVTime()
    {
        if (isSceneChanging)
        {
            return false;
        }

        if (InputUtility.RightStick != Vector2.zero || InputUtility.ActiveDevice.RightStick != Vector2.zero ||
           Input.anyKey || InputUtility.ActiveDevice.AnyButtonIsPressed)
        {
            lastInputTime = Time.realtimeSinceStartup;
        }

        // Example: a last input 15 seconds ago leaves 45.
        var remaining = loadPVTime - (Time.realtimeSinceStartup - lastInputTime);
        if (remaining <= 0f)
        {
            // Set first, so later frames return early and Load is not called again.
            isSceneChanging = true;
            print("指定秒数経過の為PV再生");
            SceneChanger.Load("PV Scene");
            return true;
        }

        if (pvRemainingTimeText)
        {
            pvRemainingTimeText.text = remaining + "";
        }
        return false;
    }
}
