using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LevelLibrary;
using Platformer;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level files' reader, its converted values, the moves it allows, and the key links and
    /// monsters MapState builds from it.
    /// </summary>
    public class LevelTests : InProcess
    {
        // Heights come before the tiles and START sits between them: the sections may come in any order.
        const string Small =
            "# a comment line\n" +
            "HEIGHTS\n00000\n01222\n01121\n" +
            "START 2 1\n" +
            "TILES\n00000\n03\\aI\n0C1Z1\n" +
            "KEYS\no 1 2 1\nX 7 1 2\n";

        static Stream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        static Level Load(string text, Wizard wizard)
        {
            Level level = new Level();
            level.Load(Text(text), new List<Acid>(), null, null, wizard, new List<Fire>(), new List<Spider>(), new List<Ball>(),
                new List<Knight>(), new List<SpiderKing>(), new List<Skull>(), new List<SmallSkull>(), new List<KingSkull>());
            return level;
        }

        [Fact]
        public void LevelLoad_ReadsStartOnARaisedCellAndTheKeysInFileOrder()
        {
            Wizard wizard = new Wizard();
            Level level = Load(Small, wizard);
            Assert.Equal(new UnityEngine.Vector2(32, 16), wizard.mapPosition);
            Assert.Equal(2f, wizard.height);
            Assert.Equal(new[] { "o 1 2 1", "X 7 1 2" }, level.listKey.Select(k => k.tile + " " + k.number + " " + k.x + " " + k.y));
        }

        [Fact]
        public void LevelConvertedValues_CodesHeightsAndRaisedNeighbours_OffGridToo()
        {
            Level level = Load(Small, new Wizard());
            // Code = char - '0': exit, star, the star door 'a', web, platform.
            Assert.Equal(new[] { 3, 44, 49, 19, 42 }, new[] { level.GetConvertedValue(1, 1), level.GetConvertedValue(2, 1),
                level.GetConvertedValue(3, 1), level.GetConvertedValue(1, 2), level.GetConvertedValue(3, 2) });
            Assert.Equal(0, level.GetConvertedValue(20, 20)); // a missing cell is void
            Assert.Equal(0, level.GetFloorValue(20, 20));
            Assert.Equal(new[] { 0, 0 }, new[] { level.GetConvertedValue(-1, 1), level.GetConvertedValue(90, 1) });
            Assert.Equal(new[] { 2, 1, 3, 3 }, new[] { level.GetFloorValue(2, 1), level.GetFloorValue(1, 2), level.GetFloorValue(-1, 0), level.GetFloorValue(0, 90) });
            Assert.Equal(1, level.GetConvertedValue2(2, 1));
            // Raised: 1, or the raw force field / platform code; ground and off the grid: 0.
            int[][] cells = { new[] { 2, 1 }, new[] { 4, 1 }, new[] { 3, 2 }, new[] { 1, 1 }, new[] { -1, 1 }, new[] { 90, 1 }, new[] { 1, -1 }, new[] { 1, 90 } };
            int[] expected = { 1, 25, 42, 0, 0, 0, 0, 0 };
            Assert.Equal(expected, cells.Select(c => level.GetConvertedValue3(c[0], c[1])));
            Assert.Equal(expected, cells.Select(c => level.GetConvertedValue4(c[0], c[1])));
        }

        [Fact]
        public void LevelSetValue_HeightIsZeroBased_AndKeysKeepBothSlots()
        {
            Level level = Load(Small, new Wizard());
            level.SetValue(2, 2, 20, 1);
            level.SetValue(1, 1, 0, -1);
            level.SetValue(90, 0, 5, 0); // ignored
            Assert.Equal(new[] { 20, 2, 0, 0 }, new[] { level.GetConvertedValue(2, 2), level.GetFloorValue(2, 2), level.GetConvertedValue(1, 1), level.GetFloorValue(1, 1) });

            LevelKeys keys = new LevelKeys();
            keys.SetValue(89, 89, 0, 12);
            keys.SetValue(89, 89, 1, 7);
            Assert.Equal(new[] { 12, 7, 0 }, new[] { keys.GetValue(89, 89, 0), keys.GetValue(89, 89, 1), keys.GetValue(89, 88, 1) });
        }

        [Fact]
        public void LevelColour_PaletteCells_WhiteElsewhere()
        {
            LevelColour colour = new LevelColour();
            colour.Load(Text("PALETTE\nr 255 160 160\nGRID\n.r\nx\n"));
            Assert.Equal(new Color(1f, 160 / 255f, 160 / 255f, 1f), colour.GetValue(1, 0));
            Assert.True(colour.GetValue(0, 0) == Color.white && colour.GetValue(0, 1) == Color.white && colour.GetValue(5, 5) == Color.white);
            LevelColour empty = new LevelColour();
            empty.Load(Text(""));
            Assert.True(empty.GetValue(3, 3) == Color.white);
        }

        // Row 1 at h1: floor, web, door1, door2, barrel, small box, large box, chest, exit, stairs, bridges, force field,
        // coin door, star door, empty. Row 2 at h2: raised floor, raised exit. Row 3: void.
        const string Moves =
            "START 1 1\nTILES\n00000000000000000\n01CFGRSTU3567I^`0\n0230\n0000\n" +
            "HEIGHTS\n00000000000000000\n01111111111111111\n0222\n0000\n";

        static Map MoveMap()
        {
            Map map = new Map();
            map._level = Load(Moves, new Wizard());
            MapLoad.gMapState = new MapState(); // the star doors are looked up in it
            return map;
        }

        static int Px(int cell)
        {
            return cell * 16 + 8;
        }

        [Theory]
        [InlineData(1, 1, 1f, true)]     // floor at his height
        [InlineData(1, 2, 1f, false)]    // a raised cell is a wall
        [InlineData(2, 1, 1f, false)]    // web
        [InlineData(3, 1, 1f, false)]    // door 1
        [InlineData(4, 1, 1f, false)]    // door 2
        [InlineData(5, 1, 1f, false)]    // barrel
        [InlineData(6, 1, 1f, false)]    // small box
        [InlineData(7, 1, 1f, false)]    // large box
        [InlineData(8, 1, 1f, false)]    // chest
        [InlineData(14, 1, 1f, false)]   // closed coin door
        [InlineData(15, 1, 1f, false)]   // star door with no open StarDoor
        [InlineData(2, 2, 1f, true)]     // an exit at any height
        [InlineData(10, 1, 2f, true)]    // stairs from any height
        [InlineData(11, 1, 2f, true)]    // bridge 1
        [InlineData(12, 1, 2f, true)]    // bridge 2
        [InlineData(13, 1, 1f, false)]   // a force field counts as raised
        [InlineData(1, 2, 1.5f, true)]   // between heights, any non-empty cell
        [InlineData(16, 1, 1.5f, false)] // between heights, not an empty one
        public void MapMoveOK_TheWizard(int x, int y, float floor, bool ok)
        {
            Assert.Equal(ok, MoveMap().MoveOK(Px(x), Px(y), floor));
        }

        [Theory]
        [InlineData(1, 1, 1, true)]   // floor at its height
        [InlineData(1, 2, 1, false)]  // wall
        [InlineData(9, 1, 1, false)]  // never onto an exit
        [InlineData(10, 1, 1, false)] // nor stairs
        [InlineData(11, 1, 2, true)]  // bridges from any height
        [InlineData(13, 1, 1, false)] // force field
        [InlineData(2, 1, 1, false)]  // web
        [InlineData(3, 1, 1, false)]  // door
        [InlineData(8, 1, 1, false)]  // chest
        public void MapMoveOK2_TheMonsters(int x, int y, int floor, bool ok)
        {
            Assert.Equal(ok, MoveMap().MoveOK2(Px(x), Px(y), floor));
        }

        [Theory]
        [InlineData(1, 1, 1, true)]   // floor at its height
        [InlineData(1, 1, 2, true)]   // lower floor
        [InlineData(1, 2, 1, false)]  // higher floor
        [InlineData(1, 3, 1, true)]   // over the void
        [InlineData(2, 1, 1, true)]   // webs do not stop it
        [InlineData(5, 1, 1, true)]   // nor barrels
        [InlineData(3, 1, 2, false)]  // a door, even below it
        [InlineData(10, 1, 1, false)] // stairs at its height
        [InlineData(10, 1, 2, true)]  // stairs below it
        [InlineData(12, 1, 1, true)]  // bridge
        [InlineData(13, 1, 1, false)] // force field
        [InlineData(90, 1, 2, false)] // off the grid
        public void MapMoveOKFly_TheProjectiles(int x, int y, int floor, bool ok)
        {
            Assert.Equal(ok, MoveMap().MoveOKFly(Px(x), Px(y), floor));
        }

        /// <summary>
        /// A level scene with the named objects GameScreen looks up, and the host's placeholder assets.
        /// </summary>
        internal static MapLoad BuildLevelScene(int levelIndex)
        {
            Example.Assets.Register();
            new GameObject("World");
            foreach (string camera in new[] { "Main Camera", "Camera", "LightCamera" })
            {
                new GameObject(camera).AddComponent<Camera>();
            }
            new GameObject("Light").AddComponent<Light>();
            new GameObject("Light2").AddComponent<Light>();
            MapLoad load = new GameObject("MapLoad").AddComponent<MapLoad>();
            load.BuildScene(Example.Scenes.TilePath, levelIndex);
            return load;
        }

        [Fact]
        public void MapStateBuild_LinksKeysAndMakesOneMonsterPerGenerator()
        {
            MapState state = BuildLevelScene(90)._mapState;
            Map map = state._map;
            // o/O <- y/Y of the same number, the second one found by the wrapped search.
            Assert.Equal(new[] { 2, 1, 4, 1, 0 }, new[] { map.keyx(3, 1), map.keyy(3, 1), map.keyx(1, 1), map.keyy(1, 1), map.keyx(2, 1) });
            // e: each record is linked to by the next of its number, the last by the first: a ring.
            Assert.Equal(new[] { 1, 2, 4, 2, 6, 2 }, new[] { map.keyx(4, 2), map.keyy(4, 2), map.keyx(6, 2), map.keyy(6, 2), map.keyx(1, 2), map.keyy(1, 2) });
            // [ <- the last _/^ of its number; that one keeps the earlier link: (1,4) -> (3,4) -> (2,4).
            Assert.Equal(new[] { 3, 4, 2, 4, 0 }, new[] { map.keyx(1, 4), map.keyy(1, 4), map.keyx(3, 4), map.keyy(3, 4), map.keyx(2, 4) });
            Assert.Equal(new[] { 5, 0 }, new[] { map.keyx(8, 3), map.keyy(8, 3) });
            Assert.Equal(11, map._level.GetConvertedValue(1, 3)); // LEVEL90, not LEVEL1
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { state._acid.Count, state._spider.Count, state._skull.Count,
                state._spiderKing.Count, state._knight.Count, state._smallSkull.Count, state._kingSkull.Count, state._ball.Count });
        }

        [Theory]
        [InlineData(Map.tileType.Special2, 0f, -1f)] // a quarter turn: right becomes up
        [InlineData(Map.tileType.Special3, -1f, 0f)] // reversed
        public void SimpleBall_TheDeflectorsTurnAndReverseIt(Map.tileType deflector, float dx, float dy)
        {
            MapState state = BuildLevelScene(90)._mapState;
            MapLoad.gMapState = state;
            state._map._level.SetValue(4, 2, (int)deflector, 0);
            SimpleBall ball = new SimpleBall(new UnityEngine.Vector2(2 * 16, 2 * 16));
            ball.StartBall(new UnityEngine.Vector2(1, 0), 1f);
            UnityEngine.Vector2 last = ball.mapPosition;
            UnityEngine.Vector2 step = new UnityEngine.Vector2();
            for (int i = 0; i < 6; i++)
            {
                ball.Update();
                step = new UnityEngine.Vector2(Math.Sign(ball.mapPosition.x - last.x), Math.Sign(ball.mapPosition.y - last.y));
                last = ball.mapPosition;
            }
            Assert.Equal(new[] { dx, dy }, new[] { step.x, step.y });
        }

        [Fact]
        public void BallStart_StraightTypesNeverFireDiagonally()
        {
            MapState state = BuildLevelScene(90)._mapState;
            MapLoad.gMapState = state;
            state._map.setkeyx(8, 3, 4); // the FireGen's ball type: slow, straight
            Ball ball = state._ball[0];
            for (int launch = 0; launch < 16; launch++)
            {
                ball.StartBall();
                Assert.True(ball.direction.x == 0 || ball.direction.y == 0, "launch " + launch);
            }
        }
    }
}
