namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A Unity font with the pixel size the game sets before drawing (Size is not an XNA member).
    /// </summary>
    public class SpriteFont
    {
        public SpriteFont(UnityEngine.Font font)
        {
            Font = font;
        }

        public UnityEngine.Font Font { get; private set; }
        public int Size { get; set; }
    }
}
