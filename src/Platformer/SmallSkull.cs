/*
 * Drives a smaller, yellow-tinted skull that chases the wizard by aiming at a point offset to one
 * side of it. Now and then it turns back toward its spawn point, and fireballs or contact with the
 * wizard knock it out. StartSkull records the spawn point and sets zero alpha, CreatSkull raises
 * the alpha a tenth per call until the skull enters state 1, and Update then moves it one
 * MoveSprite step per frame. Only state 1 shows the sprite, so the fade and reset states keep it
 * hidden. The constructor makes a material copy for this skull alone, which Reset destroys along
 * with the GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Platformer
{
    [Serializable]
    public class SmallSkull
    {
        private GameScreen _gameScreen;
        public Vector2 mapPosition;
        public Vector2 ordMapPosition;
        public Vector2 direction;
        private float _speed;
        public int wobject_num;
        private Microsoft.Xna.Framework.Rectangle _rect = new Microsoft.Xna.Framework.Rectangle();
        public int lv = 2;
        public float height = 1.0f;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;
        private int hit;
        private SpriteRenderer _rend;
        private Color _orgColour;
        private float _fade;
        /// <summary>
        /// Set to 1 while the skull heads back to ordMapPosition instead of the wizard. It is
        /// cleared when the skull lands exactly on its aim point, when a move fails, or by
        /// StartSkull.
        /// </summary>
        private int returningHome;
        private Microsoft.Xna.Framework.Vector2 acidsel;
        private List<Fire> _fires;
        public Animator _anim;
        public int _wobject_on;
        public GameObject _go;
        public Transform _trans;

        public SmallSkull()
        {
            _speed = GameScreen.speed;
        }

        public SmallSkull(ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            this.height = height;
            _fires = fires;
            _gameScreen = gameScreen;
            mapPosition = startPos;
            ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed;
            _go = GameScreen.CreateSprite(0, 0, GameScreen.SmallSkull, height);
            _trans = _go.transform;
            // Both the sprite scale and the Rect size use 0.75 of a tile.
            _trans.localScale = new Vector3(0.75f, 0.75f, 1);
            // A new Material is cloned from the shared one and tinted 30 percent of the way from
            // white to yellow. The tint therefore affects only this skull's renderer, not others
            // using the original material.
            Material mat = new Material(_go.renderer.sharedMaterial);
            mat.color = Color.Lerp(Color.white, Color.yellow, 0.3f);
            _go.renderer.sharedMaterial = mat;
            
            _anim = _go.GetComponent<Animator>();
            _trans = _go.transform;
            wobject_num = 0;
        }

        public int wobject_on
        {
            get { return _wobject_on; }
            set
            {
                _wobject_on = value;
                // Unlike Skull and Spider, only state 1 shows the sprite, so state 6 from
                // StartSkull and CreatSkull keeps it inactive during the fade.
                if (value == 1)
                {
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
            // _rend is fetched only in StartSkull, so StartSkull must run before a hit can tint or
            // restore the colour.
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
            if (soverlap())
            {
                MapLoad.gMapState._wizard.Hit(10);
                // Touching the wizard hides the skull at its spawn point and leaves its hit points
                // and direction as they were.
                wobject_on = 400;
                mapPosition.x = ordMapPosition.x;
                mapPosition.y = ordMapPosition.y;
            }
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
                    // The skull respawns with its full 2 hit points.
                    lv = 2;
                }
                else
                {
                    hit = 5;
                    _rend.color = Color.red;
                }
            }
            // Random.Range with int values excludes the upper bound, so this gives 1 to 499. A 1
            // switches returningHome on, and the skull then heads back to ordMapPosition.
            int roll = UnityEngine.Random.Range(1, 500);
            float xWiz = MapLoad.gMapState._wizard.mapPosition.x;
            float yWiz = MapLoad.gMapState._wizard.mapPosition.y;
            if (roll == 1) returningHome = 1;
            if (returningHome == 1)
            {
                xWiz = ordMapPosition.x;
                yWiz = ordMapPosition.y;
            }
            // The aim point is the target plus an offset taken from the gap on the other axis. The
            // skull therefore approaches beside the target, and aims straight at it only once both
            // gaps are 50 pixels or less.
            int xOff = getXOff(xWiz, yWiz);
            int yOff = getYOff(xWiz, yWiz);
            direction.y = 0;
            direction.x = 0;
            // Each axis steps -1, 0 or +1 toward the aim point, and 0 only when the coordinates
            // are exactly equal.
            if (mapPosition.x < xWiz + xOff)
                direction.x = 1;
            if (mapPosition.x > xWiz + xOff)
                direction.x = -1;
            if (mapPosition.y < yWiz + yOff)
                direction.y = 1;
            if (mapPosition.y > yWiz + yOff)
                direction.y = -1;
            // Landing exactly on the aim point ends a trip home; while the skull is chasing the
            // wizard, returningHome is already 0.
            if (direction.x == 0 && direction.y == 0)
            {
                returningHome = 0;
            }

            // MoveSprite gets the current box, the step direction and the speed. Only a move it
            // reports as successful changes the position and direction.
            MoveSprite move = new MoveSprite(ref MapLoad.gMapState._map, Rect, direction, _speed);
            if (move.Move((int)height))
            {
                mapPosition.x = move.NewPosition.X;
                mapPosition.y = move.NewPosition.Y;
                direction = move.NewDirection;
            }
            else
            {
                // A blocked move ends any trip home, and the skull stays where it is this frame.
                returningHome = 0;
            }
            int animation = 0;
            // The index comes from the movement direction. Moving toward smaller x and smaller y
            // gives 7, the same index Skull shows when the wizard lies that way.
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
            else if (direction.x < 0)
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

        private int getYOff(float x, float y)
        {
            // The y offset depends on the horizontal gap to the target. A target more than 150
            // pixels to the larger-x side gives 50, more than 100 gives -50, and more than 50
            // gives 30. The smaller-x side mirrors this with opposite signs, and a gap of 50 or
            // less gives 0. For example, a target 120 pixels to the larger-x side gives -50.
            if (x - mapPosition.x > 150)
            {
                return 50;
            }
            if (x - mapPosition.x > 100)
            {
                return -50;
            }
            if (x - mapPosition.x > 50)
            {
                return 30;
            }
            if (mapPosition.x - x > 150)
            {
                return -50;
            }
            if (mapPosition.x - x > 100)
            {
                return 50;
            }
            if (mapPosition.x - x > 50)
            {
                return -30;
            }
            return 0;
        }

        private int getXOff(float x, float y)
        {
            // Uses the same bands as getYOff, but driven by the vertical gap; for example, a
            // target whose y is 60 less than the skull's gives -30.
            if (y - mapPosition.y > 150)
            {
                return 50;
            }
            if (y - mapPosition.y > 100)
            {
                return -50;
            }
            if (y - mapPosition.y > 50)
            {
                return 30;
            }
            if (mapPosition.y - y > 150)
            {
                return -50;
            }
            if (mapPosition.y - y > 100)
            {
                return 50;
            }
            if (mapPosition.y - y > 50)
            {
                return -30;
            }
            return 0;
        }
        public void StartSkull()
        {
            // The current position becomes the spawn point for resets and trips home.
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;
            int offset = tileSize / 2;
            int x = (int)mapPosition.x + offset;
            int y = (int)mapPosition.y + offset;
            returningHome = 0;
            _fade = 0;
            if (_rend == null)
            {
                _rend = _go.GetComponent<SpriteRenderer>();
                _orgColour = _rend.color;
            }
            _rend.color = new Color(1, 1, 1, _fade);
            // State 6 keeps this skull's sprite inactive during the fade.
            wobject_on = 6;
        }

        public void CreatSkull()
        {
            int offset = tileSize / 2;
            int x = (int)mapPosition.x + offset;
            int y = (int)mapPosition.y + offset;
            int trash = GetCurrentTile(x, y);
            // Each call adds 0.1 to alpha. Once alpha reaches the original value, the exact colour
            // is restored and state 1 shows the sprite. Unlike Skull, _speed is left as it is, so
            // this skull moves once it appears.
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

        private Vector2 NewPosition(Vector2 direction, int speed)
        {
            Vector2 newPos = new Vector2();
            newPos.x = mapPosition.x + direction.x * speed;
            newPos.y = mapPosition.y + direction.y * speed;
            return newPos;
        }

        private void UpdatePos(Vector2 direction, int speed)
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

        private bool soverlap()
        {
            if (MapLoad.gMapState._wizard.height != height) return false;
            return PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, Rect);
        }

        private Fire soverlapFires()
        {
            // Reads the shared MapLoad.gMapState._fire list, not the _fires reference kept by the
            // constructor. The first fireball in state 1 at the same height whose box overlaps is
            // returned.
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
            // Uses the two-coordinate MoveGameObject, so height is not passed when placing the
            // sprite, unlike Skull and Spider.
            GameScreen.MoveGameObject(ref _trans, mapPosition.x, mapPosition.y);
        }

        public Microsoft.Xna.Framework.Rectangle Rect
        {
            get
            { 
                _rect.X = (int)mapPosition.x;
                _rect.Y = (int)mapPosition.y;
                // With tileSize 32, the box is (int)24.0 - 1 = 23 pixels square.
                _rect.Width = (int)(tileSize * 0.75) - 1;
                _rect.Height = (int)(tileSize * 0.75) - 1; 
                return _rect; 
            }
        }

        public void Reset()
        {
            if (_go != null)
            {
                // The material cloned in the constructor is destroyed first, then the GameObject.
                GameObject.DestroyImmediate(_go.renderer.sharedMaterial);
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }
    }
}
