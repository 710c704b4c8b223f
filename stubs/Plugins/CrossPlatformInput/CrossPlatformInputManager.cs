// Stand-in for the standard assets' cross-platform input: touch buttons press names, scripts read them.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> pressedFrame = new Dictionary<string, int>();

        public static void SetButtonDown(string name)
        {
            pressedFrame[name] = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
        }

        public static bool GetButtonDown(string name)
        {
            int frame;
            return pressedFrame.TryGetValue(name, out frame) && frame == Time.frameCount - 1;
        }
    }
}
