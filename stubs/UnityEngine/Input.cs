// A stand-in for the Unity engine: the screen, input fed by the host, and the GUI it records.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        RightArrow,
        LeftArrow,
        Escape
    }

    public static class Screen
    {
        public static int width
        {
            get { return 800; }
        }

        public static int height
        {
            get { return 800; }
        }
    }

    /// <summary>
    /// The host sets the mouse and presses buttons and keys; a press holds only for the next frame.
    /// </summary>
    public static class Input
    {
        /// <summary>
        /// In pixels, y up from the bottom of the screen.
        /// </summary>
        public static Vector3 mousePosition;

        private static readonly HashSet<int> buttonsDown = new HashSet<int>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void PressMouseButton(int button)
        {
            buttonsDown.Add(button);
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void Clear()
        {
            buttonsDown.Clear();
            keysDown.Clear();
        }
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleRight
    }

    public enum FontStyle
    {
        Bold
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// Draws nothing: it records each control of this frame as a line for the host to print.
    /// </summary>
    public static class GUI
    {
        public static readonly List<string> Drawn = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Drawn.Add("Label " + position + " \"" + text + "\" " + style.normal.textColor);
        }

        /// <summary>
        /// True when the left button went down this frame inside the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Drawn.Add("Button " + position + " \"" + text + "\" " + Color.white);
            float x = Input.mousePosition.x;
            float y = Screen.height - Input.mousePosition.y;
            return Input.GetMouseButtonDown(0) && x >= position.x && x < position.x + position.width &&
                y >= position.y && y < position.y + position.height;
        }
    }
}
