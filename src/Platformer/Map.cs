/*
 * Builds the Unity scene objects for a level held in LevelLibrary data and answers world and
 * movement queries against that same data. LoadContent must run first to fill a table of materials
 * by tile index. Load then keeps the level, key and colour data and has DrawMap visit every cell
 * of a 90-by-90 grid; for each cell it chooses a tile index from the cell's code, its floor height
 * and which neighbours are set, and caches the resulting MapTile in a flat array at x*100+y.
 * setworld and DestroyForce write the level data and then call Update, which rebuilds the cell's
 * item and, for cells turned to floor, hides its wall; DestroyWeb removes the item and writes the
 * data itself. Movement checks take pixel coordinates and compare the cell's floor height with the
 * mover's floor, and shared state lives outside the class in GameScreen.screenpos and
 * MapLoad.gMapState.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using LevelLibrary;

using UnityEngine;

namespace Platformer
{
    [System.Serializable]
    public class Map
    {
        public static int MaxLevel = 42;
        /// <summary>
        /// Flat cache with one MapTile slot per cell, read and written in this class through
        /// GetTile and SetTile at index x*100+y. The 10000 slots the constructor makes cover x and
        /// y from 0 to 99; DrawMap fills cells 0 to 89 on each axis, reaching index 8989 at most.
        /// </summary>
        public MapTile[] _go;
        public GameObject[] _tilesGo = new GameObject[200];
        /// <summary>
        /// Reset destroys each lamp object held here after it has cleared the tiles.
        /// </summary>
        public List<GameObject> _lamps;
        public Microsoft.Xna.Framework.Vector2 origin;
        public Microsoft.Xna.Framework.Vector2 texturesize;
        /// <summary>
        /// Materials indexed by tile number, filled by LoadContent with 180 entries. Every draw
        /// path ends in DrawTile, which looks up _tiles[wallDraw], so each computed tile index must
        /// stay between 0 and 179 or the lookup throws.
        /// </summary>
        public Material[] _tiles;
        /// <summary>
        /// Cell codes as returned by the level's GetConvertedValue; the code casts them to int for
        /// every comparison, so each value must match the number stored in the level data.
        /// </summary>
        public enum tileType : int
        {
            Nothing = -1, // no value yet; matches no cell
            Empty = 0,
            Floor1 = 1,  // on floor
            Floor2 = 2,  // on bridge
            Exit = 3,
            Gold = 4,
            Stairs = 5,
            Bridge1 = 6,
            Bridge2 = 7,
            Bottle1 = 8,
            Bottle2 = 9,
            Bottle3 =10,
            AcidGenerator =11,
            SpiderGenerator =12,
            SkullGenerator =13,
            KingSpiderGenerator =14,
            KnightGenerator =15,
            TinySkullGenerator =16,
            LargeSkullGenerator =17,
            CandleLight =18,
            Web =19,
            Key1 =20,
            Key2 =21,
            Door1 =22,
            Door2 =23,
            Teleporter =24,
            ForceField = 25,
            Force1 = 26,
            Force2 = 27,
            Force3 = 28,
            Force4 = 29,
            Special1 = 30,
            Special2 = 31,
            Special3 = 32,
            Walter = 33,
            Barrel = 34,
            SmallBox  = 35,
            LargeBox = 36,
            Chest = 37,
            Down = 38,
            Up = 39,
            OpenDoor = 40,
            CloseDoor = 41,
            Platform = 42,
            FireGen = 43,
            Star = 44,
            Tree = 45,
            Teen_Coin_Door = 46,
            Teen_Coin_Door_Open = 47,
            Star_Door = 48,
            Star_Door_Nothing = 49,
        }

        public Material[] tiles
        {
            get
            {
                return _tiles;
            }
        }
        
        /// <summary>
        /// Looks up the draw base code for a cell code in typem. Only values 0 to 35 fall inside
        /// typem; larger codes such as Platform (42), and Nothing (-1), throw
        /// IndexOutOfRangeException. Example: typeMap(tileType.Exit) reads typem[3], which is 80.
        /// </summary>
        public int typeMap(tileType tileValue)
        {
            return typem[(int)tileValue];
        }
        public LevelLibrary.Level _level;
        public LevelLibrary.LevelKeys _keys;
        public LevelLibrary.LevelColour _colour;
        public int screenheight;
        /// <summary>
        /// Draw base codes indexed by cell code, filled by the constructor. DrawWall compares
        /// neighbour codes against typem[(int)tileType.Floor2], which is 2, so neighbour codes 0
        /// and 1 set a side there.
        /// </summary>
        public int[] typem = new int[36];
        /// <summary>
        /// Cell size in pixels, taken from GameScreen when the Map is created; methods that take
        /// pixel coordinates divide by it to find the cell.
        /// </summary>
        private int tileSize = GameScreen.tileSize;
        private Microsoft.Xna.Framework.Graphics.Color tilecolour = new Microsoft.Xna.Framework.Graphics.Color(254, 254, 254);
        /// <summary>
        /// Sets up the lookup tables that every draw call reads. In C# all field initializers,
        /// including wallShapes declared below the constructor, run before this body, so the arrays
        /// already exist when the WallShape objects are stored into them.
        /// </summary>
        public Map()
        {
            _lamps = new List<GameObject>();
            _go = new MapTile[10000];
            _animation = 0;
            // Indices 0 to 2 map Empty, Floor1 and Floor2 to themselves; from index 3 on the
            // values are base codes between 80 and 181, for example Gold (4) maps to 85 and Stairs
            // (5) to 90.
            typem[0] = 0;
            typem[1] = 1;
            typem[2] = 2;
            typem[3] = 80;
            typem[4] = 85;
            typem[5] = 90;
            typem[6] = 95;
            typem[7] = 100;
            typem[8] = 105;
            typem[9] = 110;
            typem[10] = 113;
            typem[11] = 116;// posts
            typem[12] = 117;
            typem[13] = 118;
            typem[14] = 119;
            typem[15] = 124;
            typem[16] = 129;
            typem[17] = 134;
            typem[18] = 139;
            typem[19] = 146;//broken posts


            typem[20] = 153;   //lamps
            typem[21] = 160;
            typem[22] = 162;  // doort
            typem[23] = 163;
            typem[24] = 164;
            typem[25] = 165;
            typem[26] = 166;
            typem[27] = 167;

            typem[28] = 168;//sidewall
            typem[29] = 170;
            typem[30] = 161;

            typem[31] = 175;  //spec
            typem[32] = 176;
            typem[33] = 179;
            typem[34] = 180;
            typem[35] = 181;
            
            
            // Indices are [up, left, right, down], with 1 meaning that side is set. All 16
            // combinations get a WallShape below, so any lookup with 0/1 flags finds an object.
            // One side: down only 1, right only 2, up only 3, left only 4; two sides: up-right 5,
            // up-left 6, right-down 7, left-down 8, up-down 9, left-right 10.
            wallShapes[0, 0, 0, 0] = new WallShape();
            wallShapes[0, 0, 0, 0].sidePiece = 0;
            wallShapes[0, 1, 0, 0] = new WallShape();
            wallShapes[0, 1, 0, 0].sidePiece = 4;
            wallShapes[0, 0, 1, 0] = new WallShape();
            wallShapes[0, 0, 1, 0].sidePiece = 2;
            wallShapes[1, 0, 0, 0] = new WallShape();
            wallShapes[1, 0, 0, 0].sidePiece = 3;
            wallShapes[0, 0, 0, 1] = new WallShape();
            wallShapes[0, 0, 0, 1].sidePiece = 1;
            wallShapes[1, 0, 1, 0] = new WallShape();
            wallShapes[1, 0, 1, 0].sidePiece = 5;
            wallShapes[1, 1, 0, 0] = new WallShape();
            wallShapes[1, 1, 0, 0].sidePiece = 6;
            wallShapes[0, 0, 1, 1] = new WallShape();
            wallShapes[0, 0, 1, 1].sidePiece = 7;
            wallShapes[0, 1, 0, 1] = new WallShape();
            wallShapes[0, 1, 0, 1].sidePiece = 8;
            wallShapes[1, 0, 0, 1] = new WallShape();
            wallShapes[1, 0, 0, 1].sidePiece = 9;
            wallShapes[0, 1, 1, 0] = new WallShape();
            wallShapes[0, 1, 1, 0].sidePiece = 10;
            // Left, right and down set, up clear: only the down-left and down-right corners change
            // the piece, giving 22 with both, 28 with only down-right, 29 with only down-left and
            // 11 with neither; the up corners are ignored.
            wallShapes[0, 1, 1, 1] = new WallShape();
            wallShapes[0, 1, 1, 1].sidePiece = 11;
            // cornerPieces is indexed [up-left, up-right, down-left, down-right] corner flags. It is used
            // only when three or more sides are set, so the corner picks between the plain piece
            // 11 and the notched pieces 22, 28 and 29.
            wallShapes[0, 1, 1, 1].cornerPieces[1, 1, 1, 1] = 22;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 1, 1, 1] = 22;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 0, 1, 1] = 22;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 0, 1, 1] = 22;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 1, 0, 1] = 28;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 0, 0, 1] = 28;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 1, 0, 1] = 28;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 0, 0, 1] = 28;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 1, 1, 0] = 29;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 0, 1, 0] = 29;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 1, 1, 0] = 29;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 0, 1, 0] = 29;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 1, 0, 0] = 11;
            wallShapes[0, 1, 1, 1].cornerPieces[1, 0, 0, 0] = 11;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 1, 0, 0] = 11;
            wallShapes[0, 1, 1, 1].cornerPieces[0, 0, 0, 0] = 11;

            // Up, left and right set, down clear: only the two up corners matter, giving 23 with
            // both, 30 with only up-right, 31 with only up-left and 12 with neither.
            wallShapes[1, 1, 1, 0] = new WallShape();
            wallShapes[1, 1, 1, 0].sidePiece = 12;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 1, 0, 0] = 23;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 1, 0, 1] = 23;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 1, 1, 0] = 23;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 1, 1, 1] = 23;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 1, 0, 0] = 30;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 1, 0, 1] = 30;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 1, 1, 0] = 30;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 1, 1, 1] = 30;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 0, 0, 0] = 31;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 0, 0, 1] = 31;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 0, 1, 0] = 31;
            wallShapes[1, 1, 1, 0].cornerPieces[1, 0, 1, 1] = 31;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 0, 0, 0] = 12;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 0, 0, 1] = 12;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 0, 1, 0] = 12;
            wallShapes[1, 1, 1, 0].cornerPieces[0, 0, 1, 1] = 12;

            // Up, left and down set, right clear: only the left-hand corners matter, giving 21
            // with up-left and down-left, 24 with only up-left, 25 with only down-left and 13 with
            // neither.
            wallShapes[1, 1, 0, 1] = new WallShape();
            wallShapes[1, 1, 0, 1].sidePiece = 13;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 1, 1, 1] = 21;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 0, 1, 1] = 21;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 1, 1, 0] = 21;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 0, 1, 0] = 21;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 1, 0, 1] = 24;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 0, 0, 1] = 24;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 1, 0, 0] = 24;
            wallShapes[1, 1, 0, 1].cornerPieces[1, 0, 0, 0] = 24;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 1, 1, 1] = 25;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 0, 1, 1] = 25;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 1, 1, 0] = 25;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 0, 1, 0] = 25;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 1, 0, 1] = 13;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 0, 0, 1] = 13;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 1, 0, 0] = 13;
            wallShapes[1, 1, 0, 1].cornerPieces[0, 0, 0, 0] = 13;

            // Up, right and down set, left clear: only the right-hand corners matter, giving 20
            // with up-right and down-right, 26 with only up-right, 27 with only down-right and 14
            // with neither.
            wallShapes[1, 0, 1, 1] = new WallShape();
            wallShapes[1, 0, 1, 1].sidePiece = 14;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 1, 1, 1] = 20;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 1, 1, 1] = 20;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 1, 0, 1] = 20;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 1, 0, 1] = 20;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 0, 1, 1] = 27;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 0, 1, 1] = 27;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 0, 0, 1] = 27;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 0, 0, 1] = 27;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 1, 1, 0] = 26;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 1, 1, 0] = 26;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 1, 0, 0] = 26;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 1, 0, 0] = 26;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 0, 1, 0] = 14;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 0, 1, 0] = 14;
            wallShapes[1, 0, 1, 1].cornerPieces[1, 0, 0, 0] = 14;
            wallShapes[1, 0, 1, 1].cornerPieces[0, 0, 0, 0] = 14;

            // All four sides set: each of the 16 corner combinations has its own piece, from 15
            // with no corner set to 46 with all four. Example: with only the down-right corner set
            // the piece is 40, so a floor cell (base code 1) set on all sides with just that
            // diagonal draws tile 41.
            wallShapes[1, 1, 1, 1] = new WallShape();
            wallShapes[1, 1, 1, 1].sidePiece = 15;

            wallShapes[1, 1, 1, 1].cornerPieces[0, 0, 0, 0] = 15;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 0, 0, 1] = 40;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 0, 1, 0] = 43;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 1, 0, 0] = 41;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 0, 0, 0] = 42;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 0, 1, 1] = 33;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 1, 0, 0] = 32;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 0, 1, 0] = 35;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 1, 0, 1] = 34;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 0, 0, 1] = 45;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 1, 1, 0] = 44;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 1, 1, 0] = 38;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 1, 0, 1] = 36;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 0, 1, 1] = 39;
            wallShapes[1, 1, 1, 1].cornerPieces[0, 1, 1, 1] = 37;
            wallShapes[1, 1, 1, 1].cornerPieces[1, 1, 1, 1] = 46; 
            // A new Map puts the shared GameScreen.screenpos back at (0, 0); SetScreenPos then
            // moves it by offsets from there.
            GameScreen.screenpos = new Microsoft.Xna.Framework.Vector2(0, 0);
        }

        /// <summary>
        /// Shape table indexed [up, left, right, down] by the 0/1 neighbour flags that DrawWall,
        /// DrawFloor and DrawFloor2 compute. Corner tables are filled only for the three- and
        /// four-sided shapes; for the others they keep all zeros.
        /// </summary>
        WallShape[,,,] wallShapes = new WallShape[2, 2, 2, 2];
        /// <summary>
        /// dx and dy have eight entries each and are read as pairs at the same index, so entry 2 is
        /// the step (1, 1) and entry 4 is (1, -1).
        /// </summary>
        public int[] dx = new int[] { -1, 0, 1, 1, 1, 0, -1, -1 }; //Attack Directions,  to left    downleft   downtop  downright   toright   upright   uptop     upleft
        public int[] dy = new int[] { 1, 1, 1, 0, -1, -1, -1, 0 };
        /// <summary>
        /// One neighbour pattern. sidePiece is the offset added to a base code when only the four
        /// sides are looked at; cornerPieces holds the offset used instead once the diagonals are
        /// taken into account.
        /// </summary>
        private class WallShape
        {
            public int sidePiece;
            public int[,,,] cornerPieces = new int[2, 2, 2, 2];
        }
         
        /// <summary>
        /// Keeps the level, key and colour data that every later query reads, then builds all tile
        /// objects at once through DrawMap. LoadContent has to run first, because DrawTile indexes
        /// _tiles and fails on a null array.
        /// </summary>
        public void Load(Microsoft.Xna.Framework.Graphics.GraphicsDevice device, LevelLibrary.Level level, LevelLibrary.LevelKeys keys, LevelLibrary.LevelColour tileColour)
        {
            _level = level;
            _keys = keys;
            _colour = tileColour;

            screenheight = device.Viewport.Height;
            int screenWidth = device.Viewport.Width;
            origin = new Microsoft.Xna.Framework.Vector2(0, 0);
            texturesize = new Microsoft.Xna.Framework.Vector2(16, 16);

            
            // DrawMap runs last, so _level, _keys and _colour are already set when DrawMapItem and
            // DrawTile read them.
            DrawMap();
        }
        /// <summary>
        /// Starts true and is cleared by DrawMap once its first full pass over the grid has
        /// finished.
        /// </summary>
        public bool _first = true;
        /// <summary>
        /// Loads one texture per tile index from the content folder path and wraps each in a
        /// Material whose shader is chosen by index. Textures are named by number, so tile index n
        /// normally comes from the file "n" under path, and index 0 uses "Blank".
        /// </summary>
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content, string path)
        {
            // 180 slots: index 0 is set here and indices 1 to 179 by the loop below, so after this
            // method every slot holds a Material.
            _tiles = new Material[180];   //TILESET

            Microsoft.Xna.Framework.Graphics.Texture2D tBlank = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(path + "/" + "Blank");
            _tiles[0] = new Material(Shader.Find("Transparent/Diffuse"));
            _tiles[0].mainTexture = tBlank.UnityTexture;
            // The loop writes _tiles[i + 1], which is why it stops at i = 178: the last index
            // written is 179, the final slot.
            for (int i=0;i< 179; i++)
            {
                                    
                // Indices 69 and 70 break the naming rule: 69 reuses texture "1" and 70 uses the
                // texture numbered MapTiles.tStone1, both with the Custom/UnlitColor shader.
                // DrawTile uses them for door walls and for platforms.
                if (i==68)
                {
                    _tiles[i + 1] = new Material(Shader.Find("Custom/UnlitColor"));
                    Microsoft.Xna.Framework.Graphics.Texture2D tTile = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(path + "/" + 1.ToString());
                    _tiles[i + 1].mainTexture = tTile.UnityTexture;

                }
                else if (i == 69)
                {
                    _tiles[i + 1] = new Material(Shader.Find("Custom/UnlitColor"));
                    Microsoft.Xna.Framework.Graphics.Texture2D tTile = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(path + "/" + ((int)MapTiles.tStone1).ToString());
                    _tiles[i + 1].mainTexture = tTile.UnityTexture;
                }
                else
                {
                    Microsoft.Xna.Framework.Graphics.Texture2D tTile = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(path + "/" + (i + 1).ToString());
                    
                    // Shader groups by index: 53 and 54 (the door tops in DrawTile) are unlit, 55
                    // to 58 (the force field and the three special walls) use Transparent/Diffuse,
                    // and every other numbered texture uses Transparent/Cutout/Diffuse.
                    if (i>=52 && i<=53)
                         _tiles[i + 1] = new Material(Shader.Find("Custom/UnlitColor"));
                    else if (i>=54 && i<=57)
                        _tiles[i + 1] = new Material(Shader.Find("Transparent/Diffuse"));  //sides
                    else 
                        _tiles[i + 1] = new Material(Shader.Find("Transparent/Cutout/Diffuse"));
                    _tiles[i + 1].mainTexture = tTile.UnityTexture;
                }
            }
        }
        /// <summary>
        /// Frame counter for the colour cycle in Draw; it holds values from 0 to 256 and goes back
        /// to 0 when incremented past 256.
        /// </summary>
        public int _animation = 0;
        /// <summary>
        /// Advances the animation counter and, while the wizard's ko differs from Floor1, recolours
        /// the MeshRenderer of one MapTile taken from the _go cache.
        /// </summary>
        public void Draw(Microsoft.Xna.Framework.Vector2 screenPos, SpriteBatch batch)
        {
            // Because the counter wraps from 257 to 0, the cycle before each wrap is cut short:
            // values 240 to 256 (0 to 16 mod 60) are red and are followed at once by 0, also red,
            // so red lasts 37 frames there.
            _animation++;
            if (_animation > 256)
                _animation = 0;
            
            UnityEngine.Color selectColour = UnityEngine.Color.white;
            // While the wizard's ko value is anything but Floor1, the tile at (kx, ky) blinks red,
            // white and yellow, each for 20 of every 60 frames. Setting keyDoorRenderer.material makes Unity
            // create a separate instance for that renderer.
            if (MapLoad.gMapState._wizard.ko != tileType.Floor1)
            {
                // Phase by _animation % 60: 41 to 59 yellow, 0 to 19 red, 20 to 40 white. Example:
                // _animation 130 gives 10, so red.
                if (_animation % 60 > 40)
                    selectColour = UnityEngine.Color.yellow;
                else if (_animation%60<20)
                    selectColour = UnityEngine.Color.red;
                else
                    selectColour = UnityEngine.Color.white;
                MeshRenderer keyDoorRenderer = GetTile(MapLoad.gMapState._wizard.kx, MapLoad.gMapState._wizard.ky).renderer;

                if (keyDoorRenderer != null)
                    keyDoorRenderer.material.color= selectColour;
            }
        }

        /// <summary>
        /// Visits every cell with both coordinates from 0 to 89 and stores what DrawMapItem returns
        /// in that cell's _go slot. The platform branch of DrawTile relies on this store, because
        /// it returns a new MapTile without calling SetTile itself.
        /// </summary>
        private void DrawMap()
        {
            int minX = -10, minY = -10, maxX = 100, maxY = 100;
            // These bounds keep every index x*100+y inside _go: the largest one reached is
            // 89*100+89 = 8989.
            minX = 0; minY = 0; maxX = 90; maxY = 90;
            for (int x = minX; x < maxX; x++)
            {
                for (int y = minY; y < maxY; y++)
                {
                    //terrain floor
                    if (y < 0 || x < 0 || y > 90 || x > 90)
                    {
                        DrawMapItem(y, x);
                    }
                    else
                    {
                        // The loop's y is passed as DrawMapItem's x and the result is stored with
                        // SetTile(y, x), so the drawn cell and the stored slot agree; both loops
                        // cover 0 to 89, so each cell is reached once.
                        MapTile mapItem = DrawMapItem(y, x);
                        SetTile(y, x, mapItem);
                    }
                }
            }
            _first = false;

        }
        /// <summary>
        /// Picks the draw routine for one cell, in tile coordinates, from its code and floor
        /// height. The order of tests matters. Water or Floor1 at height 1 come first. Bridges,
        /// special walls, force fields and trees always draw as floor, as do any other code at
        /// height 1 and a Platform. Height 2 goes to DrawFloor2, and only cells at other heights
        /// reach DrawTile with their raw code.
        /// </summary>
        private MapTile DrawMapItem(int x, int y)
        {
            int tileCode = _level.GetConvertedValue(x, y);
            int floorHeight = _level.GetFloorValue(x, y);
            // Example: a Walter cell at height 2 fails this test and is not in the bridge and
            // special list, so it ends in DrawFloor2; an Empty cell at height 1 is drawn by
            // DrawFloor, not by the Empty branch below.
            if (tileCode == (int)tileType.Walter && floorHeight == 1)
            { //water
                return DrawWater(x, y);

            }
            else if (tileCode == (int)tileType.Floor1 && floorHeight == 1)
            { //floor
                return DrawFloor(x, y);

            }
            else
                if (tileCode == (int)tileType.Bridge1 || tileCode == (int)tileType.Bridge2 || tileCode == (int)tileType.Special1 || tileCode == (int)tileType.Special2 || tileCode == (int)tileType.Special3 || tileCode == (int)tileType.ForceField||tileCode==(int)tileType.Tree)
            { //bridges and special tiles, doors
                return DrawFloor(x, y);
            }
            else
                if (floorHeight == 1 || tileCode == (int)tileType.Platform)
            { //Flat Floor Only and platform
                return DrawFloor(x, y);
            }
            else
                if (floorHeight == 2)
            { //Bridge

                return DrawFloor2(x, y);
            }
            else if (tileCode == (int)tileType.Empty)
            { //spaces No tile drawn,  remove old digw
                // tileCode is 0 here, so DrawTile takes its path for index 0; the final else
                // passes any other code to DrawTile unchanged, using it directly as the tile
                // index.
                return DrawTile(x, y, tileCode);

            }
            else
            { //wall
                return DrawTile(x, y, tileCode);
            }
        }

        /// <summary>
        /// Moves the shared GameScreen.screenpos by the given offset instead of setting it.
        /// Example: from (10, 5), an offset of (3, -2) gives (13, 3).
        /// </summary>
        public void SetScreenPos(Microsoft.Xna.Framework.Vector2 newScreenPos)
        {
            GameScreen.screenpos = new Microsoft.Xna.Framework.Vector2(GameScreen.screenpos.X + newScreenPos.X, GameScreen.screenpos.Y + newScreenPos.Y);
        }
       
        /// <summary>
        /// Refreshes one cell after its level data has changed; x and y are pixel coordinates and
        /// are divided by tileSize to find the cell. Any current item is destroyed before a new one
        /// is made for the current code, so repeated calls do not stack items.
        /// </summary>
        public void Update(int x, int y)  //Map co-ordinates
        {
            MapTile tileToChange = GetTile(x / tileSize, y / tileSize);
            int floorHeight = _level.GetFloorValue(x / tileSize, y / tileSize);
            //Remove item on floor if collected
            if (tileToChange.item != null)
            {
                // DestroyImmediate removes the object at once, and the reference is cleared
                // straight after, so GetItem below can store its replacement in the same slot.
                UnityEngine.Object.DestroyImmediate(tileToChange.item);
                tileToChange.item = null;
            }


            GameObject item = null;
            //Update the world
            tileType tileType = wgetworld(x, y);

            // Codes that carry a sprite on the floor. This list is narrower than the one in
            // DrawTile: Force1 to Force4, Barrel, SmallBox, LargeBox, Chest, Up and Down get no
            // new item here.
            if (tileType == tileType.Gold || tileType == tileType.Bottle1 || tileType == tileType.Bottle2 || tileType == tileType.Bottle3 || tileType == tileType.SpiderGenerator ||
                tileType == tileType.KingSpiderGenerator || tileType == tileType.SkullGenerator || tileType == tileType.AcidGenerator || tileType == tileType.LargeSkullGenerator ||
                tileType == tileType.TinySkullGenerator || tileType == tileType.CandleLight || tileType == tileType.Web || tileType == tileType.Key1 || tileType == tileType.Key2 || tileType == tileType.Teleporter||
                tileType == tileType.FireGen||tileType==tileType.Star)
            {
                item = GetItem(tileType, floorHeight, x / tileSize, y / tileSize);
                tileToChange.item = item;
            }
            // A cell rewritten to Floor1 or Empty at height 1 or lower stops showing its wall: the
            // wall object is deactivated, not destroyed, and nothing in this method turns it back
            // on.
            if (tileType == tileType.Floor1 || tileType == tileType.Empty)
            {
                if (floorHeight <= 1)
                {
                    if (tileToChange.wallgo != null)
                    {
                        if (tileToChange.wallgo.activeSelf)
                            tileToChange.wallgo.SetActive(false);
                    }
                }
            }
        }

        public void Update2(int X, int Y)
        {
        }

        /// <summary>
        /// Chooses a wall tile as the cell's own code plus a side piece from wallShapes, looking
        /// only at the four direct neighbours. A side is set when the neighbour's code is below
        /// typem[Floor2], which is 2, so Empty and Floor1 neighbours set it.
        /// </summary>
        private MapTile DrawWall(int x, int y)
        {
            int yr, up, left, down, right;
            int code = _level.GetConvertedValue(x, y);
            yr = 0;
            // Neighbours past the 0 to 89 grid get typem[Floor2] + 1, which is 3. That value fails
            // the test below, so the grid edge never counts as a set side.
            if (y + 1 < 90)
                down = _level.GetConvertedValue(x, y + 1);
            else
                down = typem[(int)tileType.Floor2] + 1; //empty space
            if (x + 1 < 90)
                right = _level.GetConvertedValue(x + 1, y);
            else
                right = typem[(int)tileType.Floor2] + 1;
            if (y - 1 > -1)
                up = _level.GetConvertedValue(x, y - 1);
            else
                up = typem[(int)tileType.Floor2] + 1;
            if (x - 1 > -1)
                left = _level.GetConvertedValue(x - 1, y);
            else
                left = typem[(int)tileType.Floor2] + 1;
            // Example: Empty above and a wall with code 80 to the left give up = 1 and left = 0.
            if (up < typem[(int)tileType.Floor2])
                up = 1;
            else
                up = 0;
            if (down < typem[(int)tileType.Floor2])
                down = 1;
            else
                down = 0;
            if (left < typem[(int)tileType.Floor2])
                left = 1;
            else
                left = 0;
            if (right < typem[(int)tileType.Floor2])
                right = 1;
            else
                right = 0;
            // Example: with only the up neighbour filled, wallShapes[1,0,0,0].sidePiece is 3, so a cell
            // with code 80 draws tile 83.
            int wallDraw = code + wallShapes[up, left, right, down].sidePiece;
            return DrawTile(x, y, wallDraw);

        }

        /// <summary>
        /// Picks a water tile from whether the cells above, to the left and to the right are also
        /// Walter. Off-grid neighbours read as Empty, so the grid edge counts as no water.
        /// </summary>
        private MapTile DrawWater(int x, int y)
        {
            int yr, up, left, down, right;
            int code = _level.GetConvertedValue(x, y);
            yr = 0;
            if (y + 1 < 90)
                down = _level.GetConvertedValue(x, y + 1);
            else
                down = (int)tileType.Empty; //empty space
            if (x + 1 < 90)
                right = _level.GetConvertedValue(x + 1, y);
            else
                right = (int)tileType.Empty;
            if (y - 1 > -1)
                up = _level.GetConvertedValue(x, y - 1);
            else
                up = (int)tileType.Empty;
            if (x - 1 > -1)
                left = _level.GetConvertedValue(x - 1, y);
            else
                left = (int)tileType.Empty;
            if (up == (int)tileType.Walter)
                up = 1;
            else
                up = 0;
            if (down == (int)tileType.Walter)
                down = 1;
            else
                down = 0;
            if (left == (int)tileType.Walter)
                left = 1;
            else
                left = 0;
            if (right == (int)tileType.Walter)
                right = 1;
            else
                right = 0;
            // Result by (up, left, right): (1,0,0) 59, (0,0,1) 63, (0,1,0) 64, (1,0,1) 65, (1,1,0)
            // 66, (0,1,1) 62. No water on any of the three sides, or water on all three, keeps the
            // default 59. Example: water to the left and right but not above draws tile 62.
            int wallDraw = 59;
            if (up == 1 && left == 0 && right == 0)//0 false, 1 true
                wallDraw = 59;
            if (up == 0 && left == 0 && right == 1)//0 false, 1 true
                wallDraw = 63;
            if (up == 0 && left == 1 && right == 0)//0 false, 1 true
                wallDraw = 64;
            if (up == 1 && left == 0 && right == 1)//0 false, 1 true
                wallDraw = 65;
            if (up == 1 && left == 1 && right == 0)//0 false, 1 true
                wallDraw = 66;
            if (up == 0 && left == 1 && right == 1)//0 false, 1 true
                wallDraw = 62;

            return DrawTile(x, y, wallDraw);

        }
        /// <summary>
        /// Chooses a floor tile for base code 1 from all eight neighbours read through
        /// GetConvertedValue3. Any non-zero neighbour code sets its flag, except Platform and
        /// ForceField, which IgnorePlatformAndForce turns into 0. The four side flags pick a
        /// WallShape; with three or four sides set the diagonals pick the corner piece, and
        /// two-sided bends can swap in a piece 11 higher.
        /// </summary>
        private MapTile DrawFloor(int x, int y)
        {
            int yr, up, left, down, right;
            int code = 1;
            // A platform cell skips the neighbour work and draws base tile 1; DrawTile then sees
            // the Platform code and builds the platform object instead.
            if (_level.GetConvertedValue(x, y) == (int)tileType.Platform)
            {
                return DrawTile(x, y, code);
            }

            yr = 0;
            // Side neighbours outside 0 to 89 read as 0, so the grid edge counts as an unset side.
            if (y + 1 < 90)
                down = _level.GetConvertedValue3(x, y + 1);
            else
                down = 0; //empty space
            if (x + 1 < 90)
                right = _level.GetConvertedValue3(x + 1, y);
            else
                right = 0;
            if (y - 1 > -1)
                up = _level.GetConvertedValue3(x, y - 1);
            else
                up = 0;
            if (x - 1 > -1)
                left = _level.GetConvertedValue3(x - 1, y);
            else
                left = 0;

            int downLeft;
            if (y + 1 < 90 || (x - 1 > -1))
                downLeft = _level.GetConvertedValue3(x - 1, y + 1);
            else
                downLeft = 0;
            int downRight;
            if (y + 1 < 90 || (x + 1 < 90))
                downRight = _level.GetConvertedValue3(x + 1, y + 1);
            else
                downRight = 0;
            int upLeft;
            if ((y - 16 > -1) || (x - 1 > -1))
                upLeft = _level.GetConvertedValue3(x - 1, y - 1);
            else
                upLeft = 0;
            int upRight;
            if ((y - 1 > -1) || (x + 1 < 90))
                upRight = _level.GetConvertedValue3(x + 1, y - 1);
            else
                upRight = 0;
            //Do any go item to floor force, so if no wall show floor
            up = IgnorePlatformAndForce(up);
            down = IgnorePlatformAndForce(down);
            left = IgnorePlatformAndForce(left);
            right = IgnorePlatformAndForce(right);
            upLeft = IgnorePlatformAndForce(upLeft);
            upRight = IgnorePlatformAndForce(upRight);
            downLeft = IgnorePlatformAndForce(downLeft);
            downRight = IgnorePlatformAndForce(downRight);

            // Flags become 1 for any non-zero code; DrawFloor2 below uses a stricter test that
            // accepts only exactly 1.
            if (up != 0)//0 false, 1 true
                up = 1;
            else
                up = 0;
            if (down != 0)//0 false, 1 true
                down = 1;
            else
                down = 0;
            if (left != 0)//0 false, 1 true
                left = 1;
            else
                left = 0;
            if (right != 0)//0 false, 1 true
                right = 1;
            else
                right = 0;
            if (upLeft != 0)//0 false, 1 true
                upLeft = 1;
            else
                upLeft = 0;
            if (upRight != 0)//0 false, 1 true
                upRight = 1;
            else
                upRight = 0;
            if (downLeft != 0)//0 false, 1 true
                downLeft = 1;
            else
                downLeft = 0;
            if (downRight != 0)//0 false, 1 true
                downRight = 1;
            else
                downRight = 0;
            // Example: up, left and right set, down clear, and only the up-left diagonal set. The
            // sidePiece of wallShapes[1,1,1,0] is 12, but three sides are set, so
            // cornerPieces[1,0,x,x] gives 31 and the cell draws tile 32.
            int wallDraw = code + wallShapes[up, left, right, down].sidePiece;
            // The diagonal table is only consulted with three or four sides set; with fewer, sidePiece
            // alone picks the piece.
            if ((up + down + left + right) > 2)
                wallDraw = code + wallShapes[up, left, right, down].cornerPieces[upLeft, upRight, downLeft, downRight];
            // For the two-sided corner pieces 5 to 8, a filled diagonal corner inside the bend
            // swaps in piece sidePiece + 11. Example: sidePiece 5 with the up-right corner set draws code
            // + 16.
            if (wallShapes[up, left, right, down].sidePiece == 5 && upRight == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 6 && upLeft == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 7 && downRight == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 8 && downLeft == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            return DrawTile(x, y, wallDraw);

        }
        //if bottom of a force field don't adjust shape of floor above
        private int IgnorePlatformAndForce(int value)
        {
            // Both codes read as 0, so a platform or force field next to a floor leaves that
            // floor's shape as if the neighbouring cell were empty.
            if (value == (int)tileType.Platform || value == (int)tileType.ForceField)
                return 0;
            return value;
        }
        /// <summary>
        /// Like IgnorePlatformAndForce, but only Platform becomes 0; a ForceField code passes
        /// through unchanged.
        /// </summary>
        private int IgnorePlatform(int value)
        {
            if (value == (int)tileType.Platform)
                return 0;
            return value;
        }
        /// <summary>
        /// Applies the same shape logic as DrawFloor to a cell at height 2, with two differences.
        /// The base code comes from GetConvertedValue2 for this cell instead of the fixed 1, and
        /// neighbours come from GetConvertedValue4 and set their flag only when the value is
        /// exactly 1.
        /// </summary>
        private MapTile DrawFloor2(int x, int y)
        {
            int yr, up, left, down, right;
            int code = _level.GetConvertedValue2(x, y);
            // A Platform cell returns before any neighbour is read, so it draws its base code with
            // no shape offset.
            if (_level.GetConvertedValue(x, y) == (int)tileType.Platform)
            {
                return DrawTile(x, y, code);
            }

            yr = 0;
            if (y + 1 < 90)
                down = _level.GetConvertedValue4(x, y + 1);
            else
                down = 0; //empty space
            if (x + 1 < 90)
                right = _level.GetConvertedValue4(x + 1, y);
            else
                right = 0;
            if (y - 1 > -1)
                up = _level.GetConvertedValue4(x, y - 1);
            else
                up = 0;
            if (x - 1 > -1)
                left = _level.GetConvertedValue4(x - 1, y);
            else
                left = 0;
            int downLeft;
            if (y + 1 < 90 || (x - 1 > -1))
                downLeft = _level.GetConvertedValue4(x - 1, y + 1);
            else
                downLeft = 0;
            int downRight;
            if (y + 1 < 90 || (x + 1 < 90))
                downRight = _level.GetConvertedValue4(x + 1, y + 1);
            else
                downRight = 0;
            int upLeft;
            if ((y - 16 > -1) || (x - 1 > -1))
                upLeft = _level.GetConvertedValue4(x - 1, y - 1);
            else
                upLeft = 0;
            int upRight;
            if ((y - 1 > -1) || (x + 1 < 90))
                upRight = _level.GetConvertedValue4(x + 1, y - 1);
            else
                upRight = 0;
            up = IgnorePlatformAndForce(up);
            down = IgnorePlatformAndForce(down);
            left = IgnorePlatformAndForce(left);
            right = IgnorePlatformAndForce(right);
            upLeft = IgnorePlatformAndForce(upLeft);
            upRight = IgnorePlatformAndForce(upRight);
            downLeft = IgnorePlatformAndForce(downLeft);
            downRight = IgnorePlatformAndForce(downRight);

            // Only a neighbour value of exactly 1 sets a flag; 0, 2 and every other value count as
            // unset, unlike the non-zero test in DrawFloor.
            if (up == 1)//0 false, 1 true
                up = 1;
            else
                up = 0;
            if (down == 1)//0 false, 1 true
                down = 1;
            else
                down = 0;
            if (left == 1)//0 false, 1 true
                left = 1;
            else
                left = 0;
            if (right == 1)//0 false, 1 true
                right = 1;
            else
                right = 0;
            if (upLeft == 1)//0 false, 1 true
                upLeft = 1;
            else
                upLeft = 0;
            if (upRight == 1)//0 false, 1 true
                upRight = 1;
            else
                upRight = 0;
            if (downLeft == 1)//0 false, 1 true
                downLeft = 1;
            else
                downLeft = 0;
            if (downRight == 1)//0 false, 1 true
                downRight = 1;
            else
                downRight = 0;
            // Example: for a cell with base code 80 whose up and right neighbours are 1 and whose
            // up-right diagonal is 1, sidePiece is 5 and the bend override below applies, so it
            // draws 80 + 5 + 11 = 96.
            int wallDraw = code + wallShapes[up, left, right, down].sidePiece;
            if ((up + down + left + right) > 2)
                wallDraw = code + wallShapes[up, left, right, down].cornerPieces[upLeft, upRight, downLeft, downRight];
            if (wallShapes[up, left, right, down].sidePiece == 5 && upRight == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 6 && upLeft == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 7 && downRight == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            if (wallShapes[up, left, right, down].sidePiece == 8 && downLeft == 1)
                wallDraw = code + wallShapes[up, left, right, down].sidePiece + 11;
            return DrawTile(x, y, wallDraw);

        }

        private MapTile DrawShadow(int x, int y)
        {
            int yr, yi, xr, xi;
            int code = _level.GetConvertedValue(x, y);
            yr = 0;
            yi = _level.GetConvertedValue(x, y + 1);
            xi = _level.GetConvertedValue(x - 1, y);
            xr = _level.GetConvertedValue(x - 1, y + 1);

            int wallDraw = code;

            return DrawTile(x, y, wallDraw);
        }
        /// <summary>
        /// Creates or updates the scene objects for one cell from a tile index, the cell's code,
        /// its floor height and its colour from _colour. Stairs, force fields, special walls,
        /// platforms, water and bridges each build their own object and return. Other codes go to
        /// the general part, which picks a layer and the floor, wall and top materials, adds any
        /// floor item, and either creates the tile or updates it in place. That part returns null
        /// when it updates in place or when _tiles[wallDraw] is null.
        /// </summary>
        private MapTile DrawTile(int x, int y, int wallDraw)
        {
            UnityEngine.Color tileColour = _colour.GetValue(x, y); //Color to apply to Tile

            // Tile index 0 means no floor object. If the slot is empty, a bare MapTile with no
            // GameObjects is stored; otherwise only the existing floor object go is destroyed, and
            // the tile's wall object and item stay in place.
            if (wallDraw == 0)
            {
                //   Create the terrain object and wall
                if (GetTile(x, y) == null)
                {
                    SetTile(x, y, new MapTile(null, null, x, y, UnityEngine.Color.white, null));
                    return GetTile(x, y);
                }
                else
                {
                    if (GetTile(x, y).go != null)
                    {
                        UnityEngine.Object.DestroyImmediate(GetTile(x, y).go);
                        GetTile(x, y).go = null;
                    }
                    return GetTile(x, y);
                }
            }
            Material tileFloor = _tiles[wallDraw];
            int tileCode = _level.GetConvertedValue(x, y);
            // Stairs are created with all three materials null and the "Stairs" layer; the tile
            // index only feeds IsEdge.
            if (tileCode == (int)Map.tileType.Stairs)
            {
                SetTile(x,y,GameScreen.CreateTile(x, y, null,
                null, null, _colour.GetValue(x, y), "Stairs", null, null, IsEdge(wallDraw)));
                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.ForceField)
            {
                // A force field above height 1 keeps its floor material under the "WallForce"
                // layer, while a lower one gets no floor and the "Force" layer; both use
                // _tiles[55] for the wall and the top.
                int floorHeight = _level.GetFloorValue(x, y);
                if (floorHeight > 1)
                {
                    SetTile(x,y,GameScreen.CreateTile(x, y, tileFloor, _tiles[55], _tiles[55], _colour.GetValue(x, y), "WallForce", null, null, true));
                }
                else
                {
                    SetTile(x, y, GameScreen.CreateTile(x, y, null, _tiles[55], _tiles[55], _colour.GetValue(x, y), "Force", null, null, false));
                }
                MapTile tempItem = GetTile(x, y);
                // new Material copies the renderer's shared material before the colour is set.
                // Tinting this cell opaque white therefore leaves the shared material used by
                // other cells unchanged, and the copy then replaces the material on both the wall
                // and the top renderer.
                Material newMat = new Material(tempItem.wallrenderer.sharedMaterial);
                newMat.color = new UnityEngine.Color(1, 1f, 1f, 1f);
                tempItem.wallrenderer.sharedMaterial = newMat;
                tempItem.walltoprenderer.sharedMaterial = newMat;

                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.Special1)
            {
                // Special1 to Special3 differ only in the wall material, _tiles[56], [57] and
                // [58], and all use the "WallSpec" layer; the side renderer, when CreateTile made
                // one, gets the same copied material.
                SetTile(x,y,GameScreen.CreateTile(x, y, tileFloor, _tiles[56], _tiles[56], _colour.GetValue(x, y), "WallSpec", null, null, true));
                MapTile tempItem = GetTile(x, y);
                Material newMat = new Material(tempItem.wallrenderer.sharedMaterial);
                newMat.color = new UnityEngine.Color(1, 1f, 1f, 1f);
                tempItem.wallrenderer.sharedMaterial = newMat;
                tempItem.walltoprenderer.sharedMaterial = newMat;

                if (tempItem.wallrendererside != null)
                {
                    tempItem.wallrendererside.sharedMaterial = newMat;
                }
                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.Special2)
            {
                SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, _tiles[57], _tiles[57], _colour.GetValue(x, y), "WallSpec", null, null, true));

                MapTile tempItem = GetTile(x, y);
                Material newMat = new Material(tempItem.wallrenderer.sharedMaterial);
                newMat.color = new UnityEngine.Color(1, 1f, 1f, 1f);
                tempItem.wallrenderer.sharedMaterial = newMat;
                tempItem.walltoprenderer.sharedMaterial = newMat;

                if (tempItem.wallrendererside != null)
                {
                    tempItem.wallrendererside.sharedMaterial = newMat;
                }
                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.Special3)
            {
                SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, _tiles[58], _tiles[58], _colour.GetValue(x, y), "WallSpec", null, null, true));
                MapTile tempItem = GetTile(x, y);
                Material newMat = new Material(tempItem.wallrenderer.sharedMaterial);
                newMat.color = new UnityEngine.Color(1, 1f, 1f, 1f);
                tempItem.wallrenderer.sharedMaterial = newMat;
                tempItem.walltoprenderer.sharedMaterial = newMat;

                if (tempItem.wallrendererside != null)
                {
                    tempItem.wallrendererside.sharedMaterial = newMat;
                }
                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.Platform)
            {
                int floorHeight = _level.GetFloorValue(x, y);

                // The platform is built from _tiles[69] and _tiles[70] and marked non-static; this
                // branch returns it without SetTile, so DrawMap stores it.
                MapTile tempItem = GameScreen.CreateTile( x, y, _tiles[69], null, null, _colour.GetValue(x, y), "MapPlatform", null, _tiles[70], true);

                tempItem.go.isStatic = false;
                // At height 2 the platform moves to depth 0.23 and sorts on "TopFloor", while its
                // child named "Bottom" sorts on "Wall".
                if (floorHeight == 2)
                {
                    tempItem.go.transform.localPosition = new UnityEngine.Vector3(tempItem.go.transform.localPosition.x, tempItem.go.transform.localPosition.y, 0.23f);
                    tempItem.renderer.sortingLayerName = "TopFloor";
                    GameObject bottom = (tempItem.go.transform.Find("Bottom").gameObject);
                    MeshRenderer b = bottom.GetComponent<MeshRenderer>();
                    b.sortingLayerName = "Wall";
                }
                return tempItem;
            }
            else if (tileCode == (int)Map.tileType.Walter)
            {
                // Water above height 1 uses the water tile as the wall material, with _tiles[61]
                // on top under the "Wall" layer. At height 1 it is a floor tile on the "Map"
                // layer, with _tiles[60] passed in the slot after the item.
                int floorHeight = _level.GetFloorValue(x, y);
                if (floorHeight > 1)
                {
                    SetTile(x, y, GameScreen.CreateTile(x, y, null, tileFloor, _tiles[61], _colour.GetValue(x, y), "Wall", null, null, IsEdge(wallDraw)));
                }
                else
                {
                    SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, null, null, _colour.GetValue(x, y), "Map", null, _tiles[60], IsEdge(wallDraw)));
                }
                return GetTile(x, y);
            }
            else if (tileCode == (int)Map.tileType.Bridge1) //East-West bridge
            {
                // Bridges keep their floor tile and add a wall material under it: _tiles[51] for
                // Bridge1 and _tiles[52] for Bridge2.
                SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, _tiles[51], null, _colour.GetValue(x, y), "Wall", null, null, IsEdge(wallDraw)));
                return GetTile(x, y);
            }

            else if (tileCode == (int)Map.tileType.Bridge2) //North-South bridge
            {
                SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, _tiles[52], null, _colour.GetValue(x, y), "Wall", null, null, IsEdge(wallDraw)));
                return GetTile(x, y);
            }
            // The general path runs only when a material exists for the computed tile index.
            if (_tiles[wallDraw]!=null)
            {
            string layer = "Map";
            Material wallFloor = null;
            Material wallTop = null;
            int floorHeight = _level.GetFloorValue(x, y);
            // Door1 and the coin door share the "Door1" layer and the top _tiles[53]; Door2 uses
            // "Door2" and _tiles[54]. Both kinds take _tiles[69] as the wall material.
            if (tileCode == (int)Map.tileType.Door1 || tileCode == (int)Map.tileType.Teen_Coin_Door) //Up-Down-Left doors, and the coin door
            {
                    layer = "Door1";
                    tileFloor = _tiles[wallDraw];
                    wallTop = _tiles[53];
                    wallFloor = _tiles[69];

            }
            else if (tileCode == (int)Map.tileType.Door2) //Left-Right doors
            {
                    layer = "Door2";
                    tileFloor = _tiles[wallDraw];
                    wallTop = _tiles[54];
                    wallFloor = _tiles[69];
            }
            else if (tileCode==(int)Map.tileType.Tree) //Tree
            {
                    layer = "Tree";
                    tileFloor = _tiles[wallDraw];
            }
            else if (floorHeight > 1)
            {
                    // Raised cells draw no floor: the tile index becomes the wall material, and a
                    // top is chosen below.
                    layer = "Wall";
                tileFloor = null;
                    wallFloor = _tiles[wallDraw];
                    // Exit cells get the top _tiles[50]. Other raised cells use _tiles[71] when (x
                    // + y % 3) % 4 is 0, where y % 3 is taken first: cell (6, 5) gives (6 + 2) % 4
                    // = 0 and the darker top, and cell (7, 5) gives 1 and _tiles[48]. The pattern
                    // depends only on the coordinates, so it is the same on every load.
                    if (tileCode == (int)Map.tileType.Exit)
                        wallTop = _tiles[50];//exit in black
                    else
                      if (_tiles[71] != null && ((x + y % 3) % 4 == 0))
                        wallTop = _tiles[71];//darker top rand.
                    else
                        wallTop = _tiles[48];//top lighter
                    if (tileCode == (int)Map.tileType.Bridge1 || tileCode == (int)Map.tileType.Bridge2)
                    {
                        tileFloor = _tiles[wallDraw];
                    }
                }
                else
            {
                tileFloor = _tiles[wallDraw];
                wallTop = null;
            }

                //Item on floor
                GameObject item = null;
                // wgetworld divides its arguments by tileSize, so the tile coordinates are scaled
                // by 16 first; the call reads back cell (x, y) while tileSize is 16.
                tileType tileType = wgetworld(x*16, y*16);

                // Any of these codes gets a sprite from GetItem, placed at this cell and at this
                // cell's floor height.
                if (tileType == tileType.Gold || tileType == tileType.Bottle1 || tileType == tileType.Bottle2 || tileType == tileType.Bottle3 || tileType == tileType.SpiderGenerator ||
               tileType == tileType.KingSpiderGenerator || tileType == tileType.SkullGenerator || tileType == tileType.AcidGenerator  || tileType == tileType.LargeSkullGenerator ||
               tileType == tileType.TinySkullGenerator || tileType == tileType.CandleLight|| tileType == tileType.Web || tileType == tileType.Key1 || tileType == tileType.Key2 || tileType == tileType.Teleporter ||
               tileType == tileType.Force1 || tileType == tileType.Force2 || tileType == tileType.Force3 || tileType == tileType.Force4 ||
               tileType == tileType.Barrel || tileType == tileType.SmallBox || tileType == tileType.LargeBox || tileType == tileType.Chest || tileType == tileType.Up || tileType == tileType.Down ||
               tileType == tileType.FireGen||tileType==tileType.Star)
                {
                    item = GetItem(tileType, floorHeight, x,y);
                }
                if (x < 0 || x > 90 || y < 0 || y > 90)
                {
                    return GameScreen.CreateTile(x, y, tileFloor, wallFloor, wallTop, _colour.GetValue(x, y), layer, null, null, IsEdge(wallDraw));
                }
                else
                {
                    // A free slot gets a full tile with the wall material, the item and the
                    // IsEdgeSide flag. A MapTile whose floor object was destroyed by the index-0
                    // path is rebuilt without a wall material. Otherwise UpdateTile changes the
                    // existing objects, and the method goes on to return null.
                    if (GetTile(x, y) == null)
                    {
                        SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, wallFloor, wallTop, _colour.GetValue(x, y), layer, item, null, IsEdge(wallDraw), IsEdgeSide(wallDraw)));
                        return GetTile(x, y);
                    }
                    else if (GetTile(x, y).go == null)
                    {
                        SetTile(x, y, GameScreen.CreateTile(x, y, tileFloor, null, wallTop, _colour.GetValue(x, y), layer, item, null, IsEdge(wallDraw)));
                        return GetTile(x, y);
                    }
                    else
                    {
                        GameScreen.UpdateTile(GetTile(x, y), tileFloor, wallTop, _colour.GetValue(x, y), layer);
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// True for the listed tile indices, and the result is passed to CreateTile. The cases are
        /// tested against the final index, so for floors that is 1 plus the piece: a floor with
        /// only its down side set draws 2, and this returns false.
        /// </summary>
        private bool IsEdge(int wall)
        {
            switch (wall)
            {
                case 1:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 11:
                case 13:
                case 17:
                case 18:
                case 31:
                case 32:
                case 24: //door
                case 59: //water
                    return true;
                default:
                    return false;

            }

        }

        /// <summary>
        /// A second flag for CreateTile, passed only when DrawTile creates a tile in a free slot.
        /// Example: the floor with only its down side set draws tile 2, which is listed here, so
        /// this returns true although IsEdge(2) is false.
        /// </summary>
        private bool IsEdgeSide(int wall)
        {
            switch (wall)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 8:
                case 10:
                case 15:
                case 17:
                case 19:
                case 21:
                case 27:
                case 28:
                    return true;
                default:
                    return false;

            }

        }

        /// <summary>
        /// Creates the sprite for a floor item at cell (x, y). Stars, gold, bottles, Force1 to
        /// Force4 and FireGen are marked small and scaled to 0.6, and the rest to 0.9.
        /// SpiderGenerator and KingSpiderGenerator share one sprite, as do the three skull
        /// generators.
        /// </summary>
        public GameObject GetItem(tileType tile, int floorHeight, int x, int y)
        {
            GameObject itemTemp = null;
            bool small = false;
            switch (tile)
            {
                case tileType.Star:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Star);
                    small = true;
                    break;
                case tileType.Gold:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Gold);
                    small = true;
                    break;
                case tileType.Bottle1:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Bottle1);
                    small = true;
                    break;
                case tileType.Bottle2:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Bottle2);
                    small = true;
                    break;
                case tileType.Bottle3:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Bottle3);
                    small = true;
                    break;
                case tileType.AcidGenerator:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.AcidGen);
                    break;
                case tileType.SpiderGenerator:
                case tileType.KingSpiderGenerator:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.SpiderGen);
                    break;
                case tileType.SkullGenerator:
                case tileType.TinySkullGenerator:
                case tileType.LargeSkullGenerator:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.SkullGen);
                    break;
                case tileType.CandleLight:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Candle);
                    break;
                case tileType.Web:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Web);
                    break;
                case tileType.Key1:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Key1);
                    break;
                case tileType.Key2:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Key2);
                    break;
                case tileType.Teleporter:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Teleport);
                    break;
                case tileType.Force1:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Force1);
                    small = true;
                    break;
                case tileType.Force2:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Force2);
                    small = true;
                    break;
                case tileType.Force3:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Force3);
                    small = true;
                    break;
                case tileType.Force4:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Force4);
                    small = true;
                    break;
                case tileType.SmallBox:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.SmallBox);
                    break;
                case tileType.LargeBox:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Box);
                    break;
                case tileType.Barrel:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Barrel);
                    break;
                case tileType.Chest:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Chest);
                    break;
                case tileType.Up:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Up);
                    break;
                case tileType.Down:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Down);
                    break;
                case tileType.FireGen:
                    itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.FireGen);
                    small = true;
                    break;
                default:
                    Console.WriteLine("Other number");
                    break;
            }
            Transform transform = itemTemp.transform;
            if (small)
            {
                transform.localScale = new UnityEngine.Vector2(0.6f, 0.6f);
            }
            else
            {
                transform.localScale = new UnityEngine.Vector2(0.9f, 0.9f);
            }
            SpriteRenderer spriteRenderer = itemTemp.GetComponent<SpriteRenderer>();
            spriteRenderer.sortingLayerName = "Items";
            // Cells above height 1 put the sprite at depth 0.05 on the "TopItems" sorting layer,
            // and others at 0.35 on "Items". x and y are tile coordinates, so MoveGameObject2
            // receives x*16 and y*16: cell (3, 4) at height 2 goes to (48, 64) at depth 0.05.
            if (floorHeight > 1)
            {
                GameScreen.MoveGameObject2(ref transform, x * 16, y * 16, 0.05f);
                spriteRenderer.sortingLayerName = "TopItems";
            }
            else
            {
                spriteRenderer.sortingLayerName = "Items";
                GameScreen.MoveGameObject2(ref transform, x * 16, y * 16, 0.35f);
            }
            return itemTemp;
        }

        /// <summary>
        /// Creates sign sprite number `number` from GameScreen.Sign at cell (x, y). It is always
        /// scaled to 0.9, since small stays false, and sits on the "Items" layer at depth 0.05
        /// whatever the floor height.
        /// </summary>
        public GameObject GetSign(int number, int x, int y)
        {
            GameObject itemTemp = null;
            bool small = false;
            
           itemTemp = GameScreen.CreateSprite(0, 0, GameScreen.Sign[number]);
            Transform transform = itemTemp.transform;
            if (small)
            {
                transform.localScale = new UnityEngine.Vector2(0.6f, 0.6f);
            }
            else
            {
                transform.localScale = new UnityEngine.Vector2(0.9f, 0.9f);
            }
            SpriteRenderer spriteRenderer = itemTemp.GetComponent<SpriteRenderer>();
            spriteRenderer.sortingLayerName = "Items";
                GameScreen.MoveGameObject2(ref transform, x * 16, y * 16, 0.05f);
            return itemTemp;
        }

        private bool IsShadowWall(int wallDraw)
        {
            switch (wallDraw)
            {
                default:
                    return false;

            }
        }

        private bool IsNoShadowWall(int wallDraw)
        {
            switch (wallDraw)
            {
                case 111:
                case 114:
                case 80:
                case 81:
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 93:
                case 94:
                case 95:
                case 96:
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 120:
                case 125:
                case 124:

                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// x and y are pixel coordinates. Returns the cell's raw level code, or 0 before a level is
        /// loaded.
        /// </summary>
        public int wgetworldblock(int x, int y)
        {
            if (_level == null)
                return 0;
            return _level.GetConvertedValue(x / tileSize, y / tileSize);
        }
        
        /// <summary>
        /// The same lookup as wgetworldblock, cast to tileType, or Empty before a level is loaded.
        /// A code with no enum member still casts without error and simply matches none of the
        /// comparisons made on it.
        /// </summary>
        public tileType wgetworld(int x, int y)
        {
            if (_level == null)
                return tileType.Empty;
            return (tileType)_level.GetConvertedValue(x / tileSize, y / tileSize);
        }

        /// <summary>
        /// Pixel coordinates. The new code is written with floorHeight - 1 as the last argument, so
        /// it follows the cell's current height: a cell at height 2 is written with 1, and one at
        /// height 1 with 0.
        /// </summary>
        public void wputworldblock(int x, int y, int newValue)
        {
            int floorHeight = _level.GetFloorValue(x / tileSize, y / tileSize);
            _level.SetValue(x / tileSize, y / tileSize, newValue, floorHeight - 1);
        }

        /// <summary>
        /// Reads the value at index 0 stored in _keys for the cell; keyy reads index 1, and setkeyx
        /// and setkeyy write them.
        /// </summary>
        public int keyx(int x, int y)
        {
            return _keys.GetValue(x, y, 0);
        }
        /// <summary>
        /// Tile coordinates, as keyx(x, y). At a coin or star door it is the X record's number: the
        /// level whose stars the door counts.
        /// </summary>
        public int keyx(int x, int y, bool tile)
        {
            return keyx(x, y);
        }
        /// <summary>
        /// Tile coordinates. Writes t at the cell's current height and redraws the cell; an opened
        /// coin door hides its door object, as an opened key door does.
        /// </summary>
        public void setworld(int x, int y, tileType t)
        {
            // The tile coordinates are scaled by tileSize because wputworldblock and Update both
            // divide pixel coordinates back down to the cell.
            wputworldblock(x * tileSize, y * tileSize, (int)t);
            Update(x * tileSize, y * tileSize);
            // Update hides the wall object only for Floor1 and Empty, so the opened coin door is
            // handled separately here.
            if (t == tileType.Teen_Coin_Door_Open && GetTile(x, y).wallgo != null)
            {
                GetTile(x, y).wallgo.SetActive(false);
            }
        }
        public void setkeyx(int x, int y, int value)
        {
            _keys.SetValue(x, y,0, value);
        }
        public int keyy(int x, int y)
        {
            return _keys.GetValue(x, y, 1);
        }
        public void setkeyy(int x, int y, int value)
        {
            _keys.SetValue(x, y, 1,value);
        }

        /// <summary>
        /// Destroys every cached scene object for the 90-by-90 grid: the floor and wall objects,
        /// both renderers and the item of each MapTile. It then clears each slot and finally
        /// destroys each lamp. Afterwards GetTile returns null for every cell in the grid, so
        /// DrawTile's empty-slot paths apply again.
        /// </summary>
        public void Reset()
        {
            int minX = 0, minY = 0, maxX = 90, maxY = 90;
            if (minX < 0)
                minX = 0;
            if (minY < 0)
                minY = 0;

            for (int x = minX; x < maxX; x++)
            {
                for (int y = minY; y < maxY; y++)
                {
                    if (GetTile(y, x) != null)
                    {
                        UnityEngine.Object.DestroyImmediate(GetTile(y, x).go);
                        UnityEngine.Object.DestroyImmediate(GetTile(y, x).wallgo);
                        UnityEngine.Object.DestroyImmediate(GetTile(y, x).renderer);
                        UnityEngine.Object.DestroyImmediate(GetTile(y, x).wallrenderer);
                        UnityEngine.Object.DestroyImmediate(GetTile(y, x).item);
                        SetTile(y, x, null);
                    }
                }
            }
            foreach (GameObject lamp in _lamps)
                UnityEngine.Object.DestroyImmediate(lamp);
        }

        /// <summary>
        /// Tile coordinates, at index x*100+y: GetTile(12, 34) reads _go[1234]. y must stay below
        /// 100, or the index lands in another column's slot: (0, 100) and (1, 0) both give 100.
        /// Negative coordinates can give a negative index and throw. A cell never drawn returns
        /// null.
        /// </summary>
        public MapTile GetTile(int x, int y)
        {
            return _go[x*100+y];
        }

        /// <summary>
        /// Uses the same index as GetTile; passing null empties the slot, as Reset does.
        /// </summary>
        private void SetTile(int x, int y, MapTile tile)
        {
            _go[x * 100 + y] = tile;
        }
        /// <summary>
        /// Walking check in pixel coordinates. Exit, Stairs and both bridges pass at any floor.
        /// Otherwise a ForceField counts as height 2, a floor strictly between 1 and 2 passes any
        /// non-Empty cell, and a mover at the cell's exact height passes unless a web, door, box,
        /// barrel, chest or Teen_Coin_Door is there. Star doors defer to StarDoorOpen, and any
        /// other height difference blocks.
        /// </summary>
        public bool MoveOK(int x, int y, float currentFloor)
        {
            int tileCode = _level.GetConvertedValue(x / 16, y / 16);
            if (tileCode == (int)tileType.Exit)
                return true; // Exit
            else
            if (tileCode == (int)tileType.Stairs)
                return true; // Stairs
            else
            if (tileCode == (int)tileType.Bridge1)
                return true;
            else
            if (tileCode == (int)tileType.Bridge2)
                return true;
        int floorHeight = _level.GetFloorValue(x / 16, y / 16);
            // Example: a ForceField cell stored at height 1 is treated as height 2, so a mover on
            // floor 1 is refused, while a mover on floor 2 passes because ForceField is not in the
            // list below.
            if (tileCode == (int)tileType.ForceField)
                floorHeight = 2;
            // This test comes before the height comparison, so with currentFloor 1.5 a cell at any
            // height passes as long as its code is not Empty (0).
            if (currentFloor > 1 && currentFloor < 2 && tileCode != (int)tileType.Empty)
                return true;
            if (floorHeight == currentFloor)
            {
                if (tileCode == (int)tileType.Web) //Web
                    return false;
                else if (tileCode == (int)tileType.Door1) //Door
                    return false;
                else if (tileCode == (int)tileType.Door2)// door
                    return false;
                else if (tileCode == (int)tileType.LargeBox) // LargeBox
                    return false;
                else if (tileCode == (int)tileType.SmallBox) // SmallBox
                    return false;
                else if (tileCode == (int)tileType.Barrel) // Barrel
                    return false;
                else if (tileCode == (int)tileType.Chest) // Chest
                    return false;
                else if (tileCode == (int)tileType.Teen_Coin_Door) // Teen_Coin_Door
                    return false;
                else if (tileCode == (int)tileType.Star_Door || tileCode == (int)tileType.Star_Door_Nothing) // Star_Door, Star_Door_Nothing
                    return StarDoorOpen(x / 16, y / 16);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A star door cell lets the walker through only once SetStars has hidden its StarDoor.
        /// </summary>
        private bool StarDoorOpen(int x, int y)
        {
            // A door is matched by converting its mapPosition from pixels to a cell by division by
            // 16 with truncation, and the first match decides. A star door cell with no StarDoor
            // in the list stays shut.
            foreach (StarDoor door in MapLoad.gMapState._starDoor)
            {
                if ((int)(door.mapPosition.x / 16) == x && (int)(door.mapPosition.y / 16) == y)
                {
                    return door.wobject_on == 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Integer-floor variant of MoveOK with the same height rule and blockers, with these
        /// differences: Exit and Stairs refuse instead of pass, there is no in-between floor case,
        /// and coin and star doors are not checked, so at the mover's height they pass.
        /// </summary>
        public bool MoveOK2(int x, int y, int currentFloor)
        {
            int tileCode = _level.GetConvertedValue(x / 16, y / 16);
            if (tileCode == (int)tileType.Exit)
                return false; // Exit
            else if (tileCode == (int)tileType.Stairs)
                return false; // Stairs
            else if (tileCode == (int)tileType.Bridge1)
                return true;
            else if (tileCode == (int)tileType.Bridge2)
                return true;
            int floorHeight = _level.GetFloorValue(x / 16, y / 16);
            if (tileCode == (int)tileType.ForceField)
                floorHeight = 2;
            if (floorHeight == currentFloor)
            {
                if (tileCode == (int)tileType.Web) //Web
                    return false;
                else if (tileCode == (int)tileType.Door1) //Door
                    return false;
                else if (tileCode == (int)tileType.Door2)// door
                    return false;
                else if (tileCode == (int)tileType.LargeBox) // LargeBox
                    return false;
                else if (tileCode == (int)tileType.SmallBox) // SmallBox
                    return false;
                else if (tileCode == (int)tileType.Barrel) // Barrel
                    return false;
                else if (tileCode == (int)tileType.Chest) // Chest
                    return false;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Passes any cell at or below the flyer's floor, except doors at those heights and stairs
        /// at exactly its floor; bridges always pass, and a ForceField counts as height 2. Example:
        /// a flyer on floor 2 passes over a web or box at height 1, which MoveOK would block for a
        /// walker on floor 1.
        /// </summary>
        public bool MoveOKFly(int x, int y, int currentFloor)
        {
            int tileCode = _level.GetConvertedValue(x / 16, y / 16);
            int floorHeight = _level.GetFloorValue(x / 16, y / 16);
            if (tileCode == (int)tileType.ForceField)
                floorHeight = 2;
            if (tileCode == (int)tileType.Bridge1)
                return true;
            if (tileCode == (int)tileType.Bridge2)
                return true;
            if (floorHeight <= currentFloor)
            {
                if (tileCode == (int)tileType.Door1) //Door
                    return false;
                else if (tileCode == (int)tileType.Door2)// door
                    return false;
                else if (tileCode == (int)tileType.Stairs && floorHeight==currentFloor)// stairs
                    return false;
				return true;
            }
            else
                return false;
        }
        //for monsters and wizard
        public bool DestroyWeb(int x, int y, float currentFloor)
        {
            // Pixel coordinates. On a cell at the mover's height that holds an item, each call
            // advances the item's Animator "Stage" by one; when a call finds Stage 3, the item is
            // destroyed and the cell is written back as Floor1. Starting from Stage 0, the fourth
            // call removes it. Returns true whenever an item was hit at this height, false
            // otherwise.
            int floorHeight = _level.GetFloorValue(x / 16, y / 16);
            if (floorHeight == currentFloor)
            {
                MapTile tileToChange = GetTile(x / tileSize, y / tileSize);

                if (tileToChange.item != null)
                {
                    Animator spriteAnimator = tileToChange.item.GetComponent<Animator>();
                    int frame = spriteAnimator.GetInteger("Stage");

                    if (spriteAnimator.GetInteger("Stage") == 3) //remove web
                    {
                        UnityEngine.Object.DestroyImmediate(tileToChange.item);
                        tileToChange.item = null;
                        // wputworldblock writes with the cell's own floorHeight - 1, so the new
                        // Floor1 code keeps the height argument the web cell already had.
                        wputworldblock(x, y, (int)tileType.Floor1);
                    }
                    else
                    {
                        frame++;
                        spriteAnimator.SetInteger("Stage", frame);
                    }
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Pixel coordinates. Only a ForceField cell changes: at height 2 it becomes Floor1,
        /// otherwise Empty, both written with last argument 0, and Update then rebuilds the cell's
        /// item and wall state. Any other code leaves the level untouched and returns false.
        /// </summary>
        public bool DestroyForce(int x, int y)
        {
            Map.tileType tileType =MapLoad.gMapState._map.wgetworld(x, y);
            int floorHeight = _level.GetFloorValue(x / 16, y / 16);
            if (tileType == tileType.ForceField)
            {
                if (floorHeight == 2)
                {
                    _level.SetValue(x / 16, y / 16, (int)tileType.Floor1, 0);
                }
                else
                    _level.SetValue(x / 16, y / 16, (int)tileType.Empty, 0);

                // Update is called on the map held by MapLoad.gMapState, the same object this
                // method read the cell's code from.
                MapLoad.gMapState._map.Update(x, y);
                return true;

            }
            return false;

        }

    }
}
