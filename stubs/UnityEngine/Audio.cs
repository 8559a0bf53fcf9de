// Part of the plain Unity stand-in: AudioClip and AudioSource; nothing is heard, plays are recorded in Engine.Sounds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float clipLength;

        public float length
        {
            get { return clipLength; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing;

        public AudioClip clip;
        public bool loop;

        // True from Play until Stop or, when not looping, until the clip's length has passed in game time.
        public bool isPlaying
        {
            get { return playing && (object)clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            if ((object)clip == null)
            {
                return;
            }
            playing = true;
            startTime = Time.time;
            Engine.Sounds.Add("play " + clip.name);
        }

        public void Stop()
        {
            if (playing && (object)clip != null)
            {
                Engine.Sounds.Add("stop " + clip.name);
            }
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if ((object)clip != null)
            {
                Engine.Sounds.Add("oneshot " + clip.name);
            }
        }
    }
}
