namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only ever created empty, as the zero acceleration that Accelerometer.GetState reports.
    /// </summary>
    public struct Vector3
    {
    }
}
