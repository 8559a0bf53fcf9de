/*
 * Touch source whose GetState reads no Unity input and just constructs a new TouchCollection on
 * each call.
 */
using UnityEngine;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public class TouchPanel 
    {
        public TouchPanel() { }

        internal static TouchCollection GetState() 
        {
            return new TouchCollection();
        }
    }
}
