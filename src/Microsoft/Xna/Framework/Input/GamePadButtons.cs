namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The buttons of a game pad state; there is no game pad, so it holds nothing.
    /// </summary>
    public struct GamePadButtons
    {
    }
}
