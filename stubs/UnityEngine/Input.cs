// Part of the plain Unity stand-in: Input, Touch, KeyCode and TouchScreenKeyboard, fed by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static Vector3 mousePos;
        internal static Touch[] touchList = new Touch[0];

        public static bool multiTouchEnabled = true;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        // Only "Fire1" is mapped: mouse button 0.
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && GetMouseButtonDown(0);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return buttonName == "Fire1" && GetMouseButtonUp(0);
        }

        // Pixels, y up from the bottom of the screen.
        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }
    }

    // fingerId: the touch's index in Engine.SetTouches.
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    // Unity's values; the letters are contiguous.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // Open gives a keyboard whose text and done the host sets with Engine.TypeText.
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;

        public string text;
        public bool done;

        public static TouchScreenKeyboard Open(string text)
        {
            last = new TouchScreenKeyboard();
            last.text = text;
            return last;
        }
    }
}
