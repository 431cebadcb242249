/*
 * Applies screen resolutions picked from a configured list and keeps the window inside an
 * aspect-ratio band. Index-based calls look up ScriptableObjectManager.Constant.Resolutions. When
 * the index is out of range they fall back to the monitor's current resolution in full screen.
 * Every path ends in Resize, which clamps the size and calls Screen.SetResolution. Start resizes
 * once, so the limits hold from launch.
 */
using UnityEngine;

public class ScreenManager : UpdateFromEx
{
    // Start is called before the first frame update
    void Start()
    {
        Resize();
    }

    public static string ResolutionText(int index)
    {
        if (!Exists(index))
        {
            // An out-of-range index, such as the -1 default, shows the current window size
            // instead.
            return $"{Screen.width} X {Screen.height}";
        }
        else
        {
            var reso = ScriptableObjectManager.Constant.Resolutions[index];
            return $"{reso.x} X {reso.y}";
        }
    }

    public static int SetNextResolution(bool fullScreen, int currentIndex)
    {
        // Steps forward and wraps to 0 past the end of the list. It returns the index actually
        // used, so the caller can store it.
        currentIndex++;
        if (!Exists(currentIndex))
        {
            currentIndex = 0;
        }

        SetResolution(fullScreen, currentIndex);
        return currentIndex;
    }
    
    public static void SetResolution(bool fullScreen, int index)
    {
        // Any invalid index resets to the monitor's native resolution in full screen, whatever
        // fullScreen says.
        if (!Exists(index))
        {
            ScreenInit();
            return;
        }

        var reso = ScriptableObjectManager.Constant.Resolutions[index];
        Resize(fullScreen, reso.x, reso.y);
    }

    /// <summary>
    /// indexが0以上、配列の数より小さいかどうか
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    static bool Exists(int index)
    {
        if (index >= 0 && index < ScriptableObjectManager.Constant.Resolutions.Length)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void ScreenInit()
    {
        var reso = Screen.currentResolution;
        Resize(true, reso.width, reso.height);
    }
    public static void FullScreen(bool active)
    {
        Resize(active, Screen.width, Screen.height);
    }
    public static void Resize()
    {
        Resize(Screen.fullScreen, Screen.width, Screen.height);
    }
    public static void Resize(bool fullScreen, int width, int height)
    {
        float minAspectRate = 1.6f;
        float maxAspectRate = 16.0f / 9.0f;

        Vector2Int size = new Vector2Int(width, height);
        if (!fullScreen)
        {
            // In windowed mode the size cannot exceed the monitor's resolution.
            size.x = Mathf.Min(size.x, Screen.currentResolution.width);
            size.y = Mathf.Min(size.y, Screen.currentResolution.height);
        }
        float aspectRate = (float)size.x / size.y;

        // Keeps the ratio between 1.6 and 16:9. A ratio that is too wide trims the width, so
        // 2560x1080 becomes 1920x1080. A ratio that is too tall trims the height, so 1280x1024
        // becomes 1280x800. Both checks use the ratio from before trimming, so only one can apply.
        if (aspectRate > maxAspectRate)
        {
            size.x = (int)(size.y * maxAspectRate);
        }

        if (aspectRate < minAspectRate)
        {
            size.y = (int)(size.x / minAspectRate);
        }

        Screen.SetResolution(size.x, size.y, fullScreen);
    }
}
