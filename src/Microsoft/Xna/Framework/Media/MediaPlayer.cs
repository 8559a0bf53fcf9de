using UnityEngine;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Plays one song at a time on a single AudioSource, on a GameObject kept across scene loads so
    /// the music goes on when the level changes.
    /// </summary>
    public static class MediaPlayer
    {
        private static AudioSource source;

        /// <summary>
        /// Read by Play: the song then loops until Stop or the next Play.
        /// </summary>
        public static bool IsRepeating { get; set; }

        public static void Play(Song song)
        {
            if (source == null)
            {
                GameObject player = new GameObject("MediaPlayer");
                Object.DontDestroyOnLoad(player);
                source = player.AddComponent<AudioSource>();
            }
            source.clip = song.Clip;
            source.loop = IsRepeating;
            source.Play();
        }

        public static void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
