// Replacement for the cross-platform input of Unity's Standard Assets, written from its callers:
// it hands on to Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
