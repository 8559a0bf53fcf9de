using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

using Platformer;

namespace LevelLibrary
{
    /// <summary>
    /// One level read from Content/Levels/LEVEL{n}.txt: a 90 by 90 grid of tile codes
    /// (Map.tileType values) and floor heights (0 void, 1 ground, 2 raised), the key records in
    /// file order, the wizard's start and one monster per generator cell.
    /// </summary>
    [Serializable]
    public class Level
    {
        private const int Size = 90;

        [Serializable]
        public class KeyPos
        {
            public string tile;
            public int number;
            public int x;
            public int y;

            public KeyPos(string tile, int number, int x, int y)
            {
                this.tile = tile;
                this.number = number;
                this.x = x;
                this.y = y;
            }
        }

        public List<KeyPos> listKey = new List<KeyPos>();

        // Indexed x * Size + y; missing cells stay code 0 at height 0 (void).
        public int[] codes = new int[Size * Size];
        public int[] heights = new int[Size * Size];

        public Level()
        {
        }

        /// <summary>
        /// Reads the sections START, TILES, HEIGHTS and KEYS (any order). Lines starting with '#'
        /// and blank lines are skipped. The fire list is passed on to the monsters, not filled.
        /// </summary>
        public void Load(Stream stream, List<Acid> acids, Map map, GameScreen gameScreen, Wizard wizard, List<Fire> fires,
            List<Spider> spiders, List<Ball> balls, List<Knight> knights, List<SpiderKing> spiderKings, List<Skull> skulls,
            List<SmallSkull> smallSkulls, List<KingSkull> kingSkulls)
        {
            int startX = -1;
            int startY = -1;
            string section = "";
            int row = 0;

            StreamReader reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.TrimEnd();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                if (line == "TILES" || line == "HEIGHTS" || line == "KEYS")
                {
                    section = line;
                    row = 0;
                    continue;
                }
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "START" && parts.Length >= 3)
                {
                    startX = int.Parse(parts[1]);
                    startY = int.Parse(parts[2]);
                    continue;
                }
                if (section == "TILES" || section == "HEIGHTS")
                {
                    // A row is y, the column index is x; code = char - '0', height = char - '0'.
                    for (int x = 0; x < line.Length && x < Size && row < Size; x++)
                    {
                        if (section == "TILES")
                        {
                            codes[x * Size + row] = line[x] - '0';
                        }
                        else
                        {
                            heights[x * Size + row] = line[x] - '0';
                        }
                    }
                    row++;
                }
                else if (section == "KEYS" && parts.Length >= 4)
                {
                    listKey.Add(new KeyPos(parts[0], int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3])));
                }
            }

            if (startX >= 0 && startY >= 0)
            {
                wizard.mapPosition = new Vector2(startX * 16, startY * 16);
                if (GetFloorValue(startX, startY) == 2)
                {
                    wizard.height = 2f;
                }
            }

            for (int y = 0; y < Size; y++)
            {
                for (int x = 0; x < Size; x++)
                {
                    Vector2 startPos = new Vector2(x * 16, y * 16);
                    float height = heights[x * Size + y];
                    switch ((Map.tileType)codes[x * Size + y])
                    {
                        case Map.tileType.AcidGenerator:
                            acids.Add(new Acid(ref map, ref gameScreen, startPos, ref wizard, ref fires, ref height));
                            break;
                        case Map.tileType.SpiderGenerator:
                            spiders.Add(new Spider(ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.SkullGenerator:
                            skulls.Add(new Skull(ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.KingSpiderGenerator:
                            spiderKings.Add(new SpiderKing(ref map, ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.KnightGenerator:
                            knights.Add(new Knight(ref map, ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.TinySkullGenerator:
                            smallSkulls.Add(new SmallSkull(ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.LargeSkullGenerator:
                            kingSkulls.Add(new KingSkull(ref gameScreen, startPos, ref fires, ref height));
                            break;
                        case Map.tileType.FireGen:
                            balls.Add(new Ball(ref gameScreen, startPos));
                            break;
                    }
                }
            }
        }

        private bool InGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Size && y < Size;
        }

        /// <summary>
        /// The tile code (a Map.tileType value); 0 off the grid.
        /// </summary>
        public int GetConvertedValue(int x, int y)
        {
            if (!InGrid(x, y))
            {
                return 0;
            }
            return codes[x * Size + y];
        }

        /// <summary>
        /// Base index of the 47-piece tile set for a raised cell: always 1.
        /// </summary>
        public int GetConvertedValue2(int x, int y)
        {
            return 1;
        }

        /// <summary>
        /// Non-zero when the cell is raised: 1, or the raw code for force fields and platforms,
        /// which the floor drawing zeroes. 0 for lower cells and off the grid.
        /// </summary>
        public int GetConvertedValue3(int x, int y)
        {
            if (!InGrid(x, y) || heights[x * Size + y] < 2)
            {
                return 0;
            }
            int code = codes[x * Size + y];
            if (code == (int)Map.tileType.ForceField || code == (int)Map.tileType.Platform)
            {
                return code;
            }
            return 1;
        }

        /// <summary>
        /// The same as GetConvertedValue3.
        /// </summary>
        public int GetConvertedValue4(int x, int y)
        {
            return GetConvertedValue3(x, y);
        }

        /// <summary>
        /// Floor height: 0 void, 1 ground, 2 raised; 3 off the grid, where nothing can go.
        /// </summary>
        public int GetFloorValue(int x, int y)
        {
            if (!InGrid(x, y))
            {
                return 3;
            }
            return heights[x * Size + y];
        }

        /// <summary>
        /// height is zero-based: the stored floor height is height + 1. Off-grid writes are
        /// ignored.
        /// </summary>
        public void SetValue(int x, int y, int value, int height)
        {
            if (!InGrid(x, y))
            {
                return;
            }
            codes[x * Size + y] = value;
            heights[x * Size + y] = height + 1;
        }
    }
}
