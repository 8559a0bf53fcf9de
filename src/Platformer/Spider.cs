/*
 * Drives a spider enemy that starts moving along one axis and picks a new random axis and sign
 * whenever its move is blocked, after first fading in. StartSpider records the spawn point and
 * makes the sprite transparent, and CreatSpider raises the alpha a tenth per call until the spider
 * reaches state 1. Update then handles hit flashes, contact with the wizard, fireball damage,
 * movement through MoveSprite and the facing animation. States 1 to 6 show the sprite, and other
 * values such as 400 hide it. Map, wizard, fireball and score state are shared through
 * MapLoad.gMapState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Platformer
{
    [Serializable]
    public class Spider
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
        /// Flash countdown, set to 5 after a non-fatal hit and counted down each update. While it
        /// is above 0, the spider cannot hurt the wizard.
        /// </summary>
        private int hit;
        private int statn;
        private List<Fire> _fires;
        private int _animateCount = 8;
        private int _animateCounter;
        /// <summary>
        /// Hit points, restored to 5 on every respawn.
        /// </summary>
        public int lv = 5;
        public int kx;
        public int ky;
        public int t;
        private int fx;
        private int fy;
        public GameObject _go;
        public Animator _anim;
        public Transform _trans;
        private SpriteRenderer _rend;
        private Color _orgColour;
        private float _fade;

        public Spider()
        {
            _speed = GameScreen.speed;
        }

        public Spider(ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            _fires = fires;
            mapPosition = startPos;
            ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed;
            _go = GameScreen.CreateSprite(0, 0, GameScreen.Spider, height);
            _trans = _go.transform;
            
            _anim = _go.GetComponent<Animator>();
            // State 2 caches the renderer and activates the sprite, which needs _go to be assigned
            // above.
            wobject_on = 2;
            this.height = height;
        }

        public int wobject_on
        {
            get { return _wobject_on; }
            set
            {
                _wobject_on = value;
                // Any state from 1 to 6 shows the sprite, so it is visible during the fade; other
                // values, such as 400, hide it.
                if (value > 0 && value < 7)
                {
                    if (_rend == null)
                    {
                        _rend = _go.GetComponent<SpriteRenderer>();
                        _orgColour = _rend.color;
                    }
                    _go.SetActive(true);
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
                else if (soverlap())
                {
                    // Contact is only checked when no flash is running, because the branches above
                    // handle hit values of 1 and above. A spider just hit by a fireball therefore
                    // cannot hurt the wizard for the next five updates.
                    MapLoad.gMapState._wizard.Hit(10);
                    mapPosition.x = ordMapPosition.x;
                    mapPosition.y = ordMapPosition.y;
                    wobject_num = 45;
                    wobject_on = 400;
                    direction.x = 0;
                    direction.y = 0;
                    lv = 5;
                }
            }
            // The fireball check still runs after a respawn in the same frame, and at most one
            // fireball is taken per frame.
            Fire fire = soverlapFires();
            if (fire != null)
            {
                fire.Reset();
                lv = lv - fire.damage;
                if (lv < 1)
                {
                    MapLoad.gMapState._score = MapLoad.gMapState._score + 2;
                    mapPosition.x = ordMapPosition.x;
                    mapPosition.y = ordMapPosition.y;
                    wobject_num = 45;
                    wobject_on = 400;
                    direction.x = 0;
                    direction.y = 0;
                    lv = 5;
                }
                else
                {
                    _rend.color = Color.red;
                    hit = 5;
                }
            }
            // A stopped spider, including one just respawned with zero direction, starts moving
            // vertically: Range(1, 3) gives 1 or 2, which map to -1 or +1.
            if (direction.x == 0 && direction.y == 0)
            {
                int roll = UnityEngine.Random.Range(1, 3);
                direction.y = ((roll - 1) * 2) - 1;
                direction.x = 0;
            }
            MoveSprite move = new MoveSprite(ref MapLoad.gMapState._map, Rect, direction, _speed);
            if (move.Move((int)height))
            {
                mapPosition.x = move.NewPosition.X;
                mapPosition.y = move.NewPosition.Y;
                direction = move.NewDirection;
            }
            else
            {
                // The mover's direction is taken first and then replaced. r runs from 1 to 4 and
                // picks vertical on 3 or 4 and horizontal on 1 or 2, each with a random sign, so
                // the new heading can be the blocked one again.
                direction = move.NewDirection;
                int r = UnityEngine.Random.Range(1, 5);
                if (r > 2)
                {
                    int r1 = UnityEngine.Random.Range(1, 3);
                    direction.y = (r1 - 1) * 2 - 1;
                    direction.x = 0;
                }
                else
                {
                    int r2 = UnityEngine.Random.Range(1, 3);
                    direction.x = (r2 - 1) * 2 - 1;
                    direction.y = 0;
                }
            }
            int animation = 0;
            // The x checks come last, so a heading with both components at ±1 shows the horizontal
            // frame. A heading with no ±1 component keeps index 0.
            if (direction.y == -1)
                animation = 0;
            if (direction.y == 1)
                animation = 2;
            if (direction.x == -1)
                animation = 3;
            if (direction.x == 1)
                animation = 1;
            _anim.SetInteger("Direction", animation);
        }

        public void StartSpider()
        {
            // The current position becomes the spawn point for later respawns.
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;
            _fade = 0;
            if (_rend == null)
            {
                _rend = _go.GetComponent<SpriteRenderer>();
                _orgColour = _rend.color;
            }
            _rend.color = new Color(1, 1, 1, _fade);
            wobject_on = 6;
        }

        public void CreatSpider()
        {
            int offset = tileSize / 2;
            int x = (int)mapPosition.x + offset;
            int y = (int)mapPosition.y + offset;
            int trash = GetCurrentTile(x, y);
            // Alpha rises by 0.1 per call until it reaches the original alpha. The last call
            // restores the exact colour and sets state 1, without changing _speed.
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
            // Uses the shared MapLoad.gMapState._fire list and returns the first fireball in state
            // 1 at the same height whose box overlaps.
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

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height-1);
        }

        public Microsoft.Xna.Framework.Rectangle Rect
        {
            get { 
                _rect.X = (int)mapPosition.x;
                _rect.Y = (int)mapPosition.y;
                _rect.Width = tileSize - 1;
                // The box is one pixel short of a tile on each side, so with tileSize 32 it is 31
                // pixels square.
                _rect.Height = tileSize - 1;
                return _rect; 
            }
        }

        public void Reset()
        {
            if (_go != null)
            {
                // After this, wobject_on must not be set again, since its setter calls SetActive
                // on _go.
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }
    }
}
