// Stand-in for the Unity engine's keyboard input (Input, KeyCode). The virtual buttons and axes come from
// ProjectSettings/InputManager.asset, copied beside the build output. Press/Release/SetJoystickNames
// are the host side: a key pressed is held from the next frame on and is "down" in that first frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Home = 278, End, PageUp, PageDown,
        F1 = 282,
        Numlock = 300, CapsLock, RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightApple = 309, RightCommand = 1309, LeftApple = 310, LeftCommand = 1310,
    }

    /// <summary>The host's presses and releases, carried out when a frame begins: a button is held from
    /// then on and down in that frame only. The keyboard's Input and the pad's XCI keep one each.</summary>
    internal class Buttons<T>
    {
        readonly List<KeyValuePair<T, bool>> changes = new List<KeyValuePair<T, bool>>();
        internal readonly HashSet<T> held = new HashSet<T>(), down = new HashSet<T>();

        internal void Change(T button, bool pressed) { changes.Add(new KeyValuePair<T, bool>(button, pressed)); }
        internal void Reset() { held.Clear(); down.Clear(); changes.Clear(); }

        internal void BeginFrame()
        {
            down.Clear();
            foreach (var change in changes)
                if (!change.Value) held.Remove(change.Key);
                else if (held.Add(change.Key)) down.Add(change.Key);
            changes.Clear();
        }
    }

    public static class Input
    {
        static readonly Buttons<KeyCode> keys = new Buttons<KeyCode>();
        static readonly HashSet<KeyCode> held = keys.held, down = keys.down;
        static string[] joystickNames = new string[0];
        static Dictionary<string, KeyValuePair<KeyCode[], KeyCode[]>> axes;

        public static string inputString { get; private set; } = "";
        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static void Press(KeyCode key) { keys.Change(key, true); }
        public static void Release(KeyCode key) { keys.Change(key, false); }
        public static void SetJoystickNames(params string[] names) { joystickNames = names; }

        internal static void Reset() { keys.Reset(); inputString = ""; joystickNames = new string[0]; }

        internal static void BeginFrame()
        {
            keys.BeginFrame();
            inputString = string.Concat(down.Select(Character));
        }

        /// <summary>
        /// Unlike Unity, whose inputString also carries backspace and return characters, this stub
        /// gives lowercase letters, digits and space only, so those keys add nothing to
        /// inputString.
        /// </summary>
        static string Character(KeyCode k)
        {
            if (k >= KeyCode.A && k <= KeyCode.Z) return ((char)k).ToString();
            if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((char)k).ToString();
            if (k == KeyCode.Space) return " ";
            return "";
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Always false here, unlike Unity, which reports mouse button presses.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static string[] GetJoystickNames() { return joystickNames; }

        public static bool GetButton(string buttonName) { return Axis(buttonName).Key.Any(held.Contains); }
        public static bool GetButtonDown(string buttonName) { return Axis(buttonName).Key.Any(down.Contains); }

        public static float GetAxis(string axisName)
        {
            var axis = Axis(axisName);
            // Jumps straight to -1, 0 or 1, unlike Unity, which eases keyboard axes toward the
            // target by their sensitivity and gravity settings.
            return (axis.Key.Any(held.Contains) ? 1f : 0f) - (axis.Value.Any(held.Contains) ? 1f : 0f);
        }

        static KeyValuePair<KeyCode[], KeyCode[]> Axis(string name)
        {
            if (axes == null) axes = ReadInputManager(Path.Combine(AppContext.BaseDirectory, "InputManager.asset"));
            KeyValuePair<KeyCode[], KeyCode[]> axis;
            if (!axes.TryGetValue(name, out axis)) throw new ArgumentException("Input Axis " + name + " is not setup.");
            return axis;
        }

        /// <summary>Reads the axes of the engine's InputManager.asset: name, positive and negative keys.</summary>
        static Dictionary<string, KeyValuePair<KeyCode[], KeyCode[]>> ReadInputManager(string path)
        {
            var result = new Dictionary<string, KeyValuePair<KeyCode[], KeyCode[]>>();
            string current = null;
            var fields = new Dictionary<string, string>();
            Action flush = () =>
            {
                if (current == null) return;
                Func<string, KeyCode[]> keys = f => new[] { f, "alt" + char.ToUpper(f[0]) + f.Substring(1) }
                    .Select(n => fields.TryGetValue(n, out var v) ? KeyFromName(v) : KeyCode.None).Where(k => k != KeyCode.None).ToArray();
                // A later axis of the same name replaces the earlier one here, where Unity
                // combines them.
                result[current] = new KeyValuePair<KeyCode[], KeyCode[]>(keys("positiveButton"), keys("negativeButton"));
            };
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("- ")) { flush(); current = null; fields.Clear(); line = line.Substring(2); }
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string key = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
                if (key == "m_Name") current = value; else fields[key] = value;
            }
            flush();
            return result;
        }

        static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "": return KeyCode.None;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "return": return KeyCode.Return;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
            }
            KeyCode k;
            // Unity names with a space, such as "left shift", fail to parse here and are dropped
            // as KeyCode.None, while Unity accepts them.
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }
    }
}
