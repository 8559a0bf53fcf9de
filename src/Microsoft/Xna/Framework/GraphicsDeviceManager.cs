using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Makes the game's GraphicsDevice, with the DrawQueue that XNATest draws each frame.
    /// </summary>
    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            GraphicsDevice = new GraphicsDevice(new DrawQueue());
            game.GraphicsDevice = GraphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }
    }
}
