// Stand-in for Unity's immediate-mode GUI: each frame's OnGUI labels, buttons and text fields are
// recorded for the host's screen; a button is true in the frame a click falls inside its rect.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        static readonly List<string> drawn = new List<string>();
        static Vector2? click;
        static string typed;

        /// <summary>Text the user types: the next text field drawn takes it.</summary>
        public static void Type(string text) { typed = text; }

        /// <summary>What OnGUI drew in the last frame, one line an element.</summary>
        public static IReadOnlyList<string> Drawn { get { return drawn.ToArray(); } }

        internal static void Frame()
        {
            drawn.Clear();
            click = Input.GetMouseButtonDown(0) ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : (Vector2?)null;
            Engine.CallOnGUI();
        }
        public static void Label(Rect position, string text) { drawn.Add("label " + position + " " + text); }
        public static bool Button(Rect position, string text)
        {
            drawn.Add("button " + position + " " + text);
            return click.HasValue && position.Contains(click.Value);
        }
        public static string TextField(Rect position, string text, int maxLength)
        {
            if (typed != null) { text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed; typed = null; }
            drawn.Add("textfield " + position + " " + text);
            return text;
        }
    }
}
