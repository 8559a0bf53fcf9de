/*
 * A slower enemy, moving at half the game speed, that walks one height layer of the map, hurts the
 * wizard hard on contact and takes damage from overlapping fires. When defeated, it respawns
 * hidden at its recorded start point. It is created hidden and first shown by StartKnight. Setting
 * wobject_on to 1 shows it and records the current position as the respawn point, and any other
 * value hides it. Update handles collisions, movement through MoveSprite and the animator
 * direction, Draw copies the position to the Unity transform, and shared game state is reached
 * through MapLoad.gMapState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Platformer
{
    [Serializable]
    public class Knight
    {
        private GameScreen _gameScreen;
        public Vector2 mapPosition;
        public Vector2 ordMapPosition;
        public Vector2 direction;
        public float height;
        private float _speed;
        public int wobject_num;
        private int _wobject_on;
        private int hit;
        private int statn;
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
        private Microsoft.Xna.Framework.Rectangle _rect = new Microsoft.Xna.Framework.Rectangle();
        private int _animateCount = 8;
        /// <summary>
        /// Life points, restored to 50 after each defeat or contact with the wizard.
        /// </summary>
        public int lv = 50;
        private SpriteRenderer _rend;
        private UnityEngine.Color _orgColour;


        public Knight()
        {
            _speed = GameScreen.speed/2f;
        }

        /// <summary>
        /// Starts hidden: 2 is not 1, so the sprite stays deactivated until StartKnight. The
        /// renderer used for the hit flash is only fetched on the first activation.
        /// </summary>
        public Knight(ref Map map, ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            this.height = height;
            _fires = fires;
            _gameScreen = gameScreen;
            this.mapPosition = startPos;
            this.ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed/2f;

            _go = GameScreen.CreateSprite(0, 0, GameScreen.Knight, height);
            this._anim = _go.GetComponent<Animator>();
            this._trans = _go.transform;
            wobject_on = 2;
        }
        /// <summary>
        /// Needs _go to exist, so it must not be set after Reset.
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
            // hit counts down from 5, so the red flash ends on the fifth Update after the hit,
            // when the original colour is restored.
            if (hit == 1)
            {
                _rend.color = _orgColour;
                hit = 0;
            }
            else if (hit > 1)
            {
                hit--;
            }
            // Contact costs the wizard 30 points. It also sends the knight back to its respawn
            // point, hidden and with full life, where it stays until something sets wobject_on to
            // 1 again.
            if (this.soverlap() != false)
            {

                MapLoad.gMapState._wizard.Hit(30);
                mapPosition.x = ordMapPosition.x;
                mapPosition.y = ordMapPosition.y;
                wobject_num = 45;
                wobject_on = 400;
                direction.x = 0;
                direction.y = 0;
                lv = 50;
            }
            int sdx, sdy, gx, gy;
            // Only the first overlapping fire is handled per Update. It is reset so it cannot hit
            // twice.
            Fire f = soverlapFires();
            if (f != null)
            {
                f.Reset();
                lv -= f.damage;
                // Defeat by fire gives 5 points and the same hidden respawn as contact.
                if (lv < 1)
                {
                    MapLoad.gMapState._score += 5;
                    mapPosition.x = ordMapPosition.x;
                    mapPosition.y = ordMapPosition.y;
                    wobject_num = 45;
                    wobject_on = 400;
                    direction.x = 0;
                    direction.y = 0;
                    lv = 50;
                }
                else
                {
                    hit = 5;
                    _rend.color = UnityEngine.Color.red;
                }
            }
            if (direction.x == 0 && direction.y == 0)
            {
                // r is 1 or 2 because the upper bound is excluded, giving negative or positive y
                // with even odds.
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

            MoveSprite mover = new MoveSprite(ref MapLoad.gMapState._map, this.Rect, this.direction,
                this._speed);
            // On a blocked move the knight turns a quarter step: negative x becomes positive y,
            // positive y becomes positive x, positive x becomes negative y, and anything else
            // becomes negative x.
            if (mover.Move((int)height))
            {
                mapPosition.x = mover.NewPosition.X;
                mapPosition.y = mover.NewPosition.Y;
                direction = mover.NewDirection;
            }
            else
            {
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

            // Four animator directions: 0 is negative y, 1 positive x, 2 positive y and 3 negative
            // x. Only exact ±1 values match, the x checks run last so they win if both axes are
            // set, and a zero direction stays 0.
            int animation = 0;
            if (direction.y == -1)
            {
                animation = 0;
            }
            if (direction.y == 1)
            {
                animation = 2;
            }
            if (direction.x == -1)
            {
                animation = 3;
            }
            if (direction.x == 1)
            {
                animation = 1;
            }
            
            _anim.SetInteger("Direction", animation);
        }

        /// <summary>
        /// Shows the knight and makes its current position the respawn point.
        /// </summary>
        public void StartKnight()
        {
            int adj;
            int mapx = (int)this.mapPosition.x + this.tileSize / 2;
            int mapy = (int)this.mapPosition.y + this.tileSize / 2;
            wobject_on = 1;
        }

        private int GetCurrentTile(int x, int y)
        {
            return MapLoad.gMapState._map.wgetworldblock(x, y);
        }

        /// <summary>
        /// Writes the tile first, then refreshes that map cell.
        /// </summary>
        private void SetCurrentTile(int x, int y, int tile)
        {
            MapLoad.gMapState._map.wputworldblock(x, y, tile);
            MapLoad.gMapState._map.Update(x, y);
            return;
        }

        /// <summary>
        /// Only a wizard on the same height can touch the knight.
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
        /// Returns the first active fire on the same height whose box overlaps; list order decides
        /// between several.
        /// </summary>
        private Fire soverlapFires()
        {
            foreach (Fire f in MapLoad.gMapState._fire)
            {
                if ((f.wobject_on == 1) && (f.height == height) &&  PlatformerGame.Intersect(f.Rect, this.Rect))
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Box one pixel short of a tile in each dimension, anchored at the top-left map position.
        /// _rect is reused, and each call returns a copy.
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle Rect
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
        /// Places the transform at the map position, passing height-1 as the third coordinate;
        /// nothing is drawn through the batch.
        /// </summary>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height-1);
        }

        /// <summary>
        /// Sets a frame number from a counter that wraps 0–8: base plus counter/2 for counters 0–5,
        /// and base plus 1 for 6–8. Bases are 45, 48, 51 and 54 for positive y, negative y,
        /// positive x and negative x, with x winning on diagonals.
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
        /// Destroys the sprite object. _go is null afterwards, so wobject_on must not be set again.
        /// </summary>
        public void Reset()
        {
            if (_go != null)
            {
                UnityEngine.Object.DestroyImmediate(_go);
                _go = null;
            }
        }

    }
}
