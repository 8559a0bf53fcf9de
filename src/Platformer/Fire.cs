/*
 * Moves one fire shot over the tile map using the wobject_on state: 1 flies, 3 shows an explosion
 * that counts down, and other values run ForceKill. The property setter switches between the flame
 * sprite, chosen from eight prefabs by the sign of each direction component, and the explosion
 * sprite, and destroys the sprite otherwise. Update drives FireMove, which steps the shot and
 * reacts to webs, force and special tiles, blocking tiles and the wizard. Draw copies the position
 * onto the sprite. Sizes use half of GameScreen.tileSize, and each constructor rewrites the shared
 * static Speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using UnityEngine;

using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;

namespace Platformer
{
    [Serializable]
    public class Fire
    {
		public int _wobject_on;
		/// <summary>
		/// Shared by all shots: each constructor sets it to three times GameScreen.speed, and
		/// ForceKill restores _speed from it.
		/// </summary>
		public static float Speed = 8f;
        public Vector2 mapPosition;
        public Vector2 direction;
        public float _speed;
        public int wobject_num = 0;
		public GameObject _go;
		public Transform _trans;
		public int distance = 0;

        /// <summary>
        /// Counts special tiles left while flying and the remaining updates of the explosion in
        /// state 3.
        /// </summary>
        private int _health;
       
        public Rectangle _rect = new Rectangle();

        public float height = 1;
        /// <summary>
        /// Set from MapLoad.gMapState._firef, clamped to 1..8, each time a flame sprite is built.
        /// </summary>
        public int damage = 1;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;

        public Fire(GameScreen gameScreen, Vector2 startPos)
        {
            Speed = GameScreen.speed * 3;
            mapPosition = startPos;
            _speed = Speed; // set to full speed
            wobject_num = 0;
        }

        public int wobject_on
        {
			get
			{
				return this._wobject_on;
			}
			// With a sprite present, 1 builds a new flame, 3 replaces it with the explosion and
			// other values destroy it; with none, 1 builds the flame and 2 the explosion.
			set
			{
				this._wobject_on = value;

				if (this._go != null)
				{
					if (value == 1)
					{
						this.CreateFireSprite();
					}
					else if (value == 3)
					{
						CreateBangSprite();
					}
                    else
                    {
                        GameObject.DestroyImmediate(this._go);
                        this._go = null;
                    }
				}
				else
				{
					if (value == 1)
					{
						CreateFireSprite();
					}
					else if (value == 2)
					{
						CreateBangSprite();
					}
				}
			}
        }

        private void CreateFireSprite()
        {
            // Chooses the prefab from the signs of direction, so (1, -1) picks FireUpRight; each
            // branch assigns a fresh sprite.
            if (direction.x == 0 && direction.y < 0)//Up
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireUp);
            }

            if (direction.x == 0 && direction.y > 0)//Down
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireDown);
            }

            if (direction.x < 0 && direction.y == 0)//Left
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireLeft);
            }

            if (direction.x > 0 && direction.y == 0)//Right
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireRight);
            }

            if (direction.x > 0 && direction.y < 0)//RightUp
            {
                 _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireUpRight);
            }

            if (direction.x > 0 && direction.y > 0)//RightDown
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireDownRight);
            }

            if (direction.x < 0 && direction.y < 0)//LeftUp
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireUpLeft);
            }

            if (direction.x < 0 && direction.y > 0)//LeftDown
            {
                _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.FireDownLeft);
            }
            
                // Flying shots start with 20 health and a fresh range count.
                _health = 20;
            _trans = _go.transform;
            GameObject lastChild = null; 
            // Only the last child is kept, the one whose Light2D is tinted or hidden below.
            foreach (Transform child in _trans)
            {
                //child is your child transform

                lastChild = child.gameObject;
            }
            
            distance = 0;
            SpriteRenderer sr = _go.GetComponent<SpriteRenderer>();
            // Heights above 1.2 draw on the TopSprites layer and all others on Sprites.
            if (height > 1.2f)
            {
                sr.sortingLayerName = "TopSprites";
            }
            else if (height < 1.3f)
            {
                sr.sortingLayerName = "Sprites";
            }

            damage = MapLoad.gMapState._firef;
            if (MapLoad.gMapState._firef < 1)
            {
                damage = 1;
            }
            if (MapLoad.gMapState._firef > 8)
            {
                damage = 8;
            }

            // The colour switch reads _firef unclamped: 0 and 1 are white, 2 to 7 have their own
            // colours, and any other value, e.g. 12, gets the yellow-red midpoint while damage is
            // 8.
            switch (MapLoad.gMapState._firef)
            {
                case 0:
                    sr.material.color = Color.white;
                    break;
                case 1:
                    sr.material.color = Color.white;
                    break;
                case 2:
                    sr.material.color = Color.yellow;
                    break;    
                case 3:
                    sr.material.color = Color.magenta;
                    break;
                case 4:
                    sr.material.color = Color.green;
                    break;
                case 5:
                    sr.material.color = Color.grey;
                    break;
                case 6:
                    sr.material.color = Color.red;
                    break;
                case 7:
                    sr.material.color = Color.blue;
                    break;
                default:
                    sr.material.color = Color.Lerp(Color.yellow, Color.red, 0.5f);
                    break;
            }

            if (lastChild != null)
            {
                // With Settings.Gfx 0 the light child is switched off, otherwise its light takes
                // the flame colour.
                if (Settings.Gfx == 0)
                {
                    lastChild.SetActive(false);
                }
                else
                {
                    lastChild.GetComponent<Light2D>().LightColor = sr.material.color;
                }
            }

            sr.enabled = true;
        }

        private void CreateBangSprite()
        {
            if (_go != null)
            {
                GameObject.DestroyImmediate(_go);
                _go = null;
            }
            _go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, GameScreen.Bang);
      
            
            // Explosion countdown: Update spends one per update, so the explosion lasts four
            // updates, 3, 2, 1, then 0 ends it.
            _health = 3;
            _go.SetActive(true);
            _go.renderer.enabled = true;
            _trans = _go.transform;
        }

        /// <summary>
        /// Half of GameScreen.tileSize; the shot's rectangle, centre offset and draw offset all use
        /// this smaller size.
        /// </summary>
        public int tileSize
        {
            get { return (GameScreen.tileSize/2); }
        }
        
        public void Update()
        {
            if (wobject_on == 1)
            {
                FireMove(_speed);
                distance++;
            }
            else if (wobject_on == 3)
            {
                if (_health < 1)
                {
                    // State 0 destroys the explosion sprite through the setter.
                    wobject_on = 0;
                }
                else
                {
                    _health--;
                }
            }
            else
            {
                ForceKill();
            }
        }

        public void Update(float speed)
        {
            FireMove(speed);
        }

        public void Draw(SpriteBatch batch)
        {
            if (_go != null)
            {
                // Only flames and explosions are placed: a quarter tile back on both axes, with 6
                // added to y, and drawn at height + 0.3.
                if (wobject_on == 1 || wobject_on == 3)
                {
                    GameScreen.MoveGameObject(ref _trans, mapPosition.x - tileSize/2, mapPosition.y - tileSize/2 + 6, height + 0.3f);
                }
            }
        }

		private Vector2 NewPosition(Vector2 direction, float speed)
		{
			return new Vector2(this.mapPosition.x + direction.x * speed,
				                          this.mapPosition.y + direction.y * speed);
		}

		private void UpdatePos(Vector2 direction, float speed)
		{
			this.mapPosition = this.NewPosition(direction, speed);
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
        
        private void FireMove(float speed)
        {
            UpdatePos(direction, speed);
            int x;
            int y;
            int mapx;
            int mapy;
            int oldDirX;
            int ny;

            // ball traveled to far
            if ((distance) > 40)
            {
                // Movement happens before the range check, so the shot ends on its 42nd flying
                // update, after moving.
                wobject_on = 3;
                return;
            }

            // mapx and mapy are the shot's centre: the top-left plus half of its half-tile size.
            mapx = (int)mapPosition.x + (tileSize / 2);
            mapy = (int)mapPosition.y + (tileSize / 2);

            Map.tileType tileType = MapLoad.gMapState._map.wgetworld(mapx, mapy);
            if (tileType == Map.tileType.Web)
            {
                if (MapLoad.gMapState._map.DestroyWeb(mapx, mapy, height) == true)
                {
                    wobject_on = 3;
                    return;
                }
            }

            oldDirX = (int)direction.x;
            ny = (int)direction.y;
            // Force and special tiles only act at height 1; higher shots ignore them.
            if (height == 1)
            {
                // Force tiles turn the shot onto one axis, snap it to the tile, set a whole-tile
                // speed and enter state 2, which destroys the flame and lets ForceKill carry it.
                if (tileType == Map.tileType.Force4)
                {
                    direction.x = 0;
                    direction.y = 1;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    wobject_on = 2;
                }
                if (tileType == Map.tileType.Force1)
                {
                    direction.x = 1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    wobject_on = 2;
                }
                if (tileType == Map.tileType.Force3)
                {
                    direction.x = 0;
                    direction.y = -1;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    wobject_on = 2;
                }
                if (tileType == Map.tileType.Force2)
                {
                    direction.x = -1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    wobject_on = 2;
                }
                if (tileType == Map.tileType.Special1)
                {

                    // Jumps to the tile given by keyx and keyy for this tile plus one tile along
                    // the direction, costing one health.
                    x = ((MapLoad.gMapState._map.keyx(mapx / GameScreen.tileSize, (mapy / GameScreen.tileSize))) + (int)direction.x) * GameScreen.tileSize;
                    y = ((MapLoad.gMapState._map.keyy(mapx / GameScreen.tileSize, (mapy / GameScreen.tileSize)))  + (int)direction.y ) * GameScreen.tileSize;

                    mapx = x;
                    mapy = y;

                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    _health--;
                }
                if (tileType == Map.tileType.Special2)
                {

                    // Turns 90 degrees. oldDirX keeps the old x component.
                    direction.x = (int)direction.y;
                    direction.y = oldDirX * -1;

                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    // After the turn the shot is snapped and pushed half a tile, then returns
                    // before the wall and wizard checks.
                    UpdatePos(direction, GameScreen.tileSize / 2);
                    _health--;

                    return;
                }
                if (tileType == Map.tileType.Special3)
                {

                    // Reverses the shot, with the same snap, half-tile push and early return as
                    // the turn.
                    direction.x *= -1;
                    direction.y *= -1;

                    SetMapPositionMiddle(new Vector2(mapx, mapy));
                    UpdatePos(direction, GameScreen.tileSize / 2);
                    _health--;
                    return;
                }
            }


            // A blocked tile starts the explosion unless a force tile has just switched the shot
            // to state 2.
            if ((MapLoad.gMapState._map.MoveOKFly(mapx, mapy, (int)height) == false) && (wobject_on != 2))
            {
                wobject_on = 3;
            }
            
            if(PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, this.Rect) == true)
            {
                wobject_on = 3;
                MapLoad.gMapState._wizard.Hit(2);
            }
            // Running out of health explodes the shot; the explosion then resets health to 3.
            if (_health < 0)
            {
                _health = 0;
                wobject_on = 3;
            }
        }

		/// <summary>
		/// Turns a centre point into the top-left corner using a quarter of GameScreen.tileSize.
		/// </summary>
		public void SetMapPosition(Vector2 newMapPosition)
		{
            var halfTile = (tileSize / 2);
            mapPosition = new Vector2(newMapPosition.x - halfTile, newMapPosition.y - halfTile);
		}

		/// <summary>
		/// Snaps to the full tile's centre: with GameScreen.tileSize 32, x = 70 gives 80 and a
		/// stored top-left of 72.
		/// </summary>
		public void SetMapPositionMiddle(Vector2 newMapPosition)
		{
			int tx;
			int ty;
			
			tx = (((int)(newMapPosition.x / GameScreen.tileSize)) * GameScreen.tileSize + (GameScreen.tileSize / 2 ) );
			ty = (((int)(newMapPosition.y / GameScreen.tileSize)) * GameScreen.tileSize + (GameScreen.tileSize / 2 ));

            this.SetMapPosition(new Vector2(tx, ty));
		}
		
		
		
		
		
		/// <summary>
		/// Steps the shot by its current speed; when DestroyForce reports false at the new
		/// top-left, the speed returns to Speed and the state to 0.
		/// </summary>
		public void ForceKill()
		{
			UpdatePos(direction, _speed);

			int mapx = (int)mapPosition.x;
			int mapy = (int)mapPosition.y;

            if (MapLoad.gMapState._map.DestroyForce(mapx, mapy) == false)
            {
                this._speed = Fire.Speed;
                this.wobject_on = 0;
            }
		}
        
		/// <summary>
		/// A square of half a tile at the top-left position, rebuilt into _rect on each read.
		/// </summary>
		public Rectangle Rect
		{
			get 
			{
				_rect.X = (int)mapPosition.x;
				_rect.Y = (int)mapPosition.y;
                _rect.Width = tileSize;
                _rect.Height = tileSize;
				return _rect;									
			}
		}

        public void Reset()
        {
            if (_go != null)
            {
                GameObject.DestroyImmediate(_go);
            }
            wobject_on = 0;
            _go = null;
        }

    }
}
