// Stand-in for the XboxCtrlrInput library (XCI): the Xbox pad's buttons and sticks. Press, Release,
// SetAxis and SetPluggedCtrlrs are the host side, working like Input.Press for the keyboard.
using System.Collections.Generic;

namespace XboxCtrlrInput
{
    public enum XboxButton { A, B, X, Y, Start, Back, LeftStick, RightStick, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight }

    public enum XboxAxis { LeftStickX, LeftStickY }

    public static class XCI
    {
        static readonly HashSet<XboxButton> held = new HashSet<XboxButton>(), down = new HashSet<XboxButton>();
        static readonly HashSet<XboxButton> toPress = new HashSet<XboxButton>(), toRelease = new HashSet<XboxButton>();
        static readonly Dictionary<XboxAxis, float> axes = new Dictionary<XboxAxis, float>();
        static int plugged;

        public static void Press(XboxButton button) { toPress.Add(button); toRelease.Remove(button); }
        public static void Release(XboxButton button) { toRelease.Add(button); toPress.Remove(button); }
        public static void SetAxis(XboxAxis axis, float value) { axes[axis] = value; }
        public static void SetPluggedCtrlrs(int count) { plugged = count; }

        internal static void Reset() { held.Clear(); down.Clear(); toPress.Clear(); toRelease.Clear(); axes.Clear(); plugged = 0; }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (XboxButton b in toRelease) held.Remove(b);
            foreach (XboxButton b in toPress) if (held.Add(b)) down.Add(b);
            toPress.Clear();
            toRelease.Clear();
        }

        public static bool GetButton(XboxButton button) { return held.Contains(button); }
        public static bool GetButtonDown(XboxButton button) { return down.Contains(button); }
        public static float GetAxis(XboxAxis axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0f; }
        public static int GetNumPluggedCtrlrs() { return plugged; }
    }
}
