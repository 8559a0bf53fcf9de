/*
 * Holds one level's runtime state and builds it from level text files: the game screen, map,
 * wizard, guide objects and the lists of enemies and doors. The constructor carries score, _lv,
 * _firef, current level and star progress over from MapLoad.gMapState, so these survive when a new
 * state replaces the old one. Build makes this object the global state, creates the map and
 * wizard, resets and empties the lists, loads LEVEL{n}.txt to refill them, links key, switch,
 * teleporter and bracket tiles into LevelKeys, loads the colour file and the map, then adds star
 * doors and a fresh fire pool. Clear tears the same things down and needs Build to have run first,
 * since it calls into _map and _wizard.
 */
using System;
using System.IO;
using UnityEngine;
using System.Linq;

using Platformer;
using LevelLibrary;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Vector2 = UnityEngine.Vector2;

[Serializable]
public class MapState
{
    ContentManager content;
    GraphicsDevice graphicsDevice;
    DrawQueue drawQueue; 

    public GameScreen _gameScreen;
    Level _level;
    LevelKeys _levelKeys;
    LevelColour _levelColour;
    public Map _map;
    public Wizard _wizard;
    public static PlatformerGame _game;
    public GameObject _barrierGuide;
    public GameObject _keyGuide;
    public GameObject _teleGuide;
    public GameObject _goldGuide;
    public GameObject _healthGuide;
    public GameObject _magicDoorGuide;
    public GameObject _powerUpGuide;
    public GameObject _webGuide;
    public int levelIndex;
    public string tilePath;
    /// <summary>
    /// These progress values are excluded from serialization, so after a scene load they come only
    /// from the constructor's copy of gMapState or from their initializers.
    /// </summary>
    [NonSerialized]
    public int _score;
    [NonSerialized]
    public int _firef;
    [NonSerialized]
    public int _lv;
    [NonSerialized]
    public int starCount;
    [NonSerialized]
    public int _currentlevel = -1;
    [NonSerialized]
    public String starCollected = "                                                  ";

    public List<Fire> _fire = new List<Fire>();
    public List<Acid> _acid = new List<Acid>();
    public List<Spider> _spider = new List<Spider>();
    public List<SpiderKing> _spiderKing = new List<SpiderKing>();
    public List<Ball> _ball = new List<Ball>();
    public List<Knight> _knight = new List<Knight>();
    public List<Skull> _skull = new List<Skull>();
    public List<SimpleBall> _simpleBall = new List<SimpleBall>();
    public List<SmallSkull> _smallSkull = new List<SmallSkull>();
    public List<KingSkull> _kingSkull = new List<KingSkull>();
    public List<StarDoor> _starDoor = new List<StarDoor>();


    /// <summary>
    /// With no global state yet, the carried values keep their defaults: 0 for the counters and -1
    /// for _currentlevel.
    /// </summary>
    public MapState()
    {
        if (MapLoad.gMapState != null)
        {
            _score = MapLoad.gMapState._score;
            _lv = MapLoad.gMapState._lv;
            _firef = MapLoad.gMapState._firef;
            _currentlevel = MapLoad.gMapState._currentlevel;
            starCount = MapLoad.gMapState.starCount;
            starCollected = MapLoad.gMapState.starCollected;
        }
    }
    
    public void Build()
    {
        // Becomes the global state before loading; MapLoad.Build puts the previous global back
        // once this returns.
        MapLoad.gMapState = this;
        
        // Each Build makes a new ContentManager, GraphicsDevice, Map and Wizard, so the map and
        // wizard from a previous build are replaced, not reused.
        content = new ContentManager(null, String.Empty);
        graphicsDevice = new GraphicsDevice(drawQueue);
        _gameScreen.Init(tilePath);
        _gameScreen.CopyToStatic();
        _map = new Map();
        _wizard = new Wizard();
        _map.LoadContent(content, tilePath);
        _wizard.LoadContent(content);

        // Objects left from a previous build are reset and then dropped from their lists before
        // Level.Load refills them; _fire is only reset here and is emptied and refilled at the end
        // of Build.
        foreach (Acid acid in _acid)
        {
            acid.Reset();
        }
        foreach (Spider spider in _spider)
        {
            spider.Reset();
        }
        foreach (SpiderKing spiderKing in _spiderKing)
        {
            spiderKing.Reset();
        }
        foreach (Fire fire in _fire)
        {
            fire.Reset();
        }
        foreach (Ball ball in _ball)
        {
            ball.Reset();
        }
        foreach (Knight knight in _knight)
        {
            knight.Reset();
        }
        foreach (Skull skull in _skull)
        {
            skull.Reset();
        }
        foreach (SmallSkull smallSkull in _smallSkull)
        {
            smallSkull.Reset();
        }
        foreach (KingSkull kingSkull in _kingSkull)
        {
            kingSkull.Reset();
        }
        foreach (StarDoor starDoor in _starDoor)
        {
            starDoor.Reset();
        }
        _acid.Clear();
        _spider.Clear();
        _spiderKing.Clear();
        _ball.Clear();
        _knight.Clear();
        _skull.Clear();
        _smallSkull.Clear();
        _kingSkull.Clear();
        _starDoor.Clear();
        _map.Reset();

        int[, ,] wLevelKeys = new int[90, 90, 2];
        _acid.Clear();
        _spider.Clear();
        _spiderKing.Clear();
        _ball.Clear();
        _wizard.ResetValues();
        // Level files are chosen by _currentlevel, e.g. levelIndex 3 reads
        // Content/Levels/LEVEL3.txt and LEVEL3C.txt. Set after ResetValues, which sets
        // _currentlevel to 1 on this same object.
        _currentlevel = levelIndex;
        _level = new Level();
        string file = String.Format("Content/Levels/LEVEL{0}.txt", _currentlevel);    
        // The using block disposes the stream once Level.Load returns, also when it throws.
        using (Stream stream = TitleContainer.OpenStream(file))
        {
            _level.Load(stream, _acid, _map, _gameScreen, _wizard, _fire, _spider, _ball, _knight, _spiderKing, _skull, _smallSkull, _kingSkull);
        }
        _levelKeys = new LevelKeys();
        // keyDoorIndex and switchLinkIndex hold where the last y/u match was found so the next key of the
        // same kind searches from there and wraps to the start. teleporterIndex and projectileTeleporterIndex are
        // written but the e/! searches start from count + 1 instead.
        int keyDoorIndex = 0;
        int switchLinkIndex = 0;
        int teleporterIndex = 0;
        int projectileTeleporterIndex = 0;
        int underscoreLinkIndex = 0;
        int caretLinkIndex = 0;

        // count is the index of the current listkey in listKey; it grows at the end of each pass,
        // so count + 1 starts a teleporter search just after the tile itself and the wrap range
        // 0..count stops before it.
        int count = 0;

        // Example: e teleporters with number 2 at indexes 4 and 9. At index 4 the search over
        // 5..Count finds 9, so index 4's x,y go into index 9's cell; at index 9 the search over
        // 10..Count fails and the wrap over 0..9 finds 4, so the pair point at each other.
        foreach (Level.KeyPos listkey in _level.listKey)
        {
             switch (listkey.tile)
             {
                 // A y or Y key matches an o or O door with the same number and the door's cell
                 // gets the key's x,y. Example: after a match at index 5, keyDoorIndex is 6, so
                 // the next key searches 6..Count and then wraps to 0..6.
                 case "y":
                 case "Y":
                     if (!FindKeyPos("y", "Y", "o", "O", keyDoorIndex, _level.listKey.Count, ref keyDoorIndex, listkey))
                     {
                         FindKeyPos("y", "Y", "o", "O", 0, keyDoorIndex, ref keyDoorIndex, listkey);
                 }
                     break;
                 // u and U pair with p and P the same way, with their own resume index.
                 case "u":
                 case "U":
                     if (!FindKeyPos("u", "U", "p", "P", switchLinkIndex, _level.listKey.Count, ref switchLinkIndex, listkey))
                     {
                         FindKeyPos("u", "U", "p", "P", 0, switchLinkIndex, ref switchLinkIndex, listkey);
                     }
                     break;
                 case "e":
                 case "E":
                     if (!FindKeyPos("e", "E", "e", "E", count + 1, _level.listKey.Count, ref teleporterIndex, listkey))
                     {
                         FindKeyPos("e", "E", "e", "E", 0, count, ref teleporterIndex, listkey);
                     }
                     break;
                 case "!":
                     if (!FindKeyPos("!", "!", "!", "!", count + 1, _level.listKey.Count, ref projectileTeleporterIndex, listkey))
                     {
                         FindKeyPos("!", "!", "!", "!", 0, count, ref projectileTeleporterIndex, listkey);
                     }
                     break;
                 // Both _ and ^ link every [, {, ] or } tile with the same number through
                 // FindKeyPos2.
                 case "_":
                     FindKeyPos2("_", "_", "[", "{", "]", "}", underscoreLinkIndex, _level.listKey.Count, listkey);
                     break;
                 case "^":
                     FindKeyPos2("^", "^", "[", "{", "]", "}", 0, caretLinkIndex, listkey);
                     break;
                 // X and , tiles store their own number in slot 0 of their own cell, with no
                 // partner search.
                 case "X": // defence fire - unlocked via teles
                _levelKeys.SetValue(listkey.x, listkey.y, 0, listkey.number);
                 break;
                 case ",": // health - unlocked via teles
                _levelKeys.SetValue(listkey.x, listkey.y, 0, listkey.number);
                 break;
             }
        
             count++;
        }

        _levelColour = new LevelColour();
        string file1 = String.Format("Content/Levels/LEVEL{0}C.txt", _currentlevel);    
        using (Stream stream1 = TitleContainer.OpenStream(file1))
        {
            _levelColour.Load(stream1);
        }

        // Runs after the key linking and the colour load, so Map.Load gets the finished LevelKeys
        // and LevelColour.
        _map.Load(graphicsDevice, _level, _levelKeys, _levelColour);

        // One StarDoor per Star_Door cell; SetStars opens or colours them when the level starts.
        for (int x = 0; x < 90; x++)
        {
            for (int y = 0; y < 90; y++)
            {
                if (_level.GetConvertedValue(x, y) == (int)Map.tileType.Star_Door)
                {
                    // Cells are 16 pixels, so cell (3,5) gives a door at (48,80); that cell's
                    // floor value goes to the door.
                    _starDoor.Add(new StarDoor(new UnityEngine.Vector2(x * 16, y * 16), _level.GetFloorValue(x, y)));
                }
            }
        }
    
        // The fire pool is emptied and refilled with 11 new fires (i runs 0 to 10), each starting
        // with wobject_on at 0.
        _fire.Clear();
        for (int i = 0; i <= 10; i++)
        {
            Fire f = new Fire(_gameScreen, new Vector2());
            f.wobject_on = 0;
            _fire.Add(f);
        }

    }

    /// <summary>
    /// Searches listKey[start, end) for a matchTile1/matchTile2 tile with item's number; on a hit it stores
    /// item's x,y at that tile's cell and sets pos to the index after it. recordTile1 and recordTile2 are not
    /// used.
    /// </summary>
    private bool FindKeyPos(string recordTile1, string recordTile2, string matchTile1, string matchTile2, int start, int end, ref int pos, Level.KeyPos item)
    {
        // When start is not below end, e.g. count + 1 past the last index, the loop does nothing
        // and false sends the caller to its wrap-around search.
        for (int i = start; i < end; i++)
        {
            if (_level.listKey[i].tile == matchTile1 || _level.listKey[i].tile == matchTile2)
            {
                if (_level.listKey[i].number == item.number)
                {
                    _levelKeys.SetValue(_level.listKey[i].x, _level.listKey[i].y, 0, item.x);
                    _levelKeys.SetValue(_level.listKey[i].x, _level.listKey[i].y, 1, item.y);
                    // Only the first match is used; pos moves past it so the next search of the
                    // same kind starts after this partner.
                    pos = i + 1;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// start, end, recordTile1 and recordTile2 are ignored; every matching tile in the whole list is linked to
    /// item.
    /// </summary>
    private void FindKeyPos2(string recordTile1, string recordTile2, string matchTile1, string matchTile2, string matchTile3, string matchTile4, int start, int end, Level.KeyPos item)
    {
        // Unlike FindKeyPos it does not stop at the first hit, so one _ or ^ tile can be written
        // into several matching cells.
        foreach (Level.KeyPos listkey in _level.listKey)
        {
            if (listkey.tile == matchTile1 || listkey.tile == matchTile2 || listkey.tile == matchTile3 || listkey.tile == matchTile4)
            {
                if (listkey.number == item.number)
                {
                    // swap places with tiles already in levelkeys (with x,y,n 0,0,0 value)
                    int tempx = _levelKeys.GetValue(listkey.x, listkey.y, 0);
                    int tempy = _levelKeys.GetValue(listkey.x, listkey.y, 1);
                    _levelKeys.SetValue(listkey.x, listkey.y, 0, item.x);
                    _levelKeys.SetValue(listkey.x, listkey.y, 1, item.y);
                    // Only a cell that already held two positive coordinates passes its old target
                    // on: if it held (3,4) and item is at (7,8), the cell now holds (7,8) and
                    // item's cell gets (3,4). A cell with 0 in either slot just takes item's
                    // position.
                    if (tempx > 0 && tempy > 0)
                    {
                        _levelKeys.SetValue(item.x, item.y, 0, tempx);
                        _levelKeys.SetValue(item.x, item.y, 1, tempy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs a built state, since _gameScreen, _map and _wizard are used without null checks. Each
    /// guide object is destroyed at once and its field nulled, so a second Clear skips it.
    /// </summary>
    public void Clear()
    {
        _gameScreen.Clear();
        if (_barrierGuide != null)
        {
            GameObject.DestroyImmediate(_barrierGuide);
            _barrierGuide = null;
        }
        if (_teleGuide != null)
        {
            GameObject.DestroyImmediate(_teleGuide);
            _teleGuide = null;
        }
        if (_keyGuide != null)
        {
            GameObject.DestroyImmediate(_keyGuide);
            _keyGuide = null;
        }
        if (_goldGuide != null)
        {
            GameObject.DestroyImmediate(_goldGuide);
            _goldGuide = null;
        }
        if (_healthGuide != null)
        {
            GameObject.DestroyImmediate(_healthGuide);
            _healthGuide = null;
        }
        if (_magicDoorGuide != null)
        {
            GameObject.DestroyImmediate(_magicDoorGuide);
            _magicDoorGuide = null;
        }
        if (_powerUpGuide != null)
        {
            GameObject.DestroyImmediate(_powerUpGuide);
            _powerUpGuide = null;
        }
        if (_webGuide != null)
        {
            GameObject.DestroyImmediate(_webGuide);
            _webGuide = null;
        }


        // Same teardown as in Build: the lists are reset and emptied, but _fire keeps its reset
        // fires in the list.
        foreach (Acid acid in _acid)
        {
            acid.Reset();
        }
        foreach (Spider spider in _spider)
        {
            spider.Reset();
        }
        foreach (SpiderKing spiderKing in _spiderKing)
        {
            spiderKing.Reset();
        }
        foreach (Fire fire in _fire)
        {
            fire.Reset();
        }
        foreach (Ball ball in _ball)
        {
            ball.Reset();
        }
        foreach (Knight knight in _knight)
        {
            knight.Reset();
        }
        foreach (Skull skull in _skull)
        {
            skull.Reset();
        }
        foreach (SmallSkull smallSkull in _smallSkull)
        {
            smallSkull.Reset();
        }
        foreach (KingSkull kingSkull in _kingSkull)
        {
            kingSkull.Reset();
        }
        foreach (StarDoor starDoor in _starDoor)
        {
            starDoor.Reset();
        }
        _acid.Clear();
        _spider.Clear();
        _spiderKing.Clear();
        _ball.Clear();
        _knight.Clear();
        _skull.Clear();
        _smallSkull.Clear();
        _kingSkull.Clear();
        _starDoor.Clear();
        _map.Reset();

        this._wizard.Reset();


    }

}
