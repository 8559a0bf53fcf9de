/*
 * Holds two pieces of game code: a static accelerometer that must be initialised exactly once
 * before its state is read, and the acid enemy. Each acid owns a sprite GameObject whose
 * visibility follows its wobject_on state. Putacid sends it home with a random chase mode,
 * StartAcid shows it fully transparent, and repeated CreatAcid calls fade it in until it is
 * active. Update resolves collisions before moving: touching the wizard on the same height costs a
 * hit, and touching a lit fire puts the fire out and scores. Both cases hide the acid and return
 * it to its start position, and Draw copies mapPosition onto the Unity transform.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Rectangle = Microsoft.Xna.Framework.Rectangle;


namespace Platformer
{
    public static class Accelerometer
    {

        static bool isActive;

        static bool isInitialized = false;

        /// <summary>
        /// Initializes the accelerometer.
        /// </summary>
        public static void Initialize()
        {
            // A second call throws, so initialisation happens exactly once per run.
            if (isInitialized)
            {
                throw new InvalidOperationException("Initialize can only be called once");
            }

            isInitialized = true;
        }

        /// <summary>
        /// Gets the state of the accelerometer.
        /// </summary>
        /// <returns>The state of the accelerometer.</returns>
        public static AccelerometerState GetState()
        {
            if (!isInitialized)
            {
                throw new InvalidOperationException("You must Initialize before you can call GetState");
            }

            // Returns a default-constructed vector with the current isActive flag; no device is
            // read.
            return new AccelerometerState(new Microsoft.Xna.Framework.Vector3(), isActive);
        }
    }

	[Serializable]
	public class Acid
    {
        # region members

        private GameScreen _gameScreen;

        public Vector2 mapPosition;
        /// <summary>
        /// Home position, which Putacid and both collision branches copy back into mapPosition.
        /// </summary>
        public Vector2 ordMapPosition;
        /// <summary>
        /// Per-axis step of -1, 0 or 1, handed to MoveSprite together with _speed.
        /// </summary>
        public Vector2 direction;

        private float _speed;


        public int wobject_num;

        /// <summary>
        /// Backing field of wobject_on. CreatAcid sets 1 when fully faded in, Putacid sets 2,
        /// StartAcid and the fade set 6, and collisions set 400, which the setter treats as out of
        /// range and hides.
        /// </summary>
        public int _wobject_on;
		/// <summary>
		/// 0 means wander and 1 means chase; the value is picked at random in Putacid.
		/// </summary>
		private int chaseMode;
		private Microsoft.Xna.Framework.Vector2 acidsel;
		private List<Fire> _fires;


        public GameObject _go;
        public Transform _trans;

        
        private SpriteRenderer _rend;
        private Color _orgColour;
        /// <summary>
        /// Current alpha during the fade-in, raised by 0.1 per CreatAcid call.
        /// </summary>
        private float _fade;
        /// <summary>
        /// Reused by the Rect getter, which rewrites its fields on every read.
        /// </summary>
        private Rectangle _rect = new Rectangle();
        public float height = 1;

        private Microsoft.Xna.Framework.Graphics.Color tilecolour = Microsoft.Xna.Framework.Graphics.Color.White;


        #endregion


        # region constructors

		public Acid() 
        {
            // Half the game speed. Only an exact 0 is bumped to 1, so a speed of 1 gives 0.5.
            _speed = GameScreen.speed / 2f;
            if (_speed == 0)
                _speed = 1;

        }
		public Acid(ref Map map, ref GameScreen gameScreen, Vector2 startPos, ref Wizard wizard, ref List<Fire> fires, ref float height) 
		{
			_fires = fires;
            _gameScreen = gameScreen;

            mapPosition = startPos ;
			// This copy is taken before Putacid, which moves mapPosition back onto ordMapPosition.
			ordMapPosition = new Vector2 (startPos.x, startPos.y);

			_speed = GameScreen.speed / 2f;
			if (_speed == 0)
				_speed = 1;

			// The sprite is created from the height parameter; the height field is only assigned
			// after Putacid.
			_go = GameScreen.CreateSprite(0, 0, GameScreen.Acid, height);
			_trans = _go.transform;

			// Putacid overwrites this with 33 straight away.
			wobject_num = 0; //remove from screen
			Putacid();
			this.height = height;

		}

		#endregion

		# region other methods

		public int wobject_on
		{
			get { return _wobject_on; }
			// Needs _go. Values 1 to 6 cache the renderer and original colour on first use, and
			// only 6 activates the GameObject, while 1 to 5 leave its active state as it is.
			// Anything else, such as 0 or 400, deactivates it, which throws once Reset has nulled
			// _go.
			set
			{
				_wobject_on = value;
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

            // Collision checks run before movement, so an acid that scores a hit is back home
            // before it moves this frame.
            if (soverlap()) 
            {
                MapLoad.gMapState._wizard.Hit(10);
				// lose a life
                // reset acid to inactive and send it home
                wobject_on = 400;
                mapPosition.x = ordMapPosition.x;
                mapPosition.y = ordMapPosition.y;
            }
			// Only the first lit fire found is put out in each update.
			Fire fireOver = soverlapFires();
			if(fireOver != null)
            {
                //hits fire - puts it off
                fireOver.Reset();
				fireOver.wobject_on = 0;
                MapLoad.gMapState._score++;
                wobject_on = 400;
                mapPosition.x = ordMapPosition.x;
                mapPosition.y = ordMapPosition.y;

            }

			// chaseMode 0 wanders in straight lines, and any other value chases the wizard.
			if (chaseMode == 0) {
				// An acid with no direction picks a vertical step before moving.
				if ((direction.x == 0) && (direction.y == 0)) 
				{
					// Random.Range with integers excludes the upper bound, so roll is 1 or 2 and
					// the step is -1 or +1.
					int roll = Random.Range(1,3);
					direction.y =((roll-1) * 2 -1);
					direction.x = 0;
				}

				MoveSprite ms = new MoveSprite(ref MapLoad.gMapState._map, Rect, direction, _speed); 
				if (ms.Move((int)height)) {
					mapPosition.x = ms.NewPosition.X;
					mapPosition.y = ms.NewPosition.Y;
					direction = ms.NewDirection;
				}
				else
				{
					direction = ms.NewDirection ;
					// Range(1,5) gives 1 to 4, so 3 or 4 (half the time) chooses a vertical step
					// and 1 or 2 a horizontal one. Both components are then overwritten, so
					// MoveSprite's returned direction is replaced.
					int rowcol = Random.Range(1,5);
					if (rowcol > 2) {
						int roll = Random.Range(1,3);
						direction.y =((roll-1) * 2 -1);
						direction.x = 0;
					}
					else
					{
						int roll = Random.Range(1,3);
						direction.x =((roll-1) * 2 -1);
						direction.y = 0;
					}
				}


			} 
			else 
			{
				// Each axis becomes -1, 0 or 1 toward the wizard; an equal coordinate gives 0, and
				// differences on both axes give a diagonal step. For example, an acid at (40,80)
				// and the wizard at (100,20) give (1,-1).
				direction.y = 0;
				direction.x = 0;

				// head towards the wizard
				if (mapPosition.x < MapLoad.gMapState._wizard.mapPosition.x) {direction.x = 1;}
				if (mapPosition.x > MapLoad.gMapState._wizard.mapPosition.x) {direction.x = -1;}
				if (mapPosition.y < MapLoad.gMapState._wizard.mapPosition.y) {direction.y = 1;}
				if (mapPosition.y > MapLoad.gMapState._wizard.mapPosition.y) {direction.y = -1;}

				MoveSprite ms = new MoveSprite(ref MapLoad.gMapState._map, Rect, direction, _speed); 
				// If the move is blocked, position and direction are left as they were; direction
				// is rebuilt on the next update anyway.
				if (ms.Move((int)height)) {
					mapPosition.x = ms.NewPosition.X;
					mapPosition.y = ms.NewPosition.Y;
					direction = ms.NewDirection;
				}
			}
        }

		/// <summary>
		/// Example: mapPosition (10,5), direction (1,0) and speed 2 give (12,5).
		/// </summary>
		private Vector2 NewPosition(Vector2 direction, int speed) {
			return new Vector2(mapPosition.x + (direction.x * speed),
				mapPosition.y + (direction.y * speed));

		}

		private void UpdatePos(Vector2 direction, int speed) {

			mapPosition = NewPosition(direction, speed);

		}

		/// <summary>
        /// returns the value of the tile at the given x, y
        /// </summary>
        private int GetCurrentTile(int x, int y)
        {
            return MapLoad.gMapState._map.wgetworldblock(x, y);
        }

        /// <summary>
        /// Sets the tile at x, y
        /// </summary>
        private void SetCurrentTile(int x, int y, int tile)
        {
            MapLoad.gMapState._map.wputworldblock(x, y, tile);
            // Writes the block first, then asks the map to update that cell.
            MapLoad.gMapState._map.Update(x, y);
        }

		private bool soverlap()
		{ 
			// Exact float comparison, so the wizard and the acid must have the same height value
			// to collide.
			if (MapLoad.gMapState._wizard.height != height ) 
			{
				//overlapping on different levels
				return false ;
			}
			
			if (PlatformerGame.Intersect(MapLoad.gMapState._wizard.Rect, Rect)) 
			{
				return true ;
			}
			
			else
				return false ;
		}
		/// <summary>
		/// checks to see if the acid has hit a lit fire
		/// </summary>
		/// <returns>the fire that was hit, or <c>null</c> if none.</returns>
		private Fire soverlapFires ()
		{
			// Only fires with wobject_on 1 and an equal height count, and the first intersecting
			// one in list order wins.
			foreach (var item in MapLoad.gMapState._fire) {
				if (item.wobject_on == 1) { //it's on
					if (item.height == height) // different "layers"
					{
						if (PlatformerGame.Intersect(item.Rect, Rect)) {
							// returns which flame it's hit
							return item;
						}
					}
				}
			}
			return null;
		}
		
		public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch) {
			// The batch is not used; the transform is moved to mapPosition with height - 1 as the
			// third argument.
			GameScreen.MoveGameObject3(ref _trans, mapPosition.x, mapPosition.y, height - 1);
			
		}

		public Rectangle Rect {
			get {
				// Truncates the float position. For example, tileSize 32 at (40.7, 12.2) gives a
				// 31 x 31 box at (40, 12).
				_rect.X = (int) mapPosition.x;
				_rect.Y = (int) mapPosition.y;
				_rect.Width = tileSize-1;
				_rect.Height = tileSize-1 ;
				return _rect;
			}
		}


		public void Reset()
		{
			if (_go!=null)
			{
				// Afterwards _go is null, so the wobject_on setter and the methods that use _go or
				// the renderer must not be called again.
				GameObject.DestroyImmediate(_go);
				
				_go = null;
			}
		}
        
        public void StartAcid()
        {
            // The current position becomes the new home that collisions return the acid to.
            ordMapPosition.x = mapPosition.x;
            ordMapPosition.y = mapPosition.y;
            _fade = 0f;

            if (_rend == null)
            {
                   _rend = _go.GetComponent<SpriteRenderer>();
                _orgColour = _rend.color;
            }

            // Alpha 0 while state 6 activates the GameObject, so the acid is present but invisible
            // until CreatAcid fades it in.
            _rend.color = new Color(1f, 1f, 1f, _fade);
            wobject_on = 6; //display false starts 

        }

        /// <summary>
        /// Meant for repeated calls. Each call below full alpha raises _fade by 0.1 and keeps state
        /// 6. With an original alpha of 1, it takes about ten calls before the else branch restores
        /// the original colour and sets state 1. _rend must already be cached, which the wobject_on
        /// setter does during construction.
        /// </summary>
        public void CreatAcid()
        {
            var middlex = (int)mapPosition.x + (tileSize / 2);
            var middley = (int)mapPosition.y + (tileSize / 2);
           int newtile = GetCurrentTile(middlex, middley);

            //fade the acid in until it reaches its full colour, then make it active
            if (_fade < _orgColour.a)
            {
                
                _rend.color = new Color(_orgColour.r, _orgColour.g, _orgColour.b, _fade);
                wobject_on = 6;
               
                _fade += 0.1f;


            }
            else
            {
                _fade = 1f;
                _rend.color = _orgColour;
                wobject_on = 1;
                
            }
        }
        public void Putacid(){

            wobject_on = 2; //show it
			chaseMode = Random.Range(1,3)-1;  //0 or 1
            wobject_num = 33; // place in acid array

            // Each placement starts the acid heading right along x.
            direction.x = 1f;
            direction.y = 0f;

            mapPosition.x = ordMapPosition.x;
            mapPosition.y = ordMapPosition.y;
            
        }
        
    }
    #endregion
}
