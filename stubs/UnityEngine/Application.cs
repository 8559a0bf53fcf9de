// Part of the plain Unity stand-in: Application, SceneManager, Screen, Time, Random, Mathf and Debug.
namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName
        {
            get { return Engine.SceneName; }
        }

        // Inside a frame the load is carried out at the end of the frame; outside a frame at once.
        public static void LoadLevel(string name)
        {
            if (Engine.inFrame)
            {
                Engine.pendingLoad = name;
            }
            else
            {
                Engine.LoadScene(name);
            }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Engine.OpenedUrl = url;
        }
    }

    // Set by Engine.SetScreen; 800x480 landscape at first.
    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static ScreenOrientation orientation { get; internal set; }

        static Screen()
        {
            Engine.SetScreen(800, 480);
        }
    }

    // Advanced by Engine.Frame: 1/60 s a frame.
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // min inclusive, max exclusive; min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f)
        {
            return (float)System.Math.Sqrt(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.Add(message == null ? "Null" : message.ToString());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }
    }
}
