// Stand-in for the phone's haptics (the native taptic engine plugin), a device: it says it has a
// taptic engine and logs each feedback it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Haptics
{
    public static class TapticEngine
    {
        public static bool IsSupported() => true;
        public static void Selection() => Give("selection");
        public static void Impact(string style) => Give("impact " + style);
        public static void Notification(string type) => Give("notification " + type);

        static void Give(string feedback) => Debug.Log("haptic: " + feedback);
    }
}
