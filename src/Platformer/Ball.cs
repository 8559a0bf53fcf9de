/*
 * Moves a fired ball across the tile map, driven by the wobject_on state: 1 flies, 3 ends the
 * flight on the next update, and other values run ForceKill. StartBall puts the ball back at its
 * spawn point, picks one of eight directions from the map's key at that tile and sets state 1,
 * whose setter builds or reuses the sprite. Update then calls FireMove, which steps the position
 * and reacts to the tiles and the wizard held in MapLoad.gMapState. Draw copies the map position
 * onto the sprite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using UnityEngine;

using Vector2 = UnityEngine.Vector2;
using Color = Microsoft.Xna.Framework.Graphics.Color;

namespace Platformer
{
	[Serializable]
	public class Ball
	{
        /// <summary>
        /// Top-left corner of the ball in map pixels; its centre is half a tile further on each
        /// axis.
        /// </summary>
        public Vector2 mapPosition;
		public Vector2 ordMapPosition;
		public Vector2 direction;
		public float _speed;
        public int wobject_num = 0; //79 fire
		public GameObject _go;
		public Transform _trans;
		/// <summary>
		/// Number of flying updates since the sprite was last created; FireMove ends the flight
		/// once it passes the type's range.
		/// </summary>
		public int distance = 0;

        public float height = 1;
        
		private Rectangle _rect = new Rectangle();
        private int _type;

        public int _wobject_on;
        private Microsoft.Xna.Framework.Vector2 acidsel;
        private List<Fire> _fires;

        public Ball()
		{
			_speed = GameScreen.speed * 3; // set to full speed
            _ballSize = tileSize / 4;
		}

		public Ball(ref GameScreen gameScreen, Vector2 startPos)
		{
            mapPosition = startPos;
			this.ordMapPosition = new Vector2(startPos.x, startPos.y);
			_speed = GameScreen.speed * 3; // set to full speed
			_ballSize = tileSize / 4;
		}
		/// <summary>
		/// Setting 1 builds or re-shows the sprite and refills distance and health; any other value
		/// hides an existing sprite.
		/// </summary>
		public int wobject_on 
		{
			
			get 
			{
				return _wobject_on;
			}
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

		public void StartBall()
		{
            mapPosition = new Vector2(this.ordMapPosition.x, this.ordMapPosition.y);
            // Reads the map's key at the spawn tile; it decides whether the ball flies diagonally
            // or straight and how fast.
            _type = MapLoad.gMapState._map.keyx((int)(this.ordMapPosition.x / GameScreen.tileSize), (int)(this.ordMapPosition.y / GameScreen.tileSize));
            _speed = GameScreen.speed*3;// set to full speed  

            // Each shot advances to the next of the eight directions, then the parity rules below
            // skip directions the type forbids: even indices are diagonals and odd ones are
            // straight. Types 3, 4 and 5 also drop to base speed.
            _dir++;
            if (_type == 0)
            {
                if ((_dir % 2) == 1)
                {
                    _dir++;
                }
            }
            if (_type == 1)
            {
                if ((_dir % 2) == 0)
                {
                    _dir++;
                }
            }

            if (_type == 3)
            {
                if ((_dir % 2) == 1)
                {
                    _dir++;
                }
                _speed = GameScreen.speed;
            }
            if (_type == 4)
            {
                if ((_dir % 2) == 0)
                {
                    _dir++;
                }
                _speed = GameScreen.speed;
            }
            if (_type == 5)
            {
                _speed = GameScreen.speed;
            }

            // Wrapping past 7 can break the parity rule, so it is applied again: type 1 at _dir 7
            // goes to 8, then 9, wraps to 0 and ends on 1, direction (0, 1).
            if (_dir > 7 )
			{
				_dir = 0;
			}
            if (_type == 0)
            {
                if ((_dir % 2) == 1)
                {
                    _dir++;
                }
            }
            else if (_type == 1 || _type == 4)
            {
                if ((_dir % 2) == 0)
                {
                    _dir++;
                }
            }
            fx = dx[_dir] * _speed;
            fy = dy[_dir] * _speed;
			direction.x = dx[_dir];
			direction.y = dy[_dir];
			wobject_on = 1;
			wobject_num = 79;
		}
		
		public void Update()
		{
			// State 3 lasts one update: it drops to 0, which hides the sprite; states 0 and 2 keep
			// calling ForceKill.
			if (wobject_on == 1)
			{
				FireMove(_speed);
				distance ++;
			}
			else if (wobject_on == 3)
			{
				wobject_on = 0;
			}
			else 
			{
                ForceKill();
			}
		}

        private void FireMove(float speed)
        {
            UpdatePos(direction, speed);
            int x;
            int y;
            int oldDirX;
            int ny;
            int centreY;

            int centreX;
            
            // how far can the ball travel
            int ballDistance = 10 * (_type + 1);

			// ball traveled to far
			if ((distance) > ballDistance)
			{
				// The range is 10 updates per type step and is checked after moving, so a type 3
				// ball ends on its 42nd flying update.
				wobject_on = 3;
                return;
			}
            centreX = (int)mapPosition.x + (tileSize / 2);
            centreY = (int)mapPosition.y + (tileSize / 2);

            Map.tileType tile = MapLoad.gMapState._map.wgetworld(centreX, centreY);

            if (tile == Map.tileType.Web)
            {
                // A web only stops the ball when DestroyWeb reports true; otherwise the ball flies
                // on.
                if(MapLoad.gMapState._map.DestroyWeb(centreX, centreY, height))
                {
                    wobject_on = 3;
                    return;
                }
            }

            oldDirX = (int)direction.x;
			ny = (int)direction.y;

            // Force tiles point the ball along one axis, snap it to the tile centre and switch to
            // state 2, where ForceKill moves it a whole tile per update and the setter hides the
            // sprite.
            if (height == 1)
            {
                if (tile == Map.tileType.Force4)
                {
                    direction.x = 0;
                    direction.y = 1;

                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(centreX, centreY));
                    wobject_on = 2;
                }
                if (tile == Map.tileType.Force1)
                {
                    direction.x = 1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(centreX, centreY));
                    wobject_on = 2;
                }
                if (tile == Map.tileType.Force3)
                {
                    direction.x = 0;
                    direction.y = -1;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(centreX, centreY));
                    wobject_on = 2;
                }
                if (tile == Map.tileType.Force2)
                {
                    direction.x = -1;
                    direction.y = 0;
                    _speed = GameScreen.tileSize;
                    SetMapPositionMiddle(new Vector2(centreX, centreY));
                    wobject_on = 2;
                }
            }
            // Moves the ball to the tile read from keyx and keyy for the current tile, one tile
            // further along its direction, and costs one health.
            if (tile == Map.tileType.Special1)
            {

                x = ((MapLoad.gMapState._map.keyx(centreX / GameScreen.tileSize, (centreY / GameScreen.tileSize))) + (int)direction.x) * GameScreen.tileSize;
                y = ((MapLoad.gMapState._map.keyy(centreX / GameScreen.tileSize, (centreY / GameScreen.tileSize)))  + (int)direction.y ) * GameScreen.tileSize;

                centreX = x;
                centreY = y;

                SetMapPositionMiddle(new Vector2(centreX, centreY));
                _health--;
            }
            if (tile == Map.tileType.Special2)
            {

                // Turns 90 degrees, so (1,0) becomes (0,-1). oldDirX keeps the old x because
                // direction.x has already been overwritten.
                direction.x = (int)direction.y;
                direction.y = oldDirX * -1;

                // After turning, the ball is snapped and pushed half a tile out, and the return
                // skips the wall and wizard checks this update; the reversal below does the same.
                SetMapPositionMiddle(new Vector2(centreX, centreY));
                UpdatePos(direction, GameScreen.tileSize/2);
                _health--;

                return;
            }
            if (tile == Map.tileType.Special3)
            {

                direction.x = direction.x * -1;
                direction.y = direction.y * -1;

                SetMapPositionMiddle(new Vector2(centreX, centreY));
                UpdatePos(direction, GameScreen.tileSize / 2);
                _health--;

                return;
            }


            // Blocked positions end the flight unless a force tile has just taken over in state 2.
            if ((MapLoad.gMapState._map.MoveOKFly(centreX, centreY, (int)height) == false) && (wobject_on != 2))
            {
                wobject_on = 3;
            }

            if (PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, this.Rect) == true)
            {
                wobject_on = 3;
                MapLoad.gMapState._wizard.Hit(2);
            }

            // Health starts at 20 and only special tiles spend it; once it falls below 0 the
            // flight ends.
            if (_health < 0)
            {
                _health = 0;
                wobject_on = 3;
            }
        }
        private bool soverlap()
        {
            bool olap = false;

            if (PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, this.Rect) == true)
            {
                olap = true;
            }



            return olap;
        }
		

		/// <summary>
		/// Takes a centre point and stores the matching top-left corner.
		/// </summary>
		public void SetMapPosition(Vector2 newMapPosition)
		{
			var halfTile = (tileSize / 2);
            mapPosition = new Vector2(newMapPosition.x - halfTile, newMapPosition.y - halfTile);
		}

		/// <summary>
		/// Snaps a point to the centre of its tile: with tileSize 32, x = 70 gives 80, stored as
		/// top-left 64.
		/// </summary>
		public void SetMapPositionMiddle(Vector2 newMapPosition)
		{
			int tx;
			int ty;
			
			tx = ((int)(newMapPosition.x / GameScreen.tileSize) * GameScreen.tileSize) + (GameScreen.tileSize / 2);
			ty = ((int)(newMapPosition.y / GameScreen.tileSize) * GameScreen.tileSize) + (GameScreen.tileSize / 2);

            this.SetMapPosition(new Vector2(tx, ty));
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
		
		public void  Draw(SpriteBatch batch)
		{
			GameScreen.MoveGameObject(ref _trans, mapPosition.x, mapPosition.y);
		}

		/// <summary>
		/// Rebuilds the shared _rect from the current position on each read, one pixel narrower and
		/// shorter than a tile.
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
		
		public void Reset()
		{
			if (_go != null)
			{
				GameObject.DestroyImmediate(_go);
				_go = null;
			}
		}

		private void CreateFireSprite()
		{
			if (_go == null)
			{
				// First use builds the sprite from the _Ball prefab; later uses move the existing
				// one to the current position.
				_go = GameScreen.CreateSprite(mapPosition.x, mapPosition.y, MapLoad.gMapState._gameScreen._Ball);
				_trans = _go.transform;
				// With Settings.Gfx 0 all child objects of the sprite are switched off, leaving
				// only the root.
				if (Settings.Gfx == 0)
				{
					foreach (Transform child in _trans.transform)
					{
						//child is your child transform

						var go = child.gameObject;
						go.SetActive(false);
					}
				}
			}
			else
			{
				GameScreen.MoveGameObject(ref _trans, mapPosition.x, mapPosition.y);
			}
			distance = 0;
			_health = 20;
			_go.SetActive(true);
		}

		/// <summary>
		/// Steps the ball by its current speed, then asks DestroyForce about the new top-left
		/// position; once it reports false the speed becomes Fire.Speed and the state 0.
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

		private Color tilecolour = Color.White;

        /// <summary>
        /// Direction table indexed by _dir: even indices are diagonals, odd indices are axis moves,
        /// e.g. 3 is (1, 0).
        /// </summary>
        int []dx = new int[]{-1, 0, 1, 1, 1, 0,-1,-1};
        int []dy = new int[]{ 1, 1, 1, 0,-1,-1,-1, 0};
        int _ballSize;
        int _dir;
        int _health;

        private float fx;
        private float fy;

        private int lv;


	}
}
