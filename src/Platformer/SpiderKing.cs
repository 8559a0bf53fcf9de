/*
 * Runs a tinted enemy that walks the tile map, plus three small helpers: a sprite sheet loader, a
 * tile record and a title image drawer. Each SpiderKing.Update checks for contact with the wizard
 * and with active fires, then moves one step through MoveSprite and picks an animator direction.
 * When a move is blocked, the enemy turns to a new heading. When its life runs out, it is sent
 * back to its recorded start point and hidden until CreatSpider shows it again. Draw only moves
 * the Unity transform, and Reset destroys the GameObject and its cloned material.
 */
using Microsoft.Xna.Framework;
using System;
using UnityEngine;
using System.Collections.Generic;
using Vector2 = UnityEngine.Vector2;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;
using Vector3 = UnityEngine.Vector3;

namespace Platformer
{
    [Serializable]
    public class SpiderKing
    {
        /// <summary>
        /// Rect and Rect2 both rewrite this one field on every read, so a box only keeps its values
        /// once it has been returned.
        /// </summary>
        private Rectangle _rect;
        public float height = 1.0f;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;

        private GameScreen _gameScreen;
        public Vector2 mapPosition;
        public Vector2 ordMapPosition;
        public Vector2 direction;

        /// <summary>
        /// Set to twice GameScreen.speed and handed to MoveSprite on every Update.
        /// </summary>
        private float _speed = 0;

        public int wobject_num = 0;
        private int _wobject_on = 0;
        int statn;

        Microsoft.Xna.Framework.Vector2 acidsel;

        private List<Fire> _fires;

        private int _animateCounter = 0;
        private int _animateCount = 8;

        /// <summary>
        /// lv is the life pool; it starts at 100, loses fire damage and is set back to 100 after a
        /// defeat.
        /// </summary>
        public int kx = 0, ky = 0, t = 0, lv = 100;

        int fx, fy;

        public GameObject _go;
        public Animator _anim;
        public Transform _trans;
        SpriteRenderer _rend;
        Color _orgColour;

        /// <summary>
        /// Frames left in the black hit tint: it is set to 5, counts down once per Update, and the
        /// colour returns when it reaches 1.
        /// </summary>
        int hit;

        public SpiderKing()
        {
            _speed = GameScreen.speed * 2;
        }

        /// <summary>
        /// Clones the shared material and tints it red, so other sprites using the same material
        /// keep their colour; Reset destroys this clone.
        /// </summary>
        public SpiderKing(ref Map map, ref GameScreen gameScreen, Vector2 startPos, ref List<Fire> fires, ref float height)
        {
            this.height = height;
            _fires = fires;
            _gameScreen = gameScreen;
            mapPosition = startPos;
            ordMapPosition = new Vector2(startPos.x, startPos.y);
            _speed = GameScreen.speed * 2;
            _go = GameScreen.CreateSprite(0, 0, GameScreen.SpiderKing, height);
            _trans = _go.transform;
            _anim = _go.GetComponent<Animator>();
            _trans.localScale = new Vector3(3, 3, 1);
            Material mmat = new Material(_go.renderer.sharedMaterial);
            mmat.color = Color.red;
            _go.renderer.sharedMaterial = mmat;
            // Goes through the property rather than the field, so the object is shown and _rend is
            // cached before Update reads it.
            wobject_on = 1;
        }

        /// <summary>
        /// A value of 1 shows the sprite and records the current position as the respawn point; any
        /// other value hides it. _orgColour is captured only on the first activation.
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
            get { return GameScreen.tileSize; }
        }

        public void Update()
        {
            // Trace: hit set to 5 becomes 4, 3, 2 and 1 over the next four Updates, and the fifth
            // Update restores the colour.
            if (hit == 1)
            {
                _rend.color = _orgColour;
                hit = 0;
            }
            else if (hit > 1)
            {
                hit--;
            }

            // Contact damages the wizard by 1 on every frame that the two overlap.
            if (soverlap())
            {
                MapLoad.gMapState._wizard.Hit(1);
            }

            // Only the first matching fire is handled in each frame.
            Fire hitFire = soverlapFires();
            if (hitFire != null)
            {
                hitFire.Reset();
                // Example with damage 30: lv goes 100, 70, 40, 10, -20, and the fourth hit scores
                // 20 and respawns the enemy.
                lv -= hitFire.damage;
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
                    _rend.color = Color.black;
                    this.hit = 5;
                }
            }

            // Range(1,3) yields 1 or 2, so the new heading is y = -1 or y = +1.
            if (direction.x == 0 && direction.y == 0)
            {
                int r = UnityEngine.Random.Range(1, 3);
                direction.y = (r - 1) * 2 - 1;
                direction.x = 0;
            }

            // The move is set up with the current direction; the random turn below changes only
            // the field, and a successful move then overwrites it with NewDirection.
            MoveSprite moveSprite = new MoveSprite(ref MapLoad.gMapState._map, Rect, direction, _speed);
            if (direction.x != 0)
            {
                // Range(1,4) yields 1 to 3, so a horizontal heading switches to (0,1) about one
                // time in three.
                int r = UnityEngine.Random.Range(1, 4);
                if (r == 1)
                {
                    direction.x = 0;
                    direction.y = 1;
                }
            }
			// Blocked moves rotate the heading: (-1,0) to (0,1), (1,0) to (0,-1), (0,1) to (1,0),
			// and anything else to (-1,0).
			if (moveSprite.Move((int)height))
            {
                mapPosition.x = moveSprite.NewPosition.X;
                mapPosition.y = moveSprite.NewPosition.Y;
                direction = moveSprite.NewDirection;
            }
			else if (direction.x == -1)
			{
				direction.x = 0;
				direction.y = 1;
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
			//	set animation direction
			int animation = 0;
			if(direction.y == -1){ animation = 0;}
			if(direction.y == 1){ animation = 2;}
			if(direction.x == -1){ animation = 3;}
			if(direction.x == 1){animation = 1;}
			_anim.SetInteger ("Direction", animation);
        }

        public void StartSpider()
        {
            

        }
        public void CreatSpider()
        {
            // Makes the current position the respawn point before showing the sprite again.
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;

            int x = (int)mapPosition.x + tileSize / 2;
            int y = (int)mapPosition.y + tileSize / 2;

            int tile = GetCurrentTile(x, y);

            wobject_on = 1;

        }

        int GetCurrentTile(int x, int y)
        {
            return MapLoad.gMapState._map.wgetworldblock(x, y);
        }

        /// <summary>
        /// Calls Update on the map at the same cell after writing, so the tile change takes effect
        /// there.
        /// </summary>
        void SetCurrentTile(int x, int y, int tile)
        {
            MapLoad.gMapState._map.wputworldblock(x, y, tile);
            MapLoad.gMapState._map.Update(x, y);
        }

        bool soverlap()
        {
            // Heights are compared exactly, so the two only collide when they are on the same
            // layer.
            if (MapLoad.gMapState._wizard.height != height)
            {
                return false;
            }

            return PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, Rect2);
        }

        Fire soverlapFires()
        {
            foreach (Fire fire in MapLoad.gMapState._fire)
            {
                // Fires that are inactive or on another height are skipped, and null is returned
                // when none overlap.
                if (fire.wobject_on == 1 && fire.height == height &&
                    PlatformerGame.Intersect(fire.Rect, Rect2))
                {
                    return fire;
                }
            }

            return null;
        }

        /// <summary>
        /// A box one tile in size at the map position, used for movement; with tileSize 16 it is 15
        /// by 15.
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
        /// The larger hit box used for the wizard and fires; with tileSize 16 it spans x-8 to x+22,
        /// which is centred on Rect.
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

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            // The batch is not used; only the Unity transform is placed, at layer height - 1.
            GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height - 1);
        }

        private void Animate()
        {
            _animateCounter++;
            // The counter runs 1 to 8 and then 0, so a cycle has nine values.
            if (_animateCounter > _animateCount)
            {
                _animateCounter = 0;
            }

            if (direction.y > 0)
            {
                // Trace for y > 0: counter 0-1 gives 45, 2-3 gives 46, 4-5 gives 47, and 6-8 gives
                // 46. Later checks overwrite earlier ones.
                if (_animateCounter / 2 < 3)
                {
                    wobject_num = 45 + (_animateCounter/2);
                }
                else
                {
                    wobject_num = 46;
                }
            }

            if (direction.y < 0)
            {
                if (_animateCounter / 2 < 3)
                {
                    wobject_num = 48 + (_animateCounter / 2);
                }
                else
                {
                    wobject_num = 49;
                }
            }

            if (direction.x > 0)
            {

                if (_animateCounter / 2 < 3)
                {
                    wobject_num = 51 + (_animateCounter/2);
                }
                else
                {
                    wobject_num = 52;
                }
            }

            if (direction.x < 0)
            {
                if (_animateCounter / 2 < 3)
                {
                    wobject_num = 54 + (_animateCounter/2);
                }
                else
                {
                    wobject_num = 55;
                }
            }
        }

        public void Reset()
        {
			if(_go != null) {
				// The cloned material is destroyed along with the object, and nulling _go makes a
				// second call do nothing.
				UnityEngine.GameObject.DestroyImmediate(_go.renderer.sharedMaterial);
				UnityEngine.GameObject.DestroyImmediate(_go);
                _go = null;
            }
        }
    }

    public class Sprites
    {
        Sprite[] _sprites;

        public Sprites()
        {

        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // The loop fills slots 0 to 94 from A1 to A95, so slot 95 stays null.
            _sprites = new Sprite[96];
            for (int i = 0; i < 95 ;i++ )
            {
                Texture2D texture = content.Load<Texture2D>("Sprites/A"+(i+1));
                // Each sprite is a 16 by 16 slice taken from the texture corner, with pivot (0,0)
                // and 100 pixels per unit.
                _sprites[i] = Sprite.Create(texture.UnityTexture, new UnityEngine.Rect(0.0f, 0.0f, 16.0f, 16.0f), new UnityEngine.Vector2(0, 0), 100);
            }
        } 
        
        /// <summary>
        /// An index above 95 throws IndexOutOfRangeException.
        /// </summary>
        public Sprite SpriteImages(int index)
        {
            return _sprites[index];
        }
    }

    /// <summary>
    /// Controls the collision detection and response behavior of a tile.
    /// </summary>
    struct Tile
    {
        public Texture2D Texture;
        public TileCollision Collision;


        /// <summary>
        /// Constructs a new tile.
        /// </summary>
        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;

        }


        public const int Width = 40;
        public const int Height = 32;

        /// <summary>
        /// Built from the Width and Height constants, 40 by 32.
        /// </summary>
        static public readonly Microsoft.Xna.Framework.Vector2 Size = new Microsoft.Xna.Framework.Vector2(Width, Height);
    }

    public class Title
    {
        private Texture2D _title;

        public Title()
        {

        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            _title = content.Load<Texture2D>("MainScreen/mainscreenmiddle");
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice = batch.GraphicsDevice;
            int width = UnityEngine.Screen.width;
            int height = UnityEngine.Screen.height;
            // The source rectangle is the screen size, taken from the top-left of the texture, and
            // it is drawn at the origin with no rotation.
            batch.Draw(_title,
                        new Microsoft.Xna.Framework.Vector2(0, 0),
                        new Microsoft.Xna.Framework.Rectangle(0, 0, width, height),
                        Microsoft.Xna.Framework.Graphics.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0.0f, 0.0f),
                        0.0f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
        }
    }
}
