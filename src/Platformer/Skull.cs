/*
 * Drives a skull enemy that stays at its spawn point, fades in, turns its animation to face the
 * wizard, fires when the wizard is close, and loses hit points to fireballs. StartSkull records
 * the spawn point and makes the sprite transparent. CreatSkull is then called repeatedly to raise
 * the alpha until the skull reaches state 1, after which Update and DoFire run its active
 * behaviour. Touching the wizard or running out of hit points puts the skull back at its spawn
 * point in state 400, which hides its sprite. Map, wizard, fireball and score state are all shared
 * through MapLoad.gMapState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Platformer
{
    [Serializable]
    public class Skull
    {
        public Vector2 mapPosition;
        public Vector2 ordMapPosition;
        public Vector2 direction;
        private float _speed;
        public int wobject_num;
        private int _wobject_on;
        private Microsoft.Xna.Framework.Rectangle _rect = new Microsoft.Xna.Framework.Rectangle();
        public float height = 1.0f;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;
        /// <summary>
        /// Countdown for the red hit flash. It is set to 5 on a non-fatal fireball hit and
        /// decremented by Update, and the original colour is restored when it reaches 1.
        /// </summary>
        private int hit;
        private int statn;
        private List<Fire> _fires;
        private int _animateCount = 8;
        private int _animateCounter;
        /// <summary>
        /// Hit points. A fatal fireball hit restores 10, but touching the wizard sets 5.
        /// </summary>
        public int lv = 10;
        public int kx;
        public int ky;
        public int t;
        /// <summary>
        /// Starts above the 50 threshold in DoFire, so the first in-range check after the skull
        /// becomes active fires at once.
        /// </summary>
        private int _fireCounter = 100;
        private int fx;
        private int fy;
        public GameObject _go;
        public Animator _anim;
        public Transform _trans;
        private SpriteRenderer _rend;
        private Color _orgColour;
        /// <summary>
        /// Current alpha during the fade-in, raised by CreatSkull.
        /// </summary>
        private float _fade;

        public Skull()
        {
            _speed = GameScreen.speed;
        }

        public Skull(ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            _fires = fires;
            mapPosition = startPos;
            ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed;
            // The sprite is created at the origin, and Draw later moves it to mapPosition.
            _go = GameScreen.CreateSprite(0, 0, GameScreen.Skull, height);
            _trans = _go.transform;
            
            _anim = _go.GetComponent<Animator>();
            // _go must be assigned before this, since the setter reads its SpriteRenderer. State 2
            // caches the renderer and colour without changing whether the sprite is active.
            wobject_on = 2;
            this.height = height;
        }

        public int wobject_on
        {
            get { return _wobject_on; }
            set
            {
                _wobject_on = value;
                // States 1 to 6 cache the renderer and its original colour on first use. Only 6
                // activates the sprite, while 1 to 5 leave it as it is. Any value outside that
                // range, such as 0 or 400, deactivates it.
                if (value > 0 && value < 7)
                {
                    if (_rend == null)
                    {
                        _rend = _go.GetComponent<SpriteRenderer>();
                        _orgColour = _rend.color;
                    }
                    if (value == 6)
                    {
                        _go.SetActive(true);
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
            get { return GameScreen.tileSize; }
        }

        public void Update()
        {
            // Trace of the flash: the damaging update sets hit to 5, the next four updates count
            // it down to 1, and the fifth update after the hit finds 1 and restores the colour.
            if (hit == 1)
            {
                _rend.color = _orgColour;
                hit = 0;
            }
            else
            {
                if (hit > 1)
                {
                    hit--;
                }
            }
            // Touching the wizard costs the skull no hit points. It sends the skull home in state
            // 400 and sets lv to 5, and the fireball check below still runs in the same frame.
            if (soverlap())
            {
                MapLoad.gMapState._wizard.Hit(10);
                mapPosition.x = ordMapPosition.x;
                mapPosition.y = ordMapPosition.y;
                wobject_num = 45;
                wobject_on = 400;
                direction.x = 0;
                direction.y = 0;
                lv = 5;
            }
            // At most one fireball is handled per frame, the first match in the shared list, and
            // it is reset so it cannot hit again.
            Fire fire = soverlapFires();
            if (fire != null)
            {
                fire.Reset();
                lv = lv - fire.damage;
                // The score rises by 2 only on the hit that takes lv below 1, after which the
                // skull respawns with 10 points.
                if (lv < 1)
                {
                    MapLoad.gMapState._score = MapLoad.gMapState._score + 2;
                    mapPosition.x = ordMapPosition.x;
                    mapPosition.y = ordMapPosition.y;
                    wobject_num = 45;
                    wobject_on = 400;
                    direction.x = 0;
                    direction.y = 0;
                    lv = 10;
                }
                else
                {
                    hit = 5;
                    _rend.color = Color.red;
                }
            }
            int animation = 0;
            // Offset from the wizard to the skull; a positive dirX means the skull has the larger
            // x.
            int dirX = (int)(mapPosition.x - MapLoad.gMapState._wizard.mapPosition.x);
            int dirY = (int)(mapPosition.y - MapLoad.gMapState._wizard.mapPosition.y);
            int divisor;
            if (Math.Abs(dirX) > Math.Abs(dirY))
            {
                divisor = Math.Abs(dirX);
            }
            else
            {
                divisor = Math.Abs(dirY);
            }
            // This scales the offset so its larger axis becomes about 3. For example dx = 90 and
            // dy = -30 give divisor = 30, so the steps are 3 and -1.
            divisor = divisor / 3;
            // Prevents a division by zero below when both offsets are under 3 pixels, including
            // when the skull and wizard share a position.
            if (divisor < 1)
            {
                divisor = 1;
            }
            // Ceiling turns small positive ratios into 1 but small negative ratios into 0. With dx
            // = 90 and dy = 5 the y step is 1, while dy = -5 gives 0, so the facing is diagonal in
            // the first case and straight in the second.
            dirX = (int)Math.Ceiling((float)dirX / (float)divisor);
            dirY = (int)Math.Ceiling((float)dirY / (float)divisor);
            if (dirX != 0)
            {
                // The sign is flipped so that direction points from the skull toward the wizard.
                direction.x = (dirX / Math.Abs(dirX)) * -1;
            }
            else
            {
                direction.x = 0;
            }
            if (dirY != 0)
            {
                direction.y = (dirY / Math.Abs(dirY)) * -1;
            }
            else
            {
                direction.y = 0;
            }
            // animation is the facing index for the Animator's Direction parameter, chosen from the sign
            // of the offset to the wizard. With no offset it defaults to 4.
            if (dirX > 0 && dirY > 0)
            {
                // For example, a skull with both larger x and larger y than the wizard gets 7, and
                // one only on the wizard's larger-x side gets 6.
                animation = 7;
            }
            else if (dirX < 0 && dirY > 0)
            {
                animation = 1;
            }
            else if (dirX > 0 && dirY < 0)
            {
                animation = 5;
            }
            else if (dirX < 0 && dirY < 0)
            {
                animation = 3;
            }
            else if (dirX > 0)
            {
                animation = 6;
            }
            else if (dirX < 0)
            {
                animation = 2;
            }
            else if (dirY > 0)
            {
                animation = 0;
            }
            else if (dirY < 0)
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
            // The current position becomes the spawn point used by every later reset.
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;
            _fade = 0;
            if (_rend == null)
            {
                _rend = _go.GetComponent<SpriteRenderer>();
                _orgColour = _rend.color;
            }
            // The sprite stays fully transparent white until CreatSkull starts the fade. The
            // renderer must be cached before this, which the null check above ensures.
            _rend.color = new Color(1, 1, 1, _fade);
            wobject_on = 6;
        }

        public void CreatSkull()
        {
            int offset = tileSize / 2;
            int x = (int)mapPosition.x + offset;
            int y = (int)mapPosition.y + offset;
            int trash = GetCurrentTile(x, y);
            // Each call raises alpha by 0.1 until it reaches the original alpha, so an opaque
            // sprite takes about ten calls. The final call restores the exact original colour,
            // sets speed to 0 and enters state 1, where DoFire can fire.
            if (_fade < _orgColour.a)
            {
                _rend.color = new Color(_orgColour.r, _orgColour.g, _orgColour.b, _fade);
                wobject_on = 6;
                _fade = _fade + 0.1f;
            }
            else
            {
                _fade = 1;
                _rend.color = _orgColour;
                _speed = 0;
                wobject_on = 1;
            }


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

        private bool soverlap()
        {
            if (MapLoad.gMapState._wizard.height != height) return false;
            return PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, Rect);
        }

        private Fire soverlapFires()
        {
            // Scans the shared MapLoad.gMapState._fire list rather than the _fires reference
            // stored by the constructor. Only fireballs in state 1 at exactly the same height are
            // considered.
            foreach (Fire fire in MapLoad.gMapState._fire)
            {
                if (fire.wobject_on == 1 && fire.height == height)
                {
                    if (PlatformerGame.Intersect(fire.Rect, Rect))
                    {
                        return fire;
                    }
                    
                }
            }
            return null;
        }

        public Microsoft.Xna.Framework.Rectangle Rect
        {
            get { 
                _rect.X = (int)mapPosition.x;
                _rect.Y = (int)mapPosition.y;
                _rect.Width = tileSize - 1;
                _rect.Height = tileSize - 1;
                return _rect; 
            }
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            // Moves the transform to mapPosition with height - 1 as the layer argument; the batch
            // is not used.
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height - 1);
        }

        public void Reset()
        {
            // After this, wobject_on must not be set again, because its setter calls methods on
            // _go.
            if (_go != null)
            {
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }

        public bool DoFire()
        {
            // Only an active skull counts down or fires.
            if (wobject_on != 1) return false;
            if (_fireCounter > 50)
            {
                int dirX = (int)(mapPosition.x - MapLoad.gMapState._wizard.mapPosition.x);
                int dirY = (int)(mapPosition.y - MapLoad.gMapState._wizard.mapPosition.y);
                // The range is a square around the skull: both mapPosition differences must be
                // under 100 pixels.
                if (Math.Abs(dirX) < 100 && Math.Abs(dirY) < 100)
                {
                    _fireCounter = 0;
                    return true;
                }
                else
                {
                    // Out of range, the counter is held at 51, so the skull fires on the first
                    // call that finds the wizard in range.
                    _fireCounter = 51;
                    return false;
                }
            }
            else
            {
                // After a shot, the counter climbs from 0 to 51 over 51 calls, so shots are at
                // least 52 calls apart.
                _fireCounter++;
                return false;
            }            
        }
    }
}
