/*
 * Builds a keyboard snapshot for the game from Unity input. A static table maps each supported
 * Keys index to a Unity KeyCode, and GetState polls every slot of that table into a 256-entry
 * array. Touches and a held Fire1 button then add extra key presses through SetKeyStates, which
 * splits the screen into zones, so taps drive the same key checks as real keys. The result is
 * wrapped in a KeyboardState, and MouseDown carries the Fire1 hold between calls.
 */
using System;
using UnityEngine;
using System.Linq;

namespace Microsoft.Xna.Framework.Input 
{
    public static class Keyboard
    {
        /// <summary>
        /// Indexed by the integer value of Keys; slots not filled in the static constructor keep
        /// the enum's default value of 0.
        /// </summary>
        static KeyCode[] keyMapping;
        /// <summary>
        /// Stays true from the frame Fire1 goes down until the frame it goes up, so a held button
        /// keeps adding touch-zone keys on every call.
        /// </summary>
        private static bool MouseDown;
        static Keyboard() 
        {
            // The size of 256 means every Keys value mapped below must be under 256, or its
            // assignment throws.
            keyMapping = new KeyCode[256];
            keyMapping[(int)Keys.A] = KeyCode.A;
            keyMapping[(int)Keys.B] = KeyCode.B;
            keyMapping[(int)Keys.C] = KeyCode.C;
            keyMapping[(int)Keys.D] = KeyCode.D;
            keyMapping[(int)Keys.E] = KeyCode.E;
            keyMapping[(int)Keys.F] = KeyCode.F;

            keyMapping[(int)Keys.G] = KeyCode.G;
            keyMapping[(int)Keys.H] = KeyCode.H;
            keyMapping[(int)Keys.I] = KeyCode.I;
            keyMapping[(int)Keys.J] = KeyCode.J;
            keyMapping[(int)Keys.K] = KeyCode.K;
            keyMapping[(int)Keys.L] = KeyCode.L;
            keyMapping[(int)Keys.M] = KeyCode.M;
            keyMapping[(int)Keys.N] = KeyCode.N;
            keyMapping[(int)Keys.O] = KeyCode.O;
            keyMapping[(int)Keys.P] = KeyCode.P;
            keyMapping[(int)Keys.Q] = KeyCode.Q;
            keyMapping[(int)Keys.R] = KeyCode.R;
            keyMapping[(int)Keys.S] = KeyCode.S;
            keyMapping[(int)Keys.T] = KeyCode.T;
            keyMapping[(int)Keys.U] = KeyCode.U;
            keyMapping[(int)Keys.V] = KeyCode.V;
            keyMapping[(int)Keys.W] = KeyCode.W;
            keyMapping[(int)Keys.X] = KeyCode.X;
            keyMapping[(int)Keys.Y] = KeyCode.Y;
            keyMapping[(int)Keys.Z] = KeyCode.Z;

            keyMapping[(int)Keys.D0] = KeyCode.Alpha0;
            keyMapping[(int)Keys.D1] = KeyCode.Alpha1;
            keyMapping[(int)Keys.D2] = KeyCode.Alpha2;
            keyMapping[(int)Keys.D3] = KeyCode.Alpha3;
            keyMapping[(int)Keys.D4] = KeyCode.Alpha4;
            keyMapping[(int)Keys.D5] = KeyCode.Alpha5;
            keyMapping[(int)Keys.D6] = KeyCode.Alpha6;
            keyMapping[(int)Keys.D7] = KeyCode.Alpha7;
            keyMapping[(int)Keys.D8] = KeyCode.Alpha8;
            keyMapping[(int)Keys.D9] = KeyCode.Alpha9;

            keyMapping[(int)Keys.Enter] = KeyCode.Return;
            keyMapping[(int)Keys.Delete] = KeyCode.Delete;
            keyMapping[(int)Keys.Space] = KeyCode.Space;
            keyMapping[(int)Keys.Left] = KeyCode.LeftArrow;
            keyMapping[(int)Keys.Right] = KeyCode.RightArrow;
            keyMapping[(int)Keys.Up] = KeyCode.UpArrow;

            keyMapping[(int)Keys.Down] = KeyCode.DownArrow;
            keyMapping[(int)Keys.Escape] = KeyCode.Escape;
        }

		internal static KeyboardState GetState() 
        {
            // Same size as keyMapping, so index i means the same Keys value in both arrays.
            bool[] keyStates = new bool[256];
            // read states
            for (int i = 0; i < keyStates.Length; i++) 
            {
                keyStates[i] = UnityEngine.Input.GetKey(keyMapping[i]);
            }

            if (UnityEngine.Input.GetButtonDown("Fire1"))
            {
                MouseDown = true;
            }

            // Checked after the down test, so a press and a release seen in the same frame leave
            // MouseDown false.
            if (UnityEngine.Input.GetButtonUp("Fire1"))
            {
                MouseDown = false;
            }

            // Each active touch adds its own keys, and zones from several touches combine, since
            // SetKeyStates never clears a key.
            if (UnityEngine.Input.multiTouchEnabled)
            {
                for (int i = 0; i < UnityEngine.Input.touches.Count(); i++)
                {
                    SetKeyStates(ref keyStates, UnityEngine.Input.touches[i].position.x, UnityEngine.Input.touches[i].position.y);
                }
            }
            if (MouseDown)
            {
                SetKeyStates(ref keyStates, UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            }
            
            return new KeyboardState(keyStates);
        }

        /// <summary>
        /// Example with a 1200 x 800 camera: x &lt; 600 gives Space. Otherwise x &gt; 1100 gives
        /// Right, 900 &lt; x &lt; 1000 gives Left, and 1000 to 1100 gives no horizontal key.
        /// Independently of that, y &gt; 200 gives Up and y &lt; 100 gives Down, with Unity screen
        /// y counted from the bottom.
        /// </summary>
        internal static void SetKeyStates(ref bool[] keyStates, float x, float y)
        {
            if (x < Camera.main.pixelWidth/2f)
            {
                keyStates[(int)Keys.Space] = true;


            }
            else
            {
                if (x > (Camera.main.pixelWidth - (Camera.main.pixelWidth / 12f)))
                {
                    keyStates[(int)Keys.Right] = true;
                }
                else if (x > (Camera.main.pixelWidth - ((Camera.main.pixelWidth / 12f)*3)) && x < (Camera.main.pixelWidth - ((Camera.main.pixelWidth / 12f)*2)))
                {
                    keyStates[(int)Keys.Left] = true;
                }
                if (y > (Camera.main.pixelHeight / 8f)*2)
                {
                    keyStates[(int)Keys.Up] = true;
                }
                if (y < (Camera.main.pixelHeight / 8f))
                {
                    keyStates[(int)Keys.Down] = true;
                }
            }
            
        }

    }
}
