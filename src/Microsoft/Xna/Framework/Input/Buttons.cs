namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Game pad buttons. None is named: GamePadState reports no button down.
    /// </summary>
    public enum Buttons
    {
    }
}
