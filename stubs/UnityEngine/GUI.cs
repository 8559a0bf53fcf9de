// Part of the plain Unity stand-in: the immediate-mode GUI, recorded into Engine.GuiDraws instead of drawn.
using System.Globalization;

namespace UnityEngine
{
    public static class GUI
    {
        // Kept for the callers; not recorded.
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.GuiDraws.Add("texture " + Format(position) + " " + ((object)image != null ? image.name : ""));
        }

        public static void Label(Rect position, string text)
        {
            Engine.GuiDraws.Add("label " + Format(position) + " " + text);
        }

        static string Format(Rect r)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", r.x, r.y, r.width, r.height);
        }
    }
}
