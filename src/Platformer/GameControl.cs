/*
 * Turns keyboard, mouse, touch and virtual-joystick input into direction and fire flags. GetState
 * overwrites the keyboard flags on every call and, while playing, ORs in the joystick and, with no
 * on-screen stick enabled, the touch and mouse zones; Back is never reset here and is set by
 * Exit.OnClick.
 */
using System.Linq;

using Microsoft.Xna.Framework;

using UnityEngine;

namespace Platformer
{
    /// <summary>
    /// Collects the player's input from the keyboard and the virtual joystick.
    /// </summary>
    public class GameControl
    {

        public bool Escape;
        public bool Back;
        public bool Space;
        public bool Up;
        public bool Down;
        public bool Left;
        public bool Right;
        public bool MouseDown;

        public GameControl()
        {
        }
        /// <summary>
        /// Reads the keyboard and, while playing, the virtual joystick.
        /// </summary>
        public void GetState(bool isPlaying)
        {
            // These keyboard reads replace last frame's values, so the joystick and touch checks
            // below can only add presses.
            Escape = Input.GetKey(KeyCode.Escape);
            Space = Input.GetKey(KeyCode.Space);
            Up = Input.GetKey(KeyCode.UpArrow);
            Down = Input.GetKey(KeyCode.DownArrow);
            Left = Input.GetKey(KeyCode.LeftArrow);
            Right = Input.GetKey(KeyCode.RightArrow);
            MouseDown = Input.GetMouseButton(0);

            if (isPlaying == true)
            {
                SetKeyStatesJoy();
                // With no on-screen stick chosen, held touches and the held mouse button press
                // the keys of their touch zones.
                if (!VirtualJoystickRegion.VJEnabled && !VirtualJoystickRegion.VJFollow)
                {
                    foreach (var touch in Input.touches)
                    {
                        SetKeyStates(touch.position.x, touch.position.y);
                    }
                    if (MouseDown)
                    {
                        SetKeyStates(Input.mousePosition.x, Input.mousePosition.y);
                    }
                }
            }
        }

        /// <summary>
        /// Left half of the screen fires; on the right half, width 1200 gives Right past 1100 and
        /// Left below about 1067, with nothing in between, and height 800 gives Up above 100 and
        /// Down below 50, counted from the bottom.
        /// </summary>
        private void SetKeyStates(float x, float y)
        {

            if (x < (UnityEngine.Camera.main.pixelWidth / 2.0f))
            {
                Space = true;
            }
            else
            {
                if (x > Camera.main.pixelWidth - Camera.main.pixelWidth / 12.0f)
                {
                    Right = true;
                }
                else if (x < Camera.main.pixelWidth - Camera.main.pixelWidth / 18.0f * 2)
                {
                    Left = true;
                }

                if (y > Camera.main.pixelHeight / 16.0f * 2)
                {
                    Up = true;
                }
                if (y < Camera.main.pixelHeight / 16.0f)
                {
                    Down = true;
                }

            }
        }

        /// <summary>
        /// Fire sets Space; a stick axis counts only beyond 0.8 either way, and both axes can set
        /// flags at once, giving diagonals.
        /// </summary>
        private void SetKeyStatesJoy()
        {
            if (VirtualJoystickRegion.Fire == true)
            {
                Space = true;
            }
            var x = VirtualJoystickRegion.VJRnormals.x;
            var y = VirtualJoystickRegion.VJRnormals.y;
            var threshold = 0.8f;

            if (x > threshold)
            {
                Right = true;
            }
            else if (x < -threshold)
            {
                Left = true;
            }


            if (y > threshold)
            {
                Up = true;
            }

            if (y < -threshold)
            {
                Down = true;
            }


        }
    }

}
