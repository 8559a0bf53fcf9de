namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// An XNA colour (0-255 channels, opaque when made from r, g, b), held as the Unity colour that
    /// drawing uses. default(Color) is transparent black, as in XNA.
    /// </summary>
    public struct Color
    {
        private UnityEngine.Color unityColor;

        public Color(int r, int g, int b)
        {
            unityColor = new UnityEngine.Color(r / 255f, g / 255f, b / 255f, 1f);
        }

        public UnityEngine.Color UnityColor
        {
            get { return unityColor; }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color Yellow
        {
            get { return new Color(255, 255, 0); }
        }

        public static Color Blue
        {
            get { return new Color(0, 0, 255); }
        }

        public static Color Gray
        {
            get { return new Color(128, 128, 128); }
        }

        public static Color DarkGoldenrod
        {
            get { return new Color(184, 134, 11); }
        }
    }
}
