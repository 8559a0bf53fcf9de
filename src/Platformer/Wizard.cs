/*
 * Runs the player character on a tile map. It keeps a pixel position, a height between ground
 * (1.0) and the raised floor (2.0), and a carried key or door state. Update is called each frame
 * with a move of -1, 0 or 1 per axis. It either plays out a teleport countdown, or it animates,
 * advances doors, adjusts the move against walls, applies it, picks up whatever lies under the new
 * centre and recomputes height on stairs. Map, score, life, fire and level live in the shared
 * MapLoad.gMapState, which these methods read and write directly. ResetValues creates the sprite
 * and fetches the Animator, AudioSource and halo that Update, Hit and the sound methods use.
 * LoadContent supplies the sound clips.
 */
using UnityEngine;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = Microsoft.Xna.Framework.Graphics.Color;

namespace Platformer
{
    /// <summary>
    /// Positions are in map pixels and measure from the top-left of a tile-sized box. Tile indices
    /// come from dividing a pixel coordinate by the tile size, and keyx/keyy links on the map
    /// connect a tile to another tile index.
    /// </summary>
    [Serializable]
    public class Wizard
    {
        /// <summary>
        /// Reused by the Rect getter. Each read overwrites it, and the getter hands back a copy
        /// because Rectangle is a struct.
        /// </summary>
        Rectangle _rect = new Rectangle();
        float speed = 2;  // this is multiplier not pixel count (so 2 x 1 pixels per update
        Color tilecolour = new Color(254, 254, 254);

        /// <summary>
        /// Top-left of the wizard in map pixels. mapCenterPosition adds half a tile to this for
        /// tile lookups.
        /// </summary>
        public Vector2 mapPosition;
        /// <summary>
        /// Teleport destination, height and countdown. PickUpItem fills these on a teleporter, and
        /// Update applies them when the countdown reaches 4.
        /// </summary>
        public Vector2 newPosition;
        public int newheight;
        public int wobject_num;
        /// <summary>
        /// Advanced by Animate once every five moving frames and never reset here.
        /// </summary>
        public int guyanim = 1;
        /// <summary>
        /// Last non-zero move requested, so the facing survives frames with no input.
        /// </summary>
        public Vector2 direction;

        public GameObject _go;
        public Animator _anim;
        public SoundEffect _hit;
        public SoundEffect _door;
        public SoundEffect _fire;
        public SoundEffect _star;
        public SoundEffect _pickup;
        public SoundEffect _tele;
        public Transform _trans;
        public AudioSource _audio;
        public Behaviour _shield;

        int cx, cy;
        public int kx, ky;  // activator door position
        /// <summary>
        /// Hold the previous door link while PickUpKeyItem swaps it into the key tile.
        /// </summary>
        int kx1, ky1;
        /// <summary>
        /// Floor1 means nothing carried and Key1..Key2 means a key is held. Door1 means the linked
        /// door at kx, ky is being opened frame by frame by CloseDoor.
        /// </summary>
        public Map.tileType ko; // activator object

        int firex = 8;
        int firey = 8;
        int fireq = 10;

        /// <summary>
        /// Facing index sent to the Animator: 0 for y+1, 1 for x+1 y+1, 2 for x+1, 3 for x+1 y-1, 4
        /// for y-1, 5 for x-1 y-1, 6 for x-1, 7 for x-1 y+1.
        /// </summary>
        int guydir;

        /// <summary>
        /// 1.0 is the ground floor and 2.0 the raised floor. Stairs produce values in between, and
        /// Draw passes height - 1 on to MoveWizard.
        /// </summary>
        public float height = 1.0f;

        /// <summary>
        /// Animate bumps guyanim when the counter exceeds this, so on every fifth call.
        /// </summary>
        int _animateCount = 4;

        int _animateCounter = 0;
        /// <summary>
        /// Number of hits the halo shield still absorbs. Bottle2 adds 10 and Hit removes one per
        /// call.
        /// </summary>
        int shieldHits;

        /// <summary>
        /// Restores per-game state and rebuilds the sprite. It must run before Update, Hit or any
        /// sound method, because those use _anim, _audio and _shield, which are fetched here.
        /// </summary>
        public void ResetValues()
        {
            // A negative tile position never equals a real tile index, so the first real frame
            // counts as entering a new tile.
            previousMapTilePosition = new Vector2(-1 * GameScreen.tileSize, -1 * GameScreen.tileSize);
            currentMapTilePosition = mapPosition;
            speed = GameScreen.speed;

            ko = Map.tileType.Floor1;  // no object

            MapLoad.gMapState._currentlevel = 1;
            firex = 8;
            firey = 8;  // wizard offset to top of tile
            fireq = 10; // projectile timer quantity
            MapLoad.gMapState._firef = 1;
            kx = 1;
            ky = 1;
            shieldHits = 0;
            direction = new Vector2(0, 1);


            // Destroys any sprite left from an earlier call so that only one wizard object exists.
            Reset();
            _go = GameScreen.CreateSprite(0, 0, GameScreen.Wizard);
            _trans = _go.transform;
            _anim = _go.GetComponent<Animator>();
            _audio = _go.AddComponent<AudioSource>();
            // The halo is looked up by component name and hidden until a Bottle2 is collected.
            _shield = (Behaviour)_go.GetComponent("Halo");
            SetShield(false);
        }

        public void Reset()
        {
            if (_go != null)
            {
                UnityEngine.Object.DestroyImmediate(_go);
                _go = null;
            }
        }

        public int halfTileSize
        {
            get { return tileSize / 2; }
        }

        public int tileSize
        {
            get { return GameScreen.tileSize; }
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            _hit = content.Load<SoundEffect>("Sounds/HIT");
            _door = content.Load<SoundEffect>("Sounds/DOOR");
            _fire = content.Load<SoundEffect>("Sounds/FIRE");
            _star = content.Load<SoundEffect>("Sounds/STAR");
            _pickup = content.Load<SoundEffect>("Sounds/PICK");
            _tele = content.Load<SoundEffect>("Sounds/TELE");

            // Either coordinate being zero moves both to 16.
            if (mapPosition.x == 0 || mapPosition.y == 0)
            {
                mapPosition.x = 16;  // dont start on tile zero, or its activator with be negative and crash
                mapPosition.y = 16;
            }
        }

        public void Draw(SpriteBatch batch)
        {
            DrawWizard((int)mapPosition.x, (int)mapPosition.y, batch);
        }

        private void DrawWizard(int x, int y, SpriteBatch batch)
        {
            // The height offset is 0 on the ground floor and 1 on the raised floor.
            GameScreen.MoveWizard(ref _trans, x, y, height - 1.0f);
        }

        public void UpdateDirection(Vector2 move)
        {
            // A zero move leaves the facing unchanged.
            if (move.x != 0 || move.y != 0)
            {
                direction = new Vector2(move.x, move.y);
            }
        }

        public void UpdatePos(Vector2 move)
        {
            mapPosition = NewPosition(move);
        }

        private Vector2 NewPosition(Vector2 move)
        {
            // Moves speed pixels per unit of move. With speed 2 and move (1,-1), (40,40)
            // becomes (42,38).
            return new Vector2(mapPosition.x + (move.x * speed), mapPosition.y + (move.y * speed));
        }

        Vector2 previousMapTilePosition;
        Vector2 currentMapTilePosition;

        /// <summary>
        /// Tests four sample points of a small box inside the sprite and returns a bitmask: 1
        /// top-left, 2 top-right, 4 bottom-left, 8 bottom-right. Zero means the position is free.
        /// For newPos (40,40) the samples are (44,44), (48,44), (44,50) and (48,50).
        /// </summary>
        private int  CheckMovePos(Vector2 newPos)
        {
            int x, y;
            float fx;
            int ws = 8;  int offy = 4;
            x = (int)newPos.x + 4;
            y = (int)newPos.y + 4;
            fx = ws;

            int blockedCorners =0;
            if (IsBlocked(new Microsoft.Xna.Framework.Vector2(x, y)))
                blockedCorners+=1;
            if (IsBlocked(new Microsoft.Xna.Framework.Vector2(x+4, y)))
                blockedCorners+=2;
            if (IsBlocked(new Microsoft.Xna.Framework.Vector2(x, y+6)))
                blockedCorners+=4;
            if (IsBlocked(new Microsoft.Xna.Framework.Vector2(x+4, y+6)))
                blockedCorners+=8;

           return blockedCorners;
        }

        /// <summary>
        /// Handles tiles that act once per tile change: keys, and Down/Up switches that lower or
        /// raise a chain of platforms. The current and previous tile comparison skips the frames
        /// spent standing on a tile.
        /// </summary>
        public void PickUpKey(Vector2 Pos)
        {
            Map.tileType tileType = MapLoad.gMapState._map.wgetworld((int)Pos.x, (int)Pos.y);
            if (tileType >= Map.tileType.Key1 && tileType <= Map.tileType.Key2)
            {
                // A key is not swapped while a door is opening (ko in Door1..Door2).
                if (ko < Map.tileType.Door1 || ko > Map.tileType.Door2)
                {
                    if (IsSameVector(currentMapTilePosition, previousMapTilePosition) == false)
                    {
                        PickupSound();
                        PickUpKeyItem(Pos, tileType);
                    }
                }
            }

            if (tileType >= Map.tileType.Down && tileType <= Map.tileType.Up)
            {
                if (IsSameVector(currentMapTilePosition, previousMapTilePosition) == false)
                {
                    // The switch tile's link gives the first platform tile, and each platform's
                    // own link gives the next one.
                    int linkX = MapLoad.gMapState._map.keyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);
                    int linkY = MapLoad.gMapState._map.keyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);

                    if (tileType == Map.tileType.Down)
                    {
                        // convert all along the wall
                        MapLoad.gMapState._map._level.SetValue(linkX, linkY, (int)Map.tileType.Platform, 0);   // 42 lowered stairs
                        SetPlatform(linkX, linkY, 1);
                        int nextX = MapLoad.gMapState._map.keyx(linkX, linkY);
                        int nextY = MapLoad.gMapState._map.keyy(linkX, linkY);
                        // The chain ends when a link has a zero or negative coordinate.
                        while ((nextX > 0) && (nextY > 0))
                        {
                            MapLoad.gMapState._map._level.SetValue(nextX, nextY, (int)Map.tileType.Platform, 0);   // 42 lowered stairs
                            SetPlatform(nextX, nextY, 1);
                            linkX = nextX;
                            linkY = nextY;
                            nextX = MapLoad.gMapState._map.keyx(linkX, linkY);
                            nextY = MapLoad.gMapState._map.keyy(linkX, linkY);
                        }
                    }
                    else
                    {
                        // up
                        // convert all along the wall
                        MapLoad.gMapState._map._level.SetValue(linkX, linkY, (int)Map.tileType.Platform, 1);
                        SetPlatform(linkX, linkY, 2);//  raise platform
                        int nextX = MapLoad.gMapState._map.keyx(linkX, linkY);
                        int nextY = MapLoad.gMapState._map.keyy(linkX, linkY);
                        while ((nextX > 0) && (nextY > 0))
                        {
                            MapLoad.gMapState._map._level.SetValue(nextX, nextY, (int)Map.tileType.Platform, 1);
                            SetPlatform(nextX, nextY, 2); //  raise platform
                            linkX = nextX;
                            linkY = nextY;
                            nextX = MapLoad.gMapState._map.keyx(linkX, linkY);
                            nextY = MapLoad.gMapState._map.keyy(linkX, linkY);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Swaps the carried object with the key on the floor. The tile receives the old ko, and
        /// its link receives the old door position, so dropping a key leaves it pointing at its own
        /// door. kx, ky then take the new key's door.
        /// </summary>
        public void PickUpKeyItem(Vector2 Pos, Map.tileType keyType)
        {
            // The old door tile gets its base colour back before kx, ky move to the new door.
            MeshRenderer oldrend = MapLoad.gMapState._map.GetTile(kx, ky).renderer;
            // return the wall to its original base value
            if (oldrend != null)
                oldrend.material.color = MapLoad.gMapState._map._colour.GetValue(kx, ky);

            MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)ko);
            ko = keyType;
            MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            kx1 = kx;
            ky1 = ky;
            kx = MapLoad.gMapState._map.keyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);
            ky = MapLoad.gMapState._map.keyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);
            MapLoad.gMapState._map.setkeyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize, kx1);
            MapLoad.gMapState._map.setkeyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize, ky1);
        }

        /// <summary>
        /// Moves a platform tile and its Bottom child between heights. 1 lowers the tile to z 0.55
        /// on the Map layer, and 2 raises it to z 0.23 on TopFloor with its wall on Wall. Any other
        /// value does nothing, and tile (0,0) is ignored.
        /// </summary>
        void SetPlatform(int destx, int desty, int floorHeight)
        {
            if (destx == 0 && desty == 0)
                return;

            MapTile tile = MapLoad.gMapState._map.GetTile(destx, desty);
            if (floorHeight == 1)
            {
                tile.go.transform.localPosition = new Vector3(tile.go.transform.localPosition.x, tile.go.transform.localPosition.y, 0.55f);
                tile.renderer.sortingLayerName = "Map";
                // set wall to map layer
                GameObject bottom = tile.go.transform.Find("Bottom").gameObject;
                MeshRenderer tr = bottom.GetComponent<MeshRenderer>();
                tr.sortingLayerName = "Map";
            }
            else if (floorHeight == 2)
            {
                // set this platform to raised state
                tile.go.transform.localPosition = new Vector3(tile.go.transform.localPosition.x, tile.go.transform.localPosition.y, 0.23f);
                tile.renderer.sortingLayerName = "TopFloor";
                // set wall to topfloor layer
                GameObject bottom = tile.go.transform.Find("Bottom").gameObject;
                MeshRenderer tr = bottom.GetComponent<MeshRenderer>();
                tr.sortingLayerName = "Wall";
            }
        }
        
        /// <summary>
        /// Blocked means the map refuses a move to that pixel at the current height.
        /// </summary>
        private bool IsBlocked(Microsoft.Xna.Framework.Vector2 Pos)
        {
            if (MapLoad.gMapState._map.MoveOK((int)Pos.X, (int)Pos.Y, height) == false)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the floor level under a pixel. A tile whose converted value is 25 counts as
        /// level 2 whatever its floor value.
        /// </summary>
        int GetHeight(int x, int y)
        {
            if (MapLoad.gMapState._map._level.GetConvertedValue(x/16, y/16) == 25)  // mid platform
                return 2;

            return MapLoad.gMapState._map._level.GetFloorValue(x/16, y/16);

        }

        /// <summary>
        /// Uses the same four sample points as CheckMovePos. Height changes only when all four
        /// agree, so straddling two floor levels keeps the old height.
        /// </summary>
        private void SetHeight(Vector2 Pos)
        {
            int x, y;
            x = (int)Pos.x + 4;
            y = (int)Pos.y + 4;

            int h1 = GetHeight(x, y);
            int h2 = GetHeight(x + 4, y);
            int h3 = GetHeight(x, y + 6);
            int h4 = GetHeight(x + 4, y + 6);
            if (h1 == h2 && h1 == h3 && h1 == h4)
                height = h1;
        }

        /// <summary>
        /// Starts opening the carried key's door when Pos falls on that door tile and the door's
        /// floor level matches the wizard's. A height below 1.7 counts as level 1, otherwise level
        /// 2. Setting ko to Door1 makes Update call CloseDoor every frame after this.
        /// </summary>
        private void OpenDoor(Microsoft.Xna.Framework.Vector2 Pos)
        {
            int h = 0;
            if (height < 1.7f)
                h = 1;
            else
                h = 2;

            if ((((int)(Pos.X) / GameScreen.tileSize) == kx) && ((int)(Pos.Y) / GameScreen.tileSize == ky))
            {
                if (ko == Map.tileType.Key1 || ko == Map.tileType.Key2)
                {
                    int floor = MapLoad.gMapState._map._level.GetFloorValue(kx, ky);
                    if (floor == h)
                    {
                        ko = Map.tileType.Door1;
                        CloseDoorSound();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the effect of the tile under the centre. Only the teleporter waits for a tile
        /// change, and it is only reached on frames where the wizard moved.
        /// </summary>
        private void PickUpItem(Vector2 Pos)
        {
            Map.tileType tileType = Map.tileType.Empty;
            tileType = MapLoad.gMapState._map.wgetworld((int)Pos.x, (int)Pos.y);

            if (tileType == Map.tileType.CloseDoor)
            {
                // The link is a tile index, so it is scaled to pixels for the world-block calls.
                int x = MapLoad.gMapState._map.keyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize) * GameScreen.tileSize;
                int y = MapLoad.gMapState._map.keyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize) * GameScreen.tileSize;
                int linkedBlock = MapLoad.gMapState._map.wgetworldblock(x, y);

                // No write happens for a zero link or when the linked block already holds the
                // target. This prevents a rewrite and redraw on every frame spent standing on the
                // switch.
                if ((x != 0) && (y != 0) && (linkedBlock != (int)Map.tileType.Door1))
                {
                    MapLoad.gMapState._map.wputworldblock(x, y, (int)Map.tileType.Door1);
                    MapLoad.gMapState._map.Update(x, y);
                }
            }
            if (tileType == Map.tileType.OpenDoor)
            {
                int x = MapLoad.gMapState._map.keyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize) * GameScreen.tileSize;
                int y = MapLoad.gMapState._map.keyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize) * GameScreen.tileSize;
                int linkedBlock = MapLoad.gMapState._map.wgetworldblock(x, y);
                if ((x != 0) && (y != 0) && (linkedBlock != MapLoad.gMapState._map.typeMap(Map.tileType.Floor1)))
                {
                    MapLoad.gMapState._map.wputworldblock(x, y, MapLoad.gMapState._map.typeMap(Map.tileType.Floor1));
                    MapLoad.gMapState._map.Update(x, y);
                }
            }

            if (tileType == Map.tileType.Teleporter)
            {
                // Starts a 9-frame countdown. The position is not changed here: Update moves the
                // wizard when the count reaches 4.
                if (IsSameVector(currentMapTilePosition, previousMapTilePosition) == false)
                {
                    TeleportSound();
                    // Setting 0 then 8 restarts the Animator's expansion effect.
                    _anim.SetInteger("Direction", 0);  // stop moving
                    _anim.SetInteger("Direction", 8);  // start moving
                    newPosition = new Vector2();

                    int targetX = MapLoad.gMapState._map.keyx((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);
                    int targetY = MapLoad.gMapState._map.keyy((int)Pos.x / GameScreen.tileSize, (int)Pos.y / GameScreen.tileSize);
                    int floorHeight = MapLoad.gMapState._map._level.GetFloorValue(targetX, targetY);

                    wobject_num = 9;
                    // Tile index to pixels assumes 16-pixel tiles here.
                    newPosition.x = targetX * 16;
                    newPosition.y = targetY * 16;
                    Vector2 center = newMapCenterPosition();
                    currentMapTilePosition = new Vector2((int)(center.x / GameScreen.tileSize), (int)(center.y / GameScreen.tileSize));
                    // Making previous equal current means the destination tile is not treated as
                    // newly entered. As a result, a teleporter at the destination does not fire
                    // straight back.
                    previousMapTilePosition = currentMapTilePosition; // stop movement countdown
                    newheight = floorHeight;
                }
            }

            if (tileType == Map.tileType.Gold)
            {
                PickupSound();
                MapLoad.gMapState._score += 2;
                MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)Map.tileType.Floor1);
                MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            }
            if (tileType == Map.tileType.Bottle1)
            {
                PickupSound();
                MapLoad.gMapState._lv += 15;
                MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)Map.tileType.Floor1);
                MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            }
            if (tileType == Map.tileType.Bottle3)
            {
                PickupSound();
                MapLoad.gMapState._firef++;
                MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)Map.tileType.Floor1);
                MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            }
            if (tileType == Map.tileType.Star)
            {
                StarSound();
                MapLoad.gMapState.starCount++;
                MapLoad.gMapState._score += 5;
                MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)Map.tileType.Floor1);
                MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            }
            if (tileType == Map.tileType.Bottle2)
            {
                PickupSound();
                // A Bottle2 always adds 10 absorbed hits on top of any remaining, starting from
                // zero if the count went negative.
                if (shieldHits < 0)
                    shieldHits = 0;
                
                shieldHits += 10;
                _shield.enabled = true;
                MapLoad.gMapState._map.wputworldblock((int)Pos.x, (int)Pos.y, (int)Map.tileType.Floor1);
                MapLoad.gMapState._map.Update((int)Pos.x, (int)Pos.y);
            }
            // Raises the level number on every moving frame spent on the exit tile.
            if (tileType == Map.tileType.Exit)
            {
                MapLoad.gMapState._currentlevel++;   // level completed
            }
        }

        void SetShield(bool value)
        {
            if (_shield != null)
            {
                _shield.enabled = value;
            }
        }

        /// <summary>
        /// Exact float comparison, used on tile vectors that hold whole numbers.
        /// </summary>
        bool IsSameVector(Vector2 Vect1, Vector2 Vect2)
        {
            return (Vect1.x == Vect2.x && Vect1.y == Vect2.y);
        }

        public void CloseDoor()
        {
            CloseDoor(false);
        }

        /// <summary>
        /// Advances the opening of the door at kx, ky by one step. Each call not yet done shrinks
        /// the wall's z scale by 0.04. Once the scale is at most 0.05, or Now is true, the wall is
        /// hidden, the tile becomes floor and the key is dropped. Starting from scale 1.0 this
        /// takes 24 shrink calls plus one finishing call.
        /// </summary>
        public void CloseDoor(bool Now)
        {
            // kx = ky = 0 marks that no door is pending.
            if (kx == 0 && ky == 0)
                return;

            Map.tileType tileType = MapLoad.gMapState._map.wgetworld(kx * tileSize, ky * tileSize);
            MapTile tile = MapLoad.gMapState._map.GetTile(kx, ky);
    
            // Only Door1 or Door2 tiles finish. Any other tile type has its wall shrunk on every
            // call.
            if ((tileType == Map.tileType.Door1 || tileType == Map.tileType.Door2) && ((tile.wallgo.transform.localScale.z <= .05f) || Now))
            {
                MeshRenderer oldrend = tile.renderer;
                if (oldrend !=null)
                    oldrend.material.color = MapLoad.gMapState._map._colour.GetValue(kx, ky);

                
                tile.wallgo.SetActive(false);
                MapLoad.gMapState._map.wputworldblock(kx * tileSize, ky * tileSize, (int)Map.tileType.Floor1);    // set to empty
                MapLoad.gMapState._map.Update(kx * tileSize, ky * tileSize);  // display underlying tile type

                // ok, all closed and out of the way, so put the tile back to its original number
                kx = 0; ky = 0;
                ko = Map.tileType.Floor1;  // drop key  // set off closing the door       
            }
            else
            {
                // close door by changing the scale 
                tile.wallgo.transform.localScale = new Vector3(tile.wallgo.transform.localScale.x, tile.wallgo.transform.localScale.y, tile.wallgo.transform.localScale.z - .04f);
            }

        }

        /// <summary>
        /// Processes one frame in this order: teleport countdown, facing and animation, door
        /// progress, door triggers on the four neighbours, stairs lock, collision-adjusted move,
        /// pickups, then height.
        /// </summary>
        public void Update(Vector2 move)
        {
            // During the countdown the early return skips all input and movement. From 9, the
            // wizard jumps on the fifth frame (count 4) and the effect ends on the ninth (count
            // 0).
            if (wobject_num > 0)
            {
                wobject_num--;

                if (wobject_num == 4)  // wait for expansion effect to build up
                {
                    mapPosition.x = newPosition.x;
                    mapPosition.y = newPosition.y;
                    height = newheight;
                    // Heights above 1.2 draw the sprite on the TopSprites layer, and others on
                    // Sprites.
                    if (height > 1.2f)
                    {
                        SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                        _rend.sortingLayerName = "TopSprites";
                    }
                    else
                    {
                        SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                        _rend.sortingLayerName = "Sprites";
                    }
                    _anim.SetInteger("Direction", 9);  // contract effect
                }
                else if (wobject_num == 0)
                {
                    _anim.SetInteger("Direction", 0);  // stop moving at the end
                }
                return;
            }

            // Animate runs once per frame with any non-zero input, and diagonals then overwrite
            // the horizontal facing.
            if (move.x == -1)
            {
                guydir = 6;
                Animate();
                if (move.y == -1)
                    guydir = 5;
                if (move.y == 1)
                    guydir = 7;
            }
            if (move.x == 1)
            {
                guydir = 2;
                Animate();
                if (move.y == -1)
                    guydir = 3;
                if (move.y == 1)
                    guydir = 1;
            }
            if (move.x == 0)
            {
                if (move.y == -1)
                {
                    guydir = 4;
                    Animate();
                }
                if (move.y == 1)
                {
                    guydir = 0;
                    Animate();
                }
            }

            // Animator values 8 and 9 are the teleport effects, and they must finish before a
            // walking facing replaces them.
            if (_anim.GetInteger("Direction") < 8)
                _anim.SetInteger("Direction", guydir);  // 8,9 are special sprites that finalise on them

            Vector2 center = mapCenterPosition();
            // Tile at the start of this frame, compared against previousMapTilePosition by the
            // once-per-tile pickups.
            currentMapTilePosition = new Vector2((int)(center.x / GameScreen.tileSize), (int)(center.y / GameScreen.tileSize));
            if (ko == Map.tileType.Door1)
            {
                CloseDoor();
            }
            
            // Records the requested move before any stairs or wall adjustment.
            UpdateDirection(move);
            // Each neighbour 16 pixels away is offered to OpenDoor, so standing beside the door is
            // enough.
            OpenDoor(new Microsoft.Xna.Framework.Vector2(center.x - 16, center.y));
            OpenDoor(new Microsoft.Xna.Framework.Vector2(center.x, center.y - 16));
            OpenDoor(new Microsoft.Xna.Framework.Vector2(center.x + 16, center.y));
            OpenDoor(new Microsoft.Xna.Framework.Vector2(center.x, center.y + 16));

            // Hack for being on steps - stop sideways movement/
            Map.tileType tileType = MapLoad.gMapState._map.wgetworld((int)center.x, (int)center.y - 4);
            if (tileType == Map.tileType.Stairs)
            {
                // Snaps x to the nearest multiple of 16: 37 becomes 32 and 41 becomes 48.
                mapPosition.x = ((int)((mapPosition.x + 8) / 16f)) * 16;
                move.x = 0;
            }

            TryMove(ref move);

            if (move.x != 0 || move.y != 0)
            {
                UpdatePos(move);
                center = mapCenterPosition();
                PickUpItem(new Vector2((int)center.x, (int)center.y));
                PickUpKey(new Vector2((int)center.x, (int)center.y));
            }

            // Stored after the pickups so that their comparison uses the previous frame's tile.
            previousMapTilePosition = new Vector2(currentMapTilePosition.x, currentMapTilePosition.y);

            // now end 
            tileType = MapLoad.gMapState._map.wgetworld((int)center.x, (int)center.y - 4);
            if (tileType == Map.tileType.Stairs)
            {
                // Maps the centre's y within the stair tile to a height from 1.0625 to 2.0. For
                // centre y 27, (27-19)%16 is 8, yy is 8 and height is 1.5. For y 19, yy is 16 and
                // height is 2.0.
                int yy = 16 - (((int)center.y - 19) % 16);
                height = 1.0f + ((float)yy) * 0.625f / 10f;
                // Between 1.2 and 1.3 the first branch wins, and at exactly 2.0 the layer is left
                // unchanged.
                if (height > 1.2f && height < 2.0f)
                {
                    SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                    _rend.sortingLayerName = "TopSprites";
                }
                else if (height > 1.0f && height < 1.3f)
                {
                    SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                    _rend.sortingLayerName = "Sprites";
                }
            }
            else
            {
                // Off the stairs, height is only recomputed while it is still between floors, for
                // example just after stepping off a stair.
                if (height > 1.0f && height < 2.0f)
                {
                    SetHeight(mapPosition);   // set guy to floor height if not on steps. Danger here as it could put me in the wall
                    if (height > 1.2f)
                    {
                        SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                        _rend.sortingLayerName = "TopSprites";
                    }
                    else
                    {
                        SpriteRenderer _rend = _go.GetComponent<SpriteRenderer>();
                        _rend.sortingLayerName = "Sprites";
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites move so the wizard slides round corners and along walls instead of stopping.
        /// Diagonal moves skip the corner step.
        /// </summary>
        private void TryMove(ref Vector2 move)
        {
            Vector2 tempPos = NewPosition(move);
            int checkResult = CheckMovePos(tempPos);
            if (move.y != 0 || move.x != 0)
            {
                // edge management
                // only stop hitting corners if all movement is in a straight line
                if (move.y == 0 || (move.x == 0 && (checkResult == 1 || checkResult == 2 || checkResult == 4 || checkResult == 8)))
                {
                    // one tile collision
                    if (move.x > 0 && checkResult == 2)
                    {
                        move.y = 1;
                        move.x = 0;
                    }
                    else if (move.x > 0 && checkResult == 8)
                    {
                        move.y = -1;
                        move.x = 0;
                    }
                    else if (move.x < 0 && checkResult == 1)
                    {
                        move.y = 1;
                        move.x = 0;
                    }
                    else if (move.x < 0 && checkResult == 4)
                    {
                        move.y = -1;
                        move.x = 0;
                    }
                    else if (move.y > 0 && checkResult == 4) // down
                    {
                        move.y = 0;
                        move.x = 1;
                    }
                    else if (move.y > 0 && checkResult == 8)
                    {
                        move.y = 0;
                        move.x = -1;
                    }
                    else if (move.y < 0 && checkResult == 1)
                    {
                        move.y = 0;
                        move.x = 1;
                    }
                    else if (move.y < 0 && checkResult == 2)
                    {
                        move.y = 0;
                        move.x = -1;
                    }
                }
            }

            // wall management
            int originalMoveX = (int)move.x;
            tempPos = NewPosition(move);
            if (CheckMovePos(tempPos) > 0)
                move.x = 0;
            tempPos = NewPosition(move);
            if (CheckMovePos(tempPos) > 0)
                move.y = 0;
            move.x = originalMoveX;
            tempPos = NewPosition(move);
            if (CheckMovePos(tempPos) > 0)
                move.x = 0;
        }

        /// <summary>
        /// With a 16-pixel tile, (40,40) gives (48,48).
        /// </summary>
        public Vector2 mapCenterPosition()
        {
            return new Vector2(mapPosition.x + halfTileSize, mapPosition.y + halfTileSize);
        }

        public Vector2 newMapCenterPosition()
        {
            return new Vector2(newPosition.x + halfTileSize, newPosition.y + halfTileSize);
        }

        /// <summary>
        /// A 6 by 10 box inset 4 pixels from mapPosition.
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                _rect.X = (int)mapPosition.x + 4;
                _rect.Y = (int)mapPosition.y + 4;
                _rect.Width = 6;
                _rect.Height = 10;
                return _rect;
            }
        }

        private void Animate()
        {
            // With _animateCount 4, guyanim goes up on every fifth call.
            _animateCounter++;
            if (_animateCounter > _animateCount)
            {
                guyanim++;
                _animateCounter = 0;
            }
        }

        /// <summary>
        /// While shieldHits is positive, each call uses up one absorbed hit and no life, and the
        /// halo goes off when the last is used. Otherwise pain comes off _lv. After one Bottle2,
        /// the eleventh hit is the first to cost life.
        /// </summary>
        public void Hit(int pain)
        {
            if (shieldHits > 0)
            {
                shieldHits--;
                if (shieldHits == 0)
                {
                    SetShield(false);
                }
            }
            else
            {
                MapLoad.gMapState._lv -= pain;
                if (Settings.Soundfx)
                    _audio.PlayOneShot(_hit.Clip);
            }
        }

        public void CloseDoorSound()
        {
            // Every sound method plays only while Settings.Soundfx is on, through the AudioSource
            // added in ResetValues.
            if (Settings.Soundfx)
                _audio.PlayOneShot(_door.Clip);
        }

        public void FireSound()
        {
            if (Settings.Soundfx)
                _audio.PlayOneShot(_fire.Clip);
        }
        public void StarSound()
        {
            if (Settings.Soundfx)
                _audio.PlayOneShot(_star.Clip);
        }
        public void PickupSound()
        {
            if (Settings.Soundfx)
                _audio.PlayOneShot(_pickup.Clip);
        }
        public void TeleportSound()
        {
            if (Settings.Soundfx)
                _audio.PlayOneShot(_tele.Clip);
        }



    }

}
