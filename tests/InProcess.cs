using System;
using System.IO;
using Platformer;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Base of the tests that drive the Unity stand-in in this process: a fresh engine, PlayerPrefs in a
    /// temp file of the test's own, and the statics the game's rules touch put back afterwards.
    /// No PlatformerGame is ever created here (one a process); the game runs in the host's process.
    /// </summary>
    public abstract class InProcess : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
        readonly bool vjRight = VirtualJoystickRegion.VJRight;
        readonly bool vjFollow = VirtualJoystickRegion.VJFollow;
        readonly bool vjEnabled = VirtualJoystickRegion.VJEnabled;
        readonly bool musicOn = Settings.MusicOn;
        readonly bool soundfx = Settings.Soundfx;
        readonly int zoom = Settings.Zoom;
        readonly int gfx = Settings.Gfx;
        readonly PlatformerGame.GameMode mode = PlatformerGame._gameMode;

        protected InProcess()
        {
            Directory.CreateDirectory(dir);
            Engine.Reset();
            PlayerPrefs.FilePath = Path.Combine(dir, "prefs.txt");
        }

        protected static void SetPrefs(params object[] keyValues)
        {
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                if (keyValues[i + 1] is int)
                {
                    PlayerPrefs.SetInt((string)keyValues[i], (int)keyValues[i + 1]);
                }
                else
                {
                    PlayerPrefs.SetString((string)keyValues[i], (string)keyValues[i + 1]);
                }
            }
        }

        public void Dispose()
        {
            Engine.Reset();
            PlayerPrefs.FilePath = null;
            MapLoad.gMapState = null;
            VirtualJoystickRegion.VJRight = vjRight;
            VirtualJoystickRegion.VJFollow = vjFollow;
            VirtualJoystickRegion.VJEnabled = vjEnabled;
            Settings.MusicOn = musicOn;
            Settings.Soundfx = soundfx;
            Settings.Zoom = zoom;
            Settings.Gfx = gfx;
            PlatformerGame._gameMode = mode;
            AdMobAndroid.Reset();
            Directory.Delete(dir, true);
        }
    }
}
