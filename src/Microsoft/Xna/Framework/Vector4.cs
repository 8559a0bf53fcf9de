namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Named only by IPackedVector in Xna.cs; nothing packs or unpacks one.
    /// </summary>
    public struct Vector4
    {
    }
}
