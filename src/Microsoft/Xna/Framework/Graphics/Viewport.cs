namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The size of the drawing area in pixels.
    /// </summary>
    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
