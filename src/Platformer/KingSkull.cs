/*
 * An enemy that walks the map on one height layer, harms the wizard while touching it, and loses
 * life to overlapping fires. When its life runs out it respawns, hidden, at its recorded start
 * point. Its position lives in mapPosition and is copied to a Unity GameObject by Draw, while
 * Update handles collisions, movement through MoveSprite and the animator direction. The
 * wobject_on property is the on/off switch: setting it to 1 shows the sprite and records the
 * current position as the respawn point, and any other value hides it. Shared game state is
 * reached through MapLoad.gMapState, and DoFire tells the caller when to shoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Vector2 = UnityEngine.Vector2;

namespace Platformer
{
    [Serializable]
    public class KingSkull
    {
        private GameScreen _gameScreen;
        public Vector2 mapPosition;
        /// <summary>
        /// Respawn point, re-recorded whenever the skull is activated.
        /// </summary>
        public Vector2 ordMapPosition;
        public Vector2 direction;
        /// <summary>
        /// Layer the skull is on. Collisions with the wizard and with fires count only when their
        /// heights are equal.
        /// </summary>
        public float height = 1f;
        private float _speed;
        public int wobject_num;
        private int _wobject_on;
        /// <summary>
        /// Updates left in the red hit flash; 0 means no flash.
        /// </summary>
        private int hit;
        private int statn;
        /// <summary>
        /// Updates since the last shot, used by DoFire. Starting above 50 lets the first successful
        /// check fire at once.
        /// </summary>
        private int _fireCounter = 100;
        private Microsoft.Xna.Framework.Vector2 acidsel;
        private List<Fire> _fires;
        private int _animateCounter;
        public int kx;
        public int ky;
        public int t;
        private int fx;
        private int fy;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;
        public GameObject _go;
        public Animator _anim;
        public Transform _trans;
        /// <summary>
        /// Shared by Rect and Rect2, so each getter overwrites it; callers receive a copy of the
        /// struct.
        /// </summary>
        private Rectangle _rect = new Rectangle();
        private int _animateCount = 8;
        /// <summary>
        /// Life points, restored to 100 after each defeat.
        /// </summary>
        public int lv = 100;
        private SpriteRenderer _rend;
        private UnityEngine.Color _orgColour;

        public KingSkull()
        {
            _speed = GameScreen.speed;
        }

        /// <summary>
        /// Creates the sprite at 0,0 and gives it its own copy of the shared material, tinted 30%
        /// from white toward blue, so the tint does not spread to other sprites using that
        /// material. Reset destroys this copy. The sprite is doubled in size and activated at once,
        /// which also records startPos as the respawn point.
        /// </summary>
        public KingSkull(ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            this.height = height;
            _fires = fires;
            _gameScreen = gameScreen;
            this.mapPosition = startPos;
            this.ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed;

            _go = GameScreen.CreateSprite(0, 0, GameScreen.KingSkull, height);
            this._trans = _go.transform;

            this._anim = _go.GetComponent<Animator>();
            Material mat = new Material(_go.renderer.sharedMaterial);

            mat.color = UnityEngine.Color.Lerp(UnityEngine.Color.white, UnityEngine.Color.blue, 0.3f);
            _go.renderer.sharedMaterial = mat;

            this._trans.localScale = new UnityEngine.Vector3( 2, 2, 1);
            this.wobject_on = 1;
        }

        /// <summary>
        /// Needs _go to exist, so it must not be set after Reset. The renderer and its original
        /// colour are fetched once, on the first activation, and Update uses them to end the red
        /// flash.
        /// </summary>
        public int wobject_on
        {
            get { return _wobject_on; }
            set
            {
                _wobject_on = value;
                if (value == 1)
                {
                    ordMapPosition.x = mapPosition.x;
                    ordMapPosition.y = mapPosition.y;
                    _go.SetActive(true);
                    if (_rend == null)
                    {
                        _rend = _go.GetComponent<SpriteRenderer>();
                        _orgColour = _rend.color;
                    }
                }
                else
                {
                    _go.SetActive(false);
                }
            }
        }

        public int tileSize
        {
            get
            {
                return GameScreen.tileSize;
            }
        }

        public void Update()
        {
            // hit counts down by one per Update, and the original colour returns when it reaches
            // 1. A flash started at 5 therefore ends on the fifth Update after the hit.
            if (hit == 1)
            {
                _rend.color = _orgColour;
                hit = 0;
            }
            else if (hit > 1)
            {
                hit--;
            }
            // Touching the wizard on the same height costs the wizard 1 point on every Update the
            // overlap lasts.
            if (this.soverlap() != false)
            {
                MapLoad.gMapState._wizard.Hit(1);
            }
            int sdx, sdy, gx, gy;
            // Only the first overlapping fire is handled per Update. That fire is reset so it
            // cannot hit again.
            Fire f = soverlapFires();
            if (f != null)
            {
                f.Reset();
                lv -= f.damage;
                // Defeat adds 20 to the score, moves the skull back to its respawn point and hides
                // it (100 is not 1) with full life. The direction is cleared so a fresh one is
                // picked.
                if (lv < 1)
                {
                    MapLoad.gMapState._score += 20;
                    mapPosition.x = ordMapPosition.x;
                    mapPosition.y = ordMapPosition.y;
                    wobject_num = 45;
                    wobject_on = 100;
                    direction.x = 0;
                    direction.y = 0;
                    lv = 100;
                }
                else
                {
                    hit = 5;
                    _rend.color = UnityEngine.Color.red;
                }
            }
            // Random.Range with int bounds excludes the upper bound, so r is 1 or 2. The skull
            // gets negative or positive y with even odds.
            if (direction.x == 0 && direction.y == 0)
            {
                int r = UnityEngine.Random.Range(1, 3);
                if (r == 1)
                {
                    direction.y = -1;
                    direction.x = 0;
                }
                else
                {
                    direction.y = +1;
                    direction.x = 0;
                }
            }

            // The mover receives a copy of the direction here, so the change just below does not
            // alter this frame's move.
            MoveSprite mover = new MoveSprite(ref MapLoad.gMapState._map, this.Rect, this.direction, this._speed);
            if (direction.x != 0)
            {
                // ch is 1–3, so a horizontal walker switches to positive y one time in three. If
                // the move then succeeds, mover.NewDirection replaces this choice; it only matters
                // in the blocked branch, where it turns the skull to positive x.
                int ch = UnityEngine.Random.Range(1, 4);
                if (ch == 1)
                {
                    direction.x = 0;
                    direction.y = +1;
                }
            }

            // height is truncated to an int layer for the map check.
            if (mover.Move((int)height))
            {
                mapPosition.x = mover.NewPosition.X;
                mapPosition.y = mover.NewPosition.Y;
                direction = mover.NewDirection;
            }
            else
            {
                // Blocked: turn a quarter step in the cycle negative x, positive y, positive x,
                // negative y, back to negative x. The next Update then tries the next side.
                if (direction.x == -1)
                {
                    direction.x = 0;
                    direction.y = +1;
                }
                else if (direction.x == 1)
                {
                    direction.x = 0;
                    direction.y = -1;
                }
                else if (direction.y == 1)
                {
                    direction.x = 1;
                    direction.y = 0;
                }
                else
                {
                    direction.x = -1;
                    direction.y = 0;
                }
            }

            // Animator directions 0–7 step round the eight directions: 0 is negative y, 2 positive
            // x, 4 positive y and 6 negative x, with the odd numbers for the diagonals between
            // them. A zero direction also uses 4.
            int animation = 0;
            if (direction.x < 0 && direction.y < 0)
            {
                animation = 7;
            }
            else if (direction.x > 0 && direction.y < 0)
            {
                animation = 1;
            }
            else if (direction.x < 0 && direction.y > 0)
            {
                animation = 5;

            }
            else if (direction.x > 0 && direction.y > 0)
            {
                animation = 3;
            }
            else
                if (direction.x < 0)
                {
                    animation = 6;
                }
                else if (direction.x > 0)
                {
                    animation = 2;
                }
                else if (direction.y < 0)
                {
                    animation = 0;
                }
                else if (direction.y > 0)
                {
                    animation = 4;
                }
                else
                {
                    animation = 4;
                }


            _anim.SetInteger("Direction", animation);
        }

        public void StartSkull()
        {
        }
        /// <summary>
        /// Records the current position as the respawn point and shows the skull.
        /// </summary>
        public void CreatSkull()
        {
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;
            int adj;
            int mapx = (int)this.mapPosition.x + this.tileSize / 2;
            int mapy = (int)this.mapPosition.y + this.tileSize / 2;
            adj = this.GetCurrentTile(mapx, mapy);
            wobject_on = 1;
        }

        private int GetCurrentTile(int x, int y)
        {
            return MapLoad.gMapState._map.wgetworldblock(x, y);
        }

        /// <summary>
        /// Writes the tile first, then refreshes that map cell, so the refresh sees the new tile.
        /// </summary>
        private void SetCurrentTile(int x, int y, int tile)
        {
            MapLoad.gMapState._map.wputworldblock(x, y, tile);
            MapLoad.gMapState._map.Update(x, y);
            return;
        }

        /// <summary>
        /// Different heights never collide, whatever the rectangles.
        /// </summary>
        private bool soverlap()
        {
            if (MapLoad.gMapState._wizard.height != height)
            {
                return false;
            }
            return PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, this.Rect);
        }

        /// <summary>
        /// Only fires with wobject_on equal to 1 count. When several overlap, list order decides
        /// which one is returned.
        /// </summary>
        private Fire soverlapFires()
        {
            foreach (Fire f in MapLoad.gMapState._fire)
            {
                if ((f.wobject_on == 1) && (f.height == height) && PlatformerGame.Intersect(f.Rect, this.Rect))
                {
                    return f;
                }
            }
            return null;
        }
        /// <summary>
        /// Collision box one pixel short of a tile in each dimension, anchored at the top-left map
        /// position. With tileSize 16 at (100,50) it is 15x15 starting at (100,50).
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                _rect.X = (int)mapPosition.x;
                _rect.Y = (int)mapPosition.y;
                _rect.Width = tileSize - 1;
                _rect.Height = tileSize - 1;
                return _rect;
            }
        }
        /// <summary>
        /// Larger box, two tiles wide, shifted 8 up and left. With tileSize 16 at (100,50) it is
        /// 31x31 starting at (92,42).
        /// </summary>
        public Rectangle Rect2
        {
            get
            {
                _rect.X = (int)mapPosition.x - 8;
                _rect.Y = (int)mapPosition.y - 8;
                _rect.Width = tileSize * 2 - 1;
                _rect.Height = tileSize * 2 - 1;
                return _rect;
            }
        }
        /// <summary>
        /// Only moves the Unity transform to the map position; nothing is drawn through the batch.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {

            GameScreen.MoveGameObject(ref _trans, mapPosition.x, mapPosition.y);
        }

        /// <summary>
        /// Sets a frame number in wobject_num from a counter that wraps 0–8. Counters 0–5 give base
        /// plus counter/2, and counters 6–8 give base plus 1; for example, counter 7 while moving
        /// in positive x gives 51 + 1 = 52. Bases are 45 for positive y, 48 negative y, 51 positive
        /// x and 54 negative x. Later checks win, so x overrides y on diagonals.
        /// </summary>
        private void Animate()
        {
            _animateCounter++;
            if (_animateCounter > _animateCount)
            {
                _animateCounter = 0;
            }
            if (direction.y > 0)
            {
                if ((_animateCounter / 2) < 3)
                {
                    wobject_num = 45 + _animateCounter / 2;
                }
                else
                {
                    wobject_num = 46;
                }
            }
            if (direction.y < 0)
            {
                if ((_animateCounter / 2) < 3)
                {
                    wobject_num = 48 + _animateCounter / 2;
                }
                else
                {
                    wobject_num = 49;
                }
            }
            if (direction.x > 0)
            {
                if ((_animateCounter / 2) < 3)
                {
                    wobject_num = 51 + _animateCounter / 2;
                }
                else
                {
                    wobject_num = 52;
                }
            }
            if (direction.x < 0)
            {
                if ((_animateCounter / 2) < 3)
                {
                    wobject_num = 54 + _animateCounter / 2;
                }
                else
                {
                    wobject_num = 55;
                }
            }

        }

        /// <summary>
        /// Destroys the material copy made in the constructor, then the object. Afterwards _go is
        /// null, so wobject_on must not be set again.
        /// </summary>
        public void Reset()
        {
            if (_go != null)
            {
                UnityEngine.Object.DestroyImmediate(_go.renderer.sharedMaterial);
                UnityEngine.Object.DestroyImmediate(_go);
                _go = null;
            }
        }

        /// <summary>
        /// Returns true at most once per 52 calls while active. The counter climbs to 51; from then
        /// on each call checks whether the wizard is less than 100 units away on both axes. If so,
        /// it fires and restarts from 0; otherwise it stays at 51 and checks again on the next
        /// call.
        /// </summary>
        public bool DoFire()
        {
            if (wobject_on != 1)
            {
                return false;
            }
            if (_fireCounter > 50)
            {
                int sdx = (int)(this.mapPosition.x - MapLoad.gMapState._wizard.mapPosition.x);
                int sdy = (int)(this.mapPosition.y - MapLoad.gMapState._wizard.mapPosition.y);
                if (System.Math.Abs(sdx) < 100 && System.Math.Abs(sdy) < 100)
                {
                    _fireCounter = 0;
                    return true;
                }
                else
                {
                    _fireCounter = 51;
                }
            }
            else
            {
                _fireCounter++;
            }
            return false;
        }
    }
}
