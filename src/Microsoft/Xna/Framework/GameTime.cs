using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The timing of one Game.Tick: the time since the previous frame, and whether the frame took
    /// longer than the game's target step.
    /// </summary>
    public class GameTime
    {
        public GameTime(TimeSpan elapsedGameTime, bool isRunningSlowly)
        {
            ElapsedGameTime = elapsedGameTime;
            IsRunningSlowly = isRunningSlowly;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
        public bool IsRunningSlowly { get; private set; }
    }
}
