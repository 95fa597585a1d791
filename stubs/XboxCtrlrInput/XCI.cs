// Stand-in for the XboxCtrlrInput library (XCI): the Xbox pad's buttons and sticks. Press, Release,
// SetAxis and SetPluggedCtrlrs are the host side, working like Input.Press for the keyboard.
using System.Collections.Generic;

namespace XboxCtrlrInput
{
    public enum XboxButton { A, B, X, Y, Start, Back, LeftStick, RightStick, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight }

    public enum XboxAxis { LeftStickX, LeftStickY }

    public static class XCI
    {
        static readonly UnityEngine.Buttons<XboxButton> buttons = new UnityEngine.Buttons<XboxButton>();
        static readonly Dictionary<XboxAxis, float> axes = new Dictionary<XboxAxis, float>();
        static int plugged;

        public static void Press(XboxButton button) { buttons.Change(button, true); }
        public static void Release(XboxButton button) { buttons.Change(button, false); }
        public static void SetAxis(XboxAxis axis, float value) { axes[axis] = value; }
        public static void SetPluggedCtrlrs(int count) { plugged = count; }

        internal static void Reset() { buttons.Reset(); axes.Clear(); plugged = 0; }

        internal static void BeginFrame() { buttons.BeginFrame(); }

        public static bool GetButton(XboxButton button) { return buttons.held.Contains(button); }
        public static bool GetButtonDown(XboxButton button) { return buttons.down.Contains(button); }
        public static float GetAxis(XboxAxis axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0f; }
        /// <summary>
        /// The count is only what the host last passed to SetPluggedCtrlrs, not the number of pads
        /// connected as in XboxCtrlrInput.
        /// </summary>
        public static int GetNumPluggedCtrlrs() { return plugged; }
    }
}
