using UnityEngine;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A sound's clip, played by the game with AudioSource.PlayOneShot.
    /// </summary>
    public class SoundEffect
    {
        public SoundEffect(AudioClip clip)
        {
            Clip = clip;
        }

        public AudioClip Clip { get; private set; }
    }
}
