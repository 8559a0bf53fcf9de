/*
 * Moves a fireball across the map a fixed number of pixels per frame for a limited number of
 * frames. It turns or reverses on two special tiles, stops and is held on force tiles, breaks webs
 * in its path, and hurts the wizard when it touches it at the same height. StartBall resets it to
 * its start point and sets the per-frame velocity, and Update then runs each frame, reading and
 * writing tiles through the shared MapLoad.gMapState map. While the ball is held in state 2,
 * Update does nothing more, and ForceKill steps the ball one tile along the force direction
 * instead. Setting wobject_on creates, moves, shows or hides the single GameObject the ball owns,
 * and Reset destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Platformer
{
    /// <summary>
    /// Fireball that moves by a fixed step each frame, redirects off tiles Force4, Force1, Force3 and Force2,
    /// clears webs and hurts the player on contact. wobject_on 1 means flying, 2 means locked onto
    /// a barrier tile, 0 means hidden.
    /// </summary>
    [Serializable]
    public class SimpleBall
    {
        public Vector2 mapPosition;
        public Vector2 ordMapPosition;
        public Vector2 direction;
        public float _speed;
        /// <summary>
        /// fx and fy are the per-frame velocity in pixels. StartBall sets them from its direction
        /// argument and _speed, and in Update only the Special2 and Special3 tiles change them.
        /// </summary>
        private float fx, fy;
        private int lv;
        /// <summary>
        /// Sprite frame index. StartBall sets it to 79 and Update cycles it from 79 to 82.
        /// </summary>
        public int wobject_num;
        public GameObject _go;
        public Transform _trans;
        public int _wobject_on;
        /// <summary>
        /// A quarter tile. Update probes the deflecting tile this far in from the ball's next
        /// corner, so with tileSize 32 the probe sits 8 pixels in on each axis.
        /// </summary>
        private int _ballSize;
        private Microsoft.Xna.Framework.Rectangle _rect = new Microsoft.Xna.Framework.Rectangle();
        public float height = 1.0f;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;
        /// <summary>
        /// Frames the ball has left to fly. StartBall sets 20, and Update hides the ball when this
        /// drops below 1.
        /// </summary>
        private int framesLeft;
        private Microsoft.Xna.Framework.Vector2 acidsel;
        private List<Fire> _fires;

        public SimpleBall()
        {
            // Three times the shared game speed; with a game speed of 2, the ball moves 6 pixels
            // per frame along each axis it travels.
            _speed = GameScreen.speed * 3;
            _ballSize = tileSize / 4;
        }

        public SimpleBall(Vector2 startPos)
        {
            mapPosition = startPos;
            // A separate copy of the start point, which StartBall returns the ball to each time it
            // is fired.
            ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed * 3;
            _ballSize = tileSize / 4;
        }

        public int wobject_on
        {
            get { return _wobject_on; }
            // Value 1 makes sure a sprite exists at mapPosition and shows it. Any other value
            // hides an existing sprite, and creates nothing when there is none.
            set
            {
                _wobject_on = value;
                if (_go != null)
                {
                    if (value == 1)
                    {
                        CreateFireSprite();
                    }
                    else
                    {
                        _go.SetActive(false);
                    }
                }
                else
                {
                    if (value == 1)
                    {
                        CreateFireSprite();
                    }
                }
            }
        }

        public int tileSize
        {
            get { return GameScreen.tileSize; }
        }

        public void StartBall(Vector2 direction, float height)
        {
            this.height = height;
            // The position is reset before wobject_on is set below, because setting it to 1 places
            // the sprite at mapPosition.
            mapPosition = new Vector2(ordMapPosition.x, ordMapPosition.y);
            _speed = GameScreen.speed * 3;
            // The direction parameter only scales the speed into fx and fy, and the direction
            // field is left unchanged. For example, direction (0, -1) with _speed 6 gives fx 0 and
            // fy -6.
            fx = direction.x * _speed;
            fy = direction.y * _speed;
            wobject_on = 1;
            wobject_num = 79;
            // Update decrements this once per moving frame, so the ball is hidden on its twentieth
            // moving Update.
            framesLeft = 20;
        }

        public void Update()
        {
            // oldFx keeps the old x velocity, because the Special2 turn below overwrites fx before it
            // reads the old value.
            float oldFx = fx;
            float ty = fy;
            // The cast truncates toward zero, so any fraction of position plus velocity is lost
            // each frame; for example 10.0 plus 2.5 gives 12.
            int nextX = (int)(mapPosition.x + fx);
            int nextY = (int)(mapPosition.y + fy);
            int deflectorTile = MapLoad.gMapState._map.wgetworldblock(nextX + _ballSize, nextY + _ballSize);
            wobject_num++;
            // The frame runs 80, 81, 82 and then wraps back to 79 instead of reaching 83.
            wobject_num = wobject_num > 82 ? 79 : wobject_num;
            // A held ball stays where it is and its lifetime does not run down, because the early
            // return skips both the move and the countdown. Once the ball is in state 2, this
            // returns true every frame until wobject_on changes.
            if (holdOnForceTile(nextX, nextY)) return;
            // When a web at the next position is destroyed, the ball spends that frame in place
            // and keeps its remaining lifetime.
            if (destroyWeb(nextX, nextY)) return;
            // A blocked next position hides the ball, but the rest of Update still runs, so the
            // ball is still moved, checked against the wizard and counted down.
            if (!MapLoad.gMapState._map.MoveOKFly(nextX, nextY, (int)height) && wobject_on != 2)
            {
                wobject_on = 0;
            }
            // Special2 turns the velocity by a quarter turn, (fx, fy) becoming (fy, -fx). For
            // example (3, 0) becomes (0, -3).
            if (deflectorTile == (int)Map.tileType.Special2)
            {
                fx = fy;
                fy = oldFx * -1;
                nextX = nextX + (int)fx;
                nextY = nextY + (int)fy;
            }
            // Special3 reverses the ball, and the extra step moves it back out of the tile at once.
            if (deflectorTile == (int)Map.tileType.Special3)
            {
                fx = fx * -1;
                fy = fy * -1;
                nextX = nextX + (int)fx;
                nextY = nextY + (int)fy;
            }
            // The new position includes any extra step from Special2 or Special3, so a turned ball
            // moves one step before the turn and one step after it in the same frame.
            mapPosition.x = nextX;
            mapPosition.y = nextY;
            // The contact check uses the position after any turn step, and the ball's full-tile
            // Rect rather than its quarter-tile probe point.
            if (soverlap())
            {
                wobject_on = 0;
                MapLoad.gMapState._wizard.Hit(2);
            }
            framesLeft = framesLeft - 1;
            if (framesLeft < 1)
            {
                wobject_on = 0;
                return;
            }
        }

        private bool destroyWeb(int x, int y)
        {
            int tile = MapLoad.gMapState._map.wgetworldblock(x, y);
            if (tile == (int)Map.tileType.Web)
            {
                if (MapLoad.gMapState._map.DestroyWeb(x, y, height))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true while the ball is held in state 2, which the ball enters when it reaches
        /// one of tiles Force4, Force1, Force3 or Force2 at height 1. It then sets a unit direction, moves one tile
        /// per step and snaps to the centre of that tile.
        /// </summary>
        private bool holdOnForceTile(int x, int y)
        {
            int tile = MapLoad.gMapState._map.wgetworldblock(x, y);
            // Force tiles only catch a ball at height 1. At other heights, the return below is
            // true only if the ball was already held.
            if (height == 1)
            {
                if (tile == (int)Map.tileType.Force4)
                {
                    direction.x = 0;
                    direction.y = 1;
                    // A speed of one whole tile makes each ForceKill call advance exactly one tile
                    // along direction.
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(x, y));
                    wobject_on = 2;
                }
                if (tile == (int)Map.tileType.Force1)
                {
                    direction.x = 1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(x, y));
                    wobject_on = 2;
                }
                if (tile == (int)Map.tileType.Force3)
                {
                    direction.x = 0;
                    direction.y = -1;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(x, y));
                    wobject_on = 2;
                }
                if (tile == (int)Map.tileType.Force2)
                {
                    direction.x = -1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(x, y));
                    wobject_on = 2;
                }
            }
            // This is also true for a ball held on an earlier frame, whatever tile is now under
            // it.
            return wobject_on == 2;
        }

        private bool soverlap()
        {
            // Heights are compared for exact equality first, so a ball and wizard at different
            // heights never overlap here.
            if (MapLoad.gMapState._wizard.height != height) return false;
            return PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, Rect);
        }

        public void SetMapPosition(Vector2 newMapPosition)
        {
            var offset = tileSize / 2;
            // The argument is a centre point and mapPosition is a top-left corner, so half a tile
            // is subtracted; with tileSize 32, centre (80, 48) becomes (64, 32).
            mapPosition = new Vector2(newMapPosition.x - offset, newMapPosition.y - offset);
        }

        public void SetMapPositionMiddle(Vector2 newMapPosition)
        {
            // Integer division snaps to the tile that holds the point, then half a tile is added
            // to reach its centre. With tileSize 32, x 70 gives 2 * 32 + 16 = 80, which
            // SetMapPosition turns back into the tile corner 64. The cast truncates toward zero,
            // so small negative coordinates snap to tile 0.
            int xMap = (int)(newMapPosition.x / GameScreen.tileSize) * GameScreen.tileSize + GameScreen.tileSize / 2;
            int yMap = (int)(newMapPosition.y / GameScreen.tileSize) * GameScreen.tileSize + GameScreen.tileSize / 2;
            SetMapPosition(new Vector2(xMap, yMap));
        }

        private Vector2 NewPosition(Vector2 direction, float speed)
        {
            Vector2 newPos = new Vector2();
            // Moves by direction times speed on each axis. ForceKill calls this through UpdatePos
            // with the unit direction and tile-sized speed set by holdOnForceTile.
            newPos.x = mapPosition.x + direction.x * speed;
            newPos.y = mapPosition.y + direction.y * speed;
            return newPos;
        }

        private void UpdatePos(Vector2 direction, float speed)
        {
            Vector2 newPos = new Vector2();
            newPos = NewPosition(direction, speed);
            mapPosition = newPos;
        }

        private int GetCurrentTile(int x, int y)
        {
            return MapLoad.gMapState._map.wgetworldblock(x, y);
        }

        private void SetCurrentTile(int x, int y, int tile)
        {
            MapLoad.gMapState._map.wputworldblock(x, y, tile);
            MapLoad.gMapState._map.Update(x, y);
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            // The batch is not used. The transform is moved to mapPosition with height - 1 as the
            // layer argument, which is 0 at the default height of 1.
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height - 1);
        }

        public Microsoft.Xna.Framework.Rectangle Rect
        {
            get
            { 
                // The same Rectangle field is refilled on each read; Rectangle is a struct, so
                // callers receive a copy.
                _rect.X = (int)mapPosition.x;
                _rect.Y = (int)mapPosition.y;
                // The box is one pixel short of a full tile, so with tileSize 32 it is 31 by 31
                // pixels.
                _rect.Width = tileSize - 1;
                _rect.Height = tileSize - 1;
                return _rect; 
            }
        }

        public void Reset()
        {
            if (_go != null)
            {
                // Clearing _go lets a later wobject_on = 1 build a fresh sprite through
                // CreateFireSprite.
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }

        private void CreateFireSprite()
        {
            if (_go == null)
            {
                // The first call creates the ball sprite at the current mapPosition; later calls
                // reuse it and only move it there.
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, MapLoad.gMapState._gameScreen._Ball2);
                _trans = _go.transform;
            }
            else
            {
                GameScreen.MoveGameObject(ref _trans, mapPosition.x, mapPosition.y);
            }
            _go.SetActive(true);
        }

        public void ForceKill()
        {
            // Advances one step of direction times _speed first, then asks the map about the force
            // tile at the new top-left corner.
            UpdatePos(direction, _speed);
            int x = (int)mapPosition.x;
            int y = (int)mapPosition.y;
            // When DestroyForce reports false, the ball gets Fire.Speed and state 0, which ends
            // state 2, so holdOnForceTile stops holding it.
            if (!MapLoad.gMapState._map.DestroyForce(x, y))
            {
                _speed = Fire.Speed;
                wobject_on = 0;
            }
        }
    }
}
