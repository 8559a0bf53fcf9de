/*
 * Works out one movement step for a rectangle, sliding along one axis when the full move is
 * blocked. The caller builds it with the map, current rectangle, direction and speed, calls Move,
 * then reads NewPosition and NewDirection. Move tries the whole direction, then only its x part,
 * then only its y part, skipping a part that is zero, and takes the first try whose four corners
 * all pass MapLoad.gMapState._map.MoveOK2 at the given height. Collision uses the global state's
 * map, so gMapState must be set. If every try fails, NewPosition keeps the copy of the starting
 * rectangle and NewDirection holds the last direction tried.
 */
using UnityEngine;

using Platformer;
using Microsoft.Xna.Framework;
using Vector2 = UnityEngine.Vector2;

namespace Platformer
{
    public class MoveSprite
    {
        private Map _map;
        private Rectangle _currentPos;
        private Rectangle _newPos;
        private Vector2 _direction;
        private Vector2 _newDirection;
        private float _speed;

        public MoveSprite(ref Map map, Rectangle CurrentPos, Vector2 Direction, float Speed)
        {
            _map = map;
            _currentPos = CurrentPos;
            _direction = Direction;
            _speed = Speed;
            _newPos = new Rectangle(_currentPos.X, _currentPos.Y, _currentPos.Width, _currentPos.Height);
        }

        /// <summary>
        /// Tests the four corners after a step in _newDirection, with the right and bottom corners
        /// taken at X + Width and Y + Height. Example: rectangle (100,50,16,16), direction (1,1),
        /// speed 2 checks (102,52), (118,52), (102,68) and (118,68).
        /// </summary>
        private bool OKToMove(int curheight)
        {
            Vector2 point1 = new Vector2(_currentPos.X, _currentPos.Y);
            Vector2 newPoint = NewPoint(point1);

            Vector2 point2 = new Vector2(_currentPos.X + _currentPos.Width, _currentPos.Y);
            Vector2 newPoint2 = NewPoint(point2);

            Vector2 point3 = new Vector2(_currentPos.X, _currentPos.Y + _currentPos.Height);
            Vector2 newPoint3 = NewPoint(point3);

            Vector2 point4 = new Vector2(_currentPos.X + _currentPos.Width, _currentPos.Y + _currentPos.Height);
            Vector2 newPoint4 = NewPoint(point4);

            int wblock1 = _map.wgetworldblock((int)newPoint.x, (int)newPoint.y);
            int wblock2 = _map.wgetworldblock((int)newPoint2.x, (int)newPoint2.y);
            int wblock3 = _map.wgetworldblock((int)newPoint3.x, (int)newPoint3.y);
            int wblock4 = _map.wgetworldblock((int)newPoint4.x, (int)newPoint4.y);

            if (
              MapLoad.gMapState._map.MoveOK2((int)newPoint.x, (int)newPoint.y, curheight) && MapLoad.gMapState._map.MoveOK2((int)newPoint2.x, (int)newPoint2.y, curheight) &&
              MapLoad.gMapState._map.MoveOK2((int)newPoint3.x, (int)newPoint3.y, curheight) && MapLoad.gMapState._map.MoveOK2((int)newPoint4.x, (int)newPoint4.y, curheight))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Move()
        {
            return Move(1);
        }
        /// <summary>
        /// Move() checks at height 1. _newDirection is set before each OKToMove call because
        /// NewPoint reads it, so the check and the stored position use the same trial direction.
        /// </summary>
        public bool Move(int curHeight)
        {
            _newDirection = new Vector2(_direction.x, _direction.y);
            if (OKToMove(curHeight))
            {
                Vector2 currentPoint = new Vector2(_currentPos.X, _currentPos.Y);
                Vector2 newPoint = NewPoint(currentPoint);
                _newPos = new Rectangle((int)newPoint.x, (int)newPoint.y, _currentPos.Width, _currentPos.Height);
                return true;
            }
            else
            {
                if (_direction.x != 0)
                {
                    _newDirection = new Vector2(_direction.x, 0);
                    if (OKToMove(curHeight))
                    {
                        Vector2 currentPoint = new Vector2(_currentPos.X, _currentPos.Y);
                        Vector2 newPoint = NewPoint(currentPoint);
                        _newPos = new Rectangle((int)newPoint.x, (int)newPoint.y, _currentPos.Width, _currentPos.Height);
                        return true;
                    }
                }

                if (_direction.y != 0)
                {
                    _newDirection = new Vector2(0, _direction.y);
                    if (OKToMove(curHeight))
                    {
                        Vector2 currentPoint = new Vector2(_currentPos.X, _currentPos.Y);
                        Vector2 newPoint = NewPoint(currentPoint);
                        _newPos = new Rectangle((int)newPoint.x, (int)newPoint.y, _currentPos.Width, _currentPos.Height);
                        return true;
                    }
                }
                return false;
            }
        }

        public Rectangle NewPosition
        {
            get
            {
                return _newPos;
            }
        }

        public Vector2 NewDirection
        {
            get
            {
                return _newDirection;
            }
        }

        /// <summary>
        /// Callers cast the result to int, which truncates: x 100 with speed 1.5 gives 101.5 and
        /// then 101.
        /// </summary>
        private Vector2 NewPoint(Vector2 currentPoint)
        {
            return new Vector2(currentPoint.x + (_newDirection.x * _speed), currentPoint.y + (_newDirection.y * _speed));
        }
    }
}
