/*
 * Limits a float value to a given range.
 */
namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        /// <summary>
        /// Keeps value within [min, max].
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            // max is tested first, so if min > max, Clamp(5, 10, 3) gives 3.
            if (value > max)
            {
                return max;
            }
            if (value < min)
            {
                return min;
            }
            return value;
        }
    }
}
