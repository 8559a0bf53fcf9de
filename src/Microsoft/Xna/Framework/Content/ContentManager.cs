using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads the game's assets from Unity's Resources. The asset names are Resources paths
    /// ("MainScreen/gameover", "Sounds/Music", "Fonts/Hud"), so RootDirectory is kept but not put
    /// in front of them: the Resources folders are the content root. A missing asset gives a
    /// wrapper around null, as Resources.Load gives null.
    /// </summary>
    public class ContentManager
    {
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (typeof(T) == typeof(Texture2D))
            {
                asset = new Texture2D(UnityEngine.Resources.Load<UnityEngine.Texture2D>(assetName));
            }
            else if (typeof(T) == typeof(Song))
            {
                Song song = new Song();
                song.Clip = UnityEngine.Resources.Load<UnityEngine.AudioClip>(assetName);
                asset = song;
            }
            else if (typeof(T) == typeof(SoundEffect))
            {
                asset = new SoundEffect(UnityEngine.Resources.Load<UnityEngine.AudioClip>(assetName));
            }
            else if (typeof(T) == typeof(SpriteFont))
            {
                asset = new SpriteFont(UnityEngine.Resources.Load<UnityEngine.Font>(assetName));
            }
            else
            {
                throw new NotSupportedException("No loader for " + typeof(T).Name + " (" + assetName + ")");
            }
            return (T)asset;
        }
    }
}
