namespace Platformer
{
    /// <summary>
    /// A reading of the accelerometer, as Accelerometer.GetState returns it.
    /// </summary>
    public struct AccelerometerState
    {
        public Microsoft.Xna.Framework.Vector3 Acceleration { get; private set; }

        public bool IsActive { get; private set; }

        public AccelerometerState(Microsoft.Xna.Framework.Vector3 acceleration, bool isActive)
            : this()
        {
            Acceleration = acceleration;
            IsActive = isActive;
        }
    }
}
