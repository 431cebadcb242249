// Stand-in for Unity Standard Assets - CrossPlatformInput: buttons are read from the engine's input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            return Input.GetButtonDown(name);
        }
    }
}
