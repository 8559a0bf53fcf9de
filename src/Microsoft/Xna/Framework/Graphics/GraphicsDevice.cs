namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The screen as the XNA code sees it: what is drawn on it goes into DrawQueue, which
    /// XNATest.OnGUI draws with Unity's GUI. The queue may be null (MapState makes a device only for
    /// its Viewport); then nothing drawn on the device is kept.
    /// </summary>
    public class GraphicsDevice
    {
        public GraphicsDevice(DrawQueue drawQueue)
        {
            DrawQueue = drawQueue;
        }

        public DrawQueue DrawQueue { get; private set; }

        /// <summary>
        /// The Unity screen's size, read on every call so it follows a turned screen.
        /// </summary>
        public Viewport Viewport
        {
            get
            {
                Viewport viewport = new Viewport();
                viewport.Width = UnityEngine.Screen.width;
                viewport.Height = UnityEngine.Screen.height;
                return viewport;
            }
        }

        /// <summary>
        /// Starts a new picture: drops what was queued. The colour is not painted, because under the
        /// queued draws lies what Unity's cameras render (the level in Playing mode).
        /// </summary>
        public void Clear(Color color)
        {
            if (DrawQueue != null)
            {
                DrawQueue.Clear();
            }
        }
    }
}
