using UnityEngine;

namespace Microsoft.Xna.Framework.Input 
{
    //basically useless for xbox controller, as there are no buttons and no thumb sticks.
    public static class GamePad 
	{
        
        /// <summary>
        /// Returns a fresh default state for any player index; IsButtonDown on it always reports
        /// false.
        /// </summary>
        internal static GamePadState GetState(PlayerIndex playerIndex) 
		{
            return new GamePadState();
        }
    }

    public class GamePadState 
	{
        public GamePadState() { }

        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
        public GamePadButtons Buttons { get { return new GamePadButtons(); } }

        internal bool IsButtonDown(Buttons buttons) 
		{
            return false;
        }
    }
}
