namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Queues each draw into the device's DrawQueue at once, in screen pixels (y down, as Unity's
    /// GUI). Begin and End mark nothing: the game also draws without Begin (Playing mode) and
    /// nests Begin calls. Rotation, scale, effects and depth are ignored: an image is drawn at
    /// position - origin with the size of its source rectangle, stretched over it (32 of the 33
    /// calls pass scale 0, which XNA would draw as nothing).
    /// </summary>
    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color)
        {
            Draw(texture, position, sourceRectangle, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            if (GraphicsDevice.DrawQueue != null)
            {
                UnityEngine.Rect rect = new UnityEngine.Rect(position.X - origin.X, position.Y - origin.Y, sourceRectangle.Width, sourceRectangle.Height);
                GraphicsDevice.DrawQueue.AddTexture(rect, texture.UnityTexture, color.UnityColor);
            }
        }

        /// <summary>
        /// The text's box is taken as one font size wide per character and two font sizes high,
        /// room enough for the text without measuring it.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            if (GraphicsDevice.DrawQueue != null)
            {
                UnityEngine.Rect rect = new UnityEngine.Rect(position.X, position.Y, spriteFont.Size * text.Length, spriteFont.Size * 2);
                GraphicsDevice.DrawQueue.AddText(rect, text, color.UnityColor);
            }
        }
    }
}
