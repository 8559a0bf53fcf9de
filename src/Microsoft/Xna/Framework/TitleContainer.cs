using System;
using System.IO;

namespace Microsoft.Xna.Framework
{
    public static class TitleContainer
    {
        /// <summary>
        /// Opens a file shipped with the game, by its path relative to the application's folder
        /// (the level files are Content/Levels/LEVEL{n}.txt).
        /// </summary>
        public static Stream OpenStream(string name)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, name));
        }
    }
}
