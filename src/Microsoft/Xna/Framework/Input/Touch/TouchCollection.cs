namespace Microsoft.Xna.Framework.Input.Touch
{
    /// <summary>
    /// The touches of one frame. TouchPanel gives an empty one (new TouchCollection()): touches
    /// are mapped to keys in Keyboard instead.
    /// </summary>
    public struct TouchCollection
    {
        private TouchLocation[] touches;
    }
}
