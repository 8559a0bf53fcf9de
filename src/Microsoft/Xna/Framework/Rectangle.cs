namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An integer rectangle in pixels, y down: Left/Top is X/Y, Right/Bottom is one past the last
    /// pixel (X + Width, Y + Height).
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left
        {
            get { return X; }
        }

        public int Right
        {
            get { return X + Width; }
        }

        public int Top
        {
            get { return Y; }
        }

        public int Bottom
        {
            get { return Y + Height; }
        }
    }
}
