/*
 * Supplies an IEnumerator over a TouchLocation array, and a TouchLocation value that carries only
 * a touch state and compares equal by that state alone.
 */
using Microsoft.Xna.Framework;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public class TouchCollectionEnum : IEnumerator<TouchLocation>
    {
        //Enumerators are positioned before the first element
        //until the first MoveNext() call.
        public TouchLocation[] _touches;
        /// <summary>
        /// Starting at -1 makes the first MoveNext land on index 0.
        /// </summary>
        int position = -1;

        public TouchCollectionEnum(TouchLocation[] list)
        {
            _touches = list;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            position++;
            // Keeps incrementing past the end, so Current stays invalid until Reset is called.
            return (position < _touches.Length);
        }

        public void Reset()
        {
            position = -1;
        }

        public TouchLocation Current
        {
            get
            {
                // Reading before the first MoveNext or after the last element turns the array
                // bounds error into InvalidOperationException, as enumerators are expected to do.
                try
                {
                    return _touches[position];
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void Dispose()
        {
        }
    }
    
    
    
    public struct TouchLocation : IEquatable<TouchLocation>
    {
        public TouchLocationState State { get; set; }
        public bool Equals(TouchLocation touchLocation)
        {
            return State == touchLocation.State;
        }
    }
}
