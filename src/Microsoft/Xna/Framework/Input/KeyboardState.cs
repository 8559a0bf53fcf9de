namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The keys held in one frame, indexed by Keys value.
    /// </summary>
    public struct KeyboardState
    {
        private bool[] keyStates;

        public KeyboardState(bool[] keyStates)
        {
            this.keyStates = keyStates;
        }
    }
}
