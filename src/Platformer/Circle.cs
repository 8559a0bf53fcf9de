using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Platformer
{
    struct Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle(Vector2 position, float radius)
        {
            Center = position;
            Radius = radius;
        }

        /// <summary>
        /// Clamps the centre onto the rectangle to find its nearest point, then compares squared
        /// distances so no square root is needed.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            // Find the closest point to the circle within the rectangle
            Vector2 closestPointInRectangle = new Vector2(MathHelper.Clamp(this.Center.X, rectangle.Left, rectangle.Right), 
                                                          MathHelper.Clamp(this.Center.Y, rectangle.Top, rectangle.Bottom));

            // Calculate the distance between the circle's center and this closest point
            Vector2 direction = this.Center - closestPointInRectangle;

            // If the distance between the center of the circle and the closest point 
            // in the rectangle is less than the radius of the circle, collision is detected
            float distanceSquared = direction.LengthSquared();
            return (distanceSquared < this.Radius * this.Radius) ;
        }
    }
}
