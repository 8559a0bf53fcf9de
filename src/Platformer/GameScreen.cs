/*
 * Loads game prefabs by name from Unity Resources, sets up the cameras, lights and HUD from the
 * screen shape and Settings, and builds, tints and places map tiles and sprites under the "World"
 * object. Init must run first: it finds the scene cameras and lights, stores the tile-set folder,
 * and then FindGO loads every prefab into the underscore instance fields. CopyToStatic copies
 * those fields into the static fields, which the static factory methods CreateTile and
 * CreateSprite read, so it must run before any tile or sprite is made. SetupCamera caches the
 * light transforms that MoveWizard moves, and Draw calls SetupCamera again when the screen
 * orientation or zoom changes. The SpriteBatch helpers cull and draw textures against the shared
 * static screenpos and ScrollScreen.
 */
using Platformer.GFX;
using UnityEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Color = UnityEngine.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Platformer
{
    /// <summary>
    /// Helper Class used for Drawing the main game screen.
    /// </summary>
    [Serializable]
    public class GameScreen
    {
        //Preloaded Assets

        Texture2D _gameScreenKey;

        Texture2D _heart;
        Texture2D _chest;
        Texture2D _jewel;

        Texture2D _powerBottle;

        /// <summary>
        /// Scroll offset shared by every instance. DrawTile and DrawSprite pass it as the draw
        /// origin, so a sprite lands at its world pixel position minus this offset.
        /// </summary>
        static public Vector2 screenpos;

        /// <summary>
        /// Pixel size of one tile. The constructor overwrites the initial 32 with 16, so it is 16
        /// once any GameScreen exists. The Move methods divide pixel positions by it, and
        /// SetupCamera scales it to get the border sizes.
        /// </summary>
        static public int tileSize = 32;
        /// <summary>
        /// Recomputed by SetupCamera from the shorter screen side and never below 1.0.
        /// </summary>
        static public float scale = 1.0f;
        static public float speed = 2.0f;

        /// <summary>
        /// Pixel widths of the frame border and the right-hand info panel. SetupCamera recomputes
        /// both from tileSize and scale, so these initial values hold only until it runs.
        /// </summary>
        static public int borderSize = 32;
        static public int rightInfoSize = 100;

        /// <summary>
        /// Visible play area in screen pixels, set by SetupCamera. The SpriteBatch draw helpers
        /// cull anything outside it.
        /// </summary>
        public Rect ScrollScreen;

        /// <summary>
        /// Found by name in Init. The second and light cameras are re-parented under World, so
        /// MoveWizard can move them with local coordinates.
        /// </summary>
        public Camera _GUICamera;
        public Camera _mainCamera;
        public Camera _secondCamera;
        public Transform _secondCameratrans;
        public Camera _thirdCamera;
        public Transform _thirdCameratrans;
        /// <summary>
        /// Static prefab references, filled only by CopyToStatic from the matching underscore
        /// fields. The static factory methods read them, so they are null until CopyToStatic has
        /// run.
        /// </summary>
        static public UnityEngine.Object Acid;
        static public UnityEngine.Object Ball;
        static public UnityEngine.Object Spider;
        static public UnityEngine.Object SpiderKing;
        static public UnityEngine.Object FireUp;
        static public UnityEngine.Object FireDown;
        static public UnityEngine.Object FireLeft;
        static public UnityEngine.Object FireRight;
        static public UnityEngine.Object FireUpRight;
        static public UnityEngine.Object FireDownRight;
        static public UnityEngine.Object FireUpLeft;
        static public UnityEngine.Object FireDownLeft;
        static public GameObject World;
        static public UnityEngine.Object Knight;
        static public UnityEngine.Object Bang;
        static public UnityEngine.Object Wizard;
        static public UnityEngine.Object Lamp;
        static public UnityEngine.Object Lamp2;
        static public UnityEngine.Object ScreenGUI;
        static public GameObject Light;
        static public GameObject Light2;
        static public UnityEngine.Object BarrierGuide;
        static public UnityEngine.Object TeleGuide;
        static public UnityEngine.Object KeyGuide;
        static public UnityEngine.Object GoldGuide;
        static public UnityEngine.Object HealthGuide;
        static public UnityEngine.Object PowerUpGuide;
        static public UnityEngine.Object MagicDoorGuide;
        static public UnityEngine.Object WebGuide;
        static public UnityEngine.Object Wall;
        static public UnityEngine.Object Skull;
        static public UnityEngine.Object Ball2;
        static public UnityEngine.Object KingSkull;
        static public UnityEngine.Object SmallSkull;
        static public UnityEngine.Object Gold;
        static public UnityEngine.Object Stairs;
        static public UnityEngine.Object Bottle1;
        static public UnityEngine.Object AcidGen;
        static public UnityEngine.Object Bottle2;
        static public UnityEngine.Object Bottle3;
        static public UnityEngine.Object SpiderGen;
        static public UnityEngine.Object SkullGen;
        static public UnityEngine.Object Candle;
        static public UnityEngine.Object Web;
        static public UnityEngine.Object Key1;
        static public UnityEngine.Object Key2;
        static public UnityEngine.Object Door1;
        static public UnityEngine.Object Door2;
        static public UnityEngine.Object Teleport;
        static public UnityEngine.Object Force1;
        static public UnityEngine.Object Force2;
        static public UnityEngine.Object Force3;
        static public UnityEngine.Object Force4;
        static public UnityEngine.Object Barrel;
        static public UnityEngine.Object Box;
        static public UnityEngine.Object SmallBox;
        static public UnityEngine.Object Chest;
        static public UnityEngine.Object Up;
        static public UnityEngine.Object Down;
        static public UnityEngine.Object FireGen;
        static public UnityEngine.Object Star;
        static public UnityEngine.Object Tree;
        static public GameObject[] Hearts = new GameObject[10];
        static public UnityEngine.Object[] Sign;
        static public UnityEngine.Object Platform;

        /// <summary>
        /// Static so that the static MoveWizard can reach the lights. SetupCamera assigns them from
        /// _Light and _Light2.
        /// </summary>
        static Transform _lightTrans;
        static Transform _lightTrans2;

        /// <summary>
        /// Per-instance prefab references. FindGO fills most of them, and Init fills _World, _Light
        /// and _Light2 from scene objects. CopyToStatic later publishes them to the static fields
        /// above.
        /// </summary>
        public UnityEngine.Object _Acid;
        public UnityEngine.Object _Ball;
        public UnityEngine.Object _Spider;
        public UnityEngine.Object _SpiderKing;
        public UnityEngine.Object _FireUp;
        public UnityEngine.Object _FireDown;
        public UnityEngine.Object _FireLeft;
        public UnityEngine.Object _FireRight;
        public UnityEngine.Object _FireUpRight;
        public UnityEngine.Object _FireDownRight;
        public UnityEngine.Object _FireUpLeft;
        public UnityEngine.Object _FireDownLeft;
        public GameObject _World;
        public UnityEngine.Object _Knight;
        public UnityEngine.Object _Bang;
        public UnityEngine.Object _Wizard;
        public UnityEngine.Object _Lamp;
        public UnityEngine.Object _Lamp2;
        public UnityEngine.Object _ScreenGUI;
        public GameObject _Light;
        public GameObject _Light2;
        public UnityEngine.Object _BarrierGuide;
        public UnityEngine.Object _TeleGuide;
        public UnityEngine.Object _KeyGuide;
        public UnityEngine.Object _GoldGuide;
        public UnityEngine.Object _HealthGuide;
        public UnityEngine.Object _PowerUpGuide;
        public UnityEngine.Object _MagicDoorGuide;
        public UnityEngine.Object _WebGuide;
        public UnityEngine.Object _Wall;
        public UnityEngine.Object _Skull;
        public UnityEngine.Object _Ball2;
        public UnityEngine.Object _KingSkull;
        public UnityEngine.Object _SmallSkull;
        public UnityEngine.Object _Gold;
        public UnityEngine.Object _Stairs;
        public UnityEngine.Object _Bottle1;
        public UnityEngine.Object _AcidGen;
        public UnityEngine.Object _Bottle2;
        public UnityEngine.Object _Bottle3;
        public UnityEngine.Object _SkullGen;
        public UnityEngine.Object _SpiderGen;
        public UnityEngine.Object _Candle;
        public UnityEngine.Object _Web;
        public UnityEngine.Object _Key1;
        public UnityEngine.Object _Key2;
        public UnityEngine.Object _Door1;
        public UnityEngine.Object _Door2;
        public UnityEngine.Object _Teleport;
        public UnityEngine.Object _Force1;
        public UnityEngine.Object _Force2;
        public UnityEngine.Object _Force3;
        public UnityEngine.Object _Force4;
        public UnityEngine.Object _Barrel;
        public UnityEngine.Object _Box;
        public UnityEngine.Object _SmallBox;
        public UnityEngine.Object _Chest;
        public UnityEngine.Object _Up;
        public UnityEngine.Object _Down;
        public UnityEngine.Object _FireGen;
        public UnityEngine.Object _Star;
        public UnityEngine.Object _Tree;
        public UnityEngine.Object _Platform;
        public UnityEngine.Object[] _Sign;

        /// <summary>
        /// Orientation (0 when wider than tall, otherwise 1) and zoom as they were at the last
        /// SetupCamera. Draw compares them with the current values to decide whether the cameras
        /// need setting up again.
        /// </summary>
        int _screenMode;
        int _zoom;

        /// <summary>
        /// HUD components. Draw looks each one up by name the first time it finds the field null
        /// and caches it.
        /// </summary>
        UnityEngine.UI.Text _scoreText;
        UnityEngine.UI.Text _heartsText;
        UnityEngine.UI.Text _magicText;
        UnityEngine.UI.Image _inventoryImage;
        /// <summary>
        /// Inventory value currently shown in the HUD image. It starts at 0, so Draw leaves the
        /// image untouched until it receives a value different from the last one.
        /// </summary>
        int _invNo;

        /// <summary>
        /// Folder under Prefabs that FindObj searches before the shared Prefabs folder.
        /// </summary>
        string _TileSet;

        /// <summary>
        /// Writes the static tileSize, so constructing any instance changes the tile size used by
        /// all the static methods.
        /// </summary>
        public GameScreen()
            : base()
        {
            tileSize = 16;

        }

        /// <summary>
        /// Must run before FindGO, CopyToStatic or SetupCamera, because they depend on the tile set
        /// and on the objects found here. Each GameObject.Find returns null when no object has that
        /// name, and the member access that follows then throws.
        /// </summary>
        public void Init(string tileSet)
        {
            _TileSet = tileSet;

            _World = GameObject.Find("World");

            _mainCamera = GameObject.Find("Main Camera").camera;
            _secondCamera = GameObject.Find("Camera").camera;
            _secondCameratrans = _secondCamera.transform;
            _thirdCamera = GameObject.Find("LightCamera").camera;
            _thirdCameratrans = _thirdCamera.transform;
            _Light = GameObject.Find("Light");
            _Light2 = GameObject.Find("Light2");
            // Parenting the cameras and both lights under World makes the localPosition values
            // written by MoveWizard relative to World.
            _secondCamera.transform.parent = _World.transform;
            _thirdCamera.transform.parent = _World.transform;
            _Light.transform.parent = _World.transform;
            _Light2.transform.parent = _World.transform;

            // This stores the found object straight into the static field, not into _ScreenGUI.
            ScreenGUI = GameObject.Find("GUIInventory");

            // Runs after _TileSet is set, because FindObj builds its first resource path from the
            // tile set.
            FindGO();

        }

        public void Clear()
        {
            ReInit();
        }

        /// <summary>
        /// Loads each prefab with FindObj, which prefers the tile-set folder. The two lamp lights
        /// go through FindLight, which reads only the shared Prefabs folder. A prefab found in
        /// neither folder leaves its field null.
        /// </summary>
        public void FindGO()
        {
            _Acid = FindObj("Acid");
            _Ball = FindObj("Ball");
            _FireUp = FindObj("FireUp");
            _FireDown = FindObj("FireDown");
            _FireLeft = FindObj("FireLeft");
            _FireRight = FindObj("FireRight");
            _FireUpRight = FindObj("FireUpRight");
            _FireDownRight = FindObj("FireDownRight");
            _FireUpLeft = FindObj("FireUpLeft");
            _FireDownLeft = FindObj("FireDownLeft");
            _Spider = FindObj("Spider");
            _SpiderKing = FindObj("SpiderKing");
            // World is GameObject
            _Knight = FindObj("Knight");
            _Bang = FindObj("Bang");
            _Wizard = FindObj("Wizard");
            _Lamp = FindLight("LampLight");
            _Lamp2 = FindLight("LampLight2");
            //ScreenGUI is GameObject
            _BarrierGuide = FindObj("BarrierHelp");
            _TeleGuide = FindObj("TeleHelp");
            _KeyGuide = FindObj("KeyHelp");
            _GoldGuide = FindObj("GoldHelp");
            _HealthGuide = FindObj("HealthHelp");
            _MagicDoorGuide = FindObj("MagicDoorHelp");
            _PowerUpGuide = FindObj("PowerUpHelp");
            _WebGuide = FindObj("WebHelp");
            // The generic wall block is loaded from the prefab named "Cube". CreateTile
            // instantiates it for most tiles.
            _Wall = FindObj("Cube");
            _Skull = FindObj("Skull");
            _Ball2 = FindObj("Ball2");
            _KingSkull = FindObj("KingSkull");
            _SmallSkull = FindObj("SmallSkull");
            _Gold = FindObj("Gold");
            _Stairs = FindObj("Stairs");
            _Bottle1 = FindObj("Bottle1");
            _AcidGen = FindObj("AcidGen");
            _Bottle2 = FindObj("Bottle2");
            _Bottle3 = FindObj("Bottle3");
            _SkullGen = FindObj("SkullGen");
            _SpiderGen = FindObj("SpiderGen");
            _Candle = FindObj("Candle");
            _Web = FindObj("Web");
            _Key1 = FindObj("Key1");
            _Key2 = FindObj("Key2");
            _Door1 = FindObj("Door1");
            _Door2 = FindObj("Door2");
            _Teleport = FindObj("Teleport");
            _Force1 = FindObj("Force1");
            _Force2 = FindObj("Force2");
            _Force3 = FindObj("Force3");
            _Force4 = FindObj("Force4");
            _Barrel = FindObj("Barrel");
            _Box = FindObj("Box");
            _SmallBox = FindObj("SmallBox");
            _Chest = FindObj("Chest");
            _Up = FindObj("Up");
            _Down = FindObj("Down");
            _FireGen = FindObj("FireGen");
            _Star = FindObj("Star");
            _Tree = FindObj("Tree");
            _Platform = FindObj("Platform");
            // The field is typed Object[] but holds a GameObject[]. Because of array covariance,
            // each loaded asset must be a GameObject or null, or the store throws
            // ArrayTypeMismatchException. The loop fills eleven slots, Sign0 through Sign10.
            _Sign = new GameObject[11];
            for (int i = 0; i <= 10; i++)
            {
                _Sign[i] = FindObj("Sign" + i);
            }
        }

        void ReInit()
        {
        }

        /// <summary>
        /// Reads the static Light and Light2, so CopyToStatic must have run first. Light is
        /// switched off in both branches, and Light2 is switched on only when Settings.Gfx is above
        /// 0.
        /// </summary>
        public void SetupGO()
        {
            if (Settings.Gfx > 0)
            {
                Light2.SetActive(true);
                Light.SetActive(false);
            }
            else
            {
                Light.SetActive(false);
                Light2.SetActive(false);
            }
        }

        /// <summary>
        /// Tries the tile-set folder first, then the shared folder. For tile set T and name "Gold",
        /// it loads "Prefabs/T/Gold" and, if that returns null, "Prefabs/Gold". It returns null
        /// when neither path exists.
        /// </summary>
        UnityEngine.Object FindObj(string name)
        {
            UnityEngine.Object go = Resources.Load("Prefabs/" + _TileSet + "/" + name);
            if (go == null)
            {
                go = Resources.Load("Prefabs/" + name);
            }
            return go;
        }

        UnityEngine.Object FindLight(string name)
        {
            return Resources.Load("Prefabs/" + name);
        }

        /// <summary>
        /// Deactivates the object and ignores null.
        /// </summary>
        void InitObj(GameObject go)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Chooses which lights and the light camera are active from Settings.Gfx. It then derives
        /// scale, the border sizes, ScrollScreen and the orthographic size of both world cameras
        /// from the screen size and Settings.Zoom. It records the orientation and zoom that Draw
        /// checks for changes.
        /// </summary>
        public void SetupCamera()
        {
            // These transforms are cached for MoveWizard, which moves _lightTrans2 whenever
            // Settings.Gfx is above 0.
            _lightTrans = _Light.transform;
            _lightTrans2 = _Light2.transform;

            if (Settings.Gfx > 0)
            {
                _Light.SetActive(false);
                _Light2.SetActive(true);
                _thirdCamera.enabled = true;
            }
            else
            {
                _Light.SetActive(false);
                _Light2.SetActive(false);
                _thirdCamera.enabled = false;
            }

            // The scene light is found by name. Hard shadows are used only when Settings.Gfx is 2
            // or more, and shadows are off below that.
            GameObject go = GameObject.Find("Directional light");
            Light light = go.GetComponent<Light>();
            if (Settings.Gfx < 2)
            {
                light.shadows = UnityEngine.LightShadows.None;
            }
            else
            {
                light.shadows = UnityEngine.LightShadows.Hard;
            }

            _lightTrans = _Light.transform;
            _zoom = Settings.Zoom;

            // A square screen counts as mode 1, the same as portrait.
            if (Screen.height < Screen.width)
            {
                _screenMode = 0;
            }
            else
            {
                _screenMode = 1;
            }

            if (Screen.height < Screen.width)
            {
                // Screen.height / 50 is integer division, done before the float multiply. For a
                // height of 1080, 1080/50 = 21, and 21 * 0.25 = 5.25. For a height of 180, 3 *
                // 0.25 = 0.75, which the clamp raises to 1.0.
                scale = Screen.height / 50 * 0.25f;
                if (scale < 1.0f)
                {
                    scale = 1.0f;
                }
            }
            else
            {
                scale = Screen.width / 50 * 0.25f;
                if (scale < 1.0f)
                {
                    scale = 1.0f;
                }
            }

            // With tileSize 16 and scale 5.25, (int)84.0 = 84. That gives a border of 84 and an
            // info panel four tiles wide, 336 pixels.
            rightInfoSize = (int)(tileSize * scale) * 4;
            borderSize = (int)(tileSize * scale);

            // Starts one border in from the top-left corner. The width drops one border and the
            // info panel, and the height drops one border. A 1920x1080 screen with the numbers
            // above gives a rectangle at (84,84) of size 1500x996.
            ScrollScreen = new Rect(
                borderSize,
                borderSize,
                Screen.width - borderSize * 1 - rightInfoSize,
                Screen.height - borderSize * 1);

            // Normalised viewport coordinates, so both cameras fill the whole screen whatever its
            // size.
            Rect fullViewport = new Rect(0, 0, 1, 1);

            _secondCamera.rect = fullViewport;
            _thirdCamera.rect = fullViewport;

            // Zoom 0 means automatic zoom, derived from the truncated scale. A height of 1080 with
            // scale 5.25 gives 10.8 / 5 = 2.16. Because scale is clamped to at least 1.0,
            // (int)scale is never 0. Any other Zoom value divides the size directly.
            if (Settings.Zoom == 0)
            {
                _secondCamera.orthographicSize = (Screen.height / 100f) / (int)scale;
                // The light camera copies the main world camera's size, so both cover the same
                // area.
                _thirdCamera.orthographicSize = _secondCamera.orthographicSize;
            }
            else
            {
                _secondCamera.orthographicSize = (Screen.height / 100f) / Settings.Zoom;
                _thirdCamera.orthographicSize = _secondCamera.orthographicSize;
            }

        }

        /// <summary>
        /// Updates the HUD text from score, health and power on each call. It swaps the inventory
        /// image only when the inventory value changes, and it re-runs SetupCamera when the screen
        /// orientation or the zoom setting differs from the last setup.
        /// </summary>
        public void Draw(SpriteBatch batch, int inventory, int health, bool ShowOverlay, int score, int power)
        {
            int screenModeTemp;
            if (Screen.height < Screen.width)
            {
                screenModeTemp = 0;
            }
            else
            {
                screenModeTemp = 1;
            }

            // Catches device rotation and zoom changes made in Settings between frames.
            if (screenModeTemp != _screenMode || _zoom != Settings.Zoom)
            {
                SetupCamera();
            }

            if (_scoreText == null)
            {
                GameObject go = GameObject.Find("UIScore");
                _scoreText = go.GetComponent<UnityEngine.UI.Text>();
            }
            if (_heartsText == null)
            {
                GameObject go = GameObject.Find("UIHeart");
                _heartsText = go.GetComponent<UnityEngine.UI.Text>();
            }
            if (_magicText == null)
            {
                GameObject go = GameObject.Find("UIMagic");
                _magicText = go.GetComponent<UnityEngine.UI.Text>();
            }
            if (_inventoryImage == null)
            {
                GameObject go = GameObject.Find("Inventory");
                _inventoryImage = go.GetComponent<UnityEngine.UI.Image>();
            }

            _scoreText.text = score.ToString();
            _heartsText.text = health.ToString();
            _magicText.text = power.ToString();
            // The sprite and colour are reassigned only when the inventory value changes, not on
            // every frame.
            if (_invNo != inventory)
            {
                _invNo = inventory;

                switch (inventory)
                {
                    // 20 and 21 are the two keys. The HUD image is the key prefab's sprite.
                    case (int)Map.tileType.Key1:
                        {
                            // The loaded key prefab must be a GameObject with a SpriteRenderer, or
                            // the cast or the GetComponent result fails. White clears any tint so
                            // the key sprite shows in its own colours.
                            GameObject go = (GameObject)_Key1;
                            _inventoryImage.sprite = go.GetComponent<SpriteRenderer>().sprite;
                            _inventoryImage.color = Color.white;
                        }
                        break;
                    case (int)Map.tileType.Key2:
                        {
                            GameObject go = (GameObject)_Key2;
                            _inventoryImage.sprite = go.GetComponent<SpriteRenderer>().sprite;
                            _inventoryImage.color = Color.white;
                        }
                        break;
                    // Any other inventory value hides the HUD image by clearing its sprite and
                    // making it fully transparent.
                    default:
                        _inventoryImage.sprite = null;
                        _inventoryImage.color = Color.clear;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the XNA textures for the main screen from the content manager. The asset names are
        /// relative to the content root.
        /// </summary>
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            _gameScreenKey = content.Load<Texture2D>("MainScreen/mainscreenkey");
            _heart = content.Load<Texture2D>("MainScreen/heart");
            _chest = content.Load<Texture2D>("MainScreen/chest");

            _jewel = content.Load<Texture2D>("MainScreen/jewel");

            _powerBottle = content.Load<Texture2D>("MainScreen/Bottle");

        }

        /// <summary>
        /// Takes x and y in tile units and multiplies them by tileSize to get world pixels. It
        /// draws only when the tile overlaps ScrollScreen with a one-tile margin. Using screenpos
        /// as the origin shifts the result into screen space. With tileSize 16, x = 10 and
        /// screenpos.X = 100, the tile's world x is 160 and it draws at screen x 60.
        /// </summary>
        public void DrawTile(int x, int y, SpriteBatch batch, Texture2D tile, Microsoft.Xna.Framework.Graphics.Color tilecolour)
        {
            if (tile != null &&
                x * tileSize + (float)tileSize - screenpos.X > ScrollScreen.x - tileSize &&
                y * tileSize + (float)tileSize - screenpos.Y > (float)ScrollScreen.x - tileSize &&
                x * tileSize - screenpos.X - tileSize < ScrollScreen.width &&
                y * tileSize - screenpos.Y - tileSize < ScrollScreen.height)
            {
                batch.Draw(
                    tile,
                    new Vector2((float)(x * tileSize), (float)(y * tileSize)),
                    new Rectangle(0, 0, tileSize, tileSize),
                    tilecolour,
                    0f,
                    new Vector2(screenpos.X, screenpos.Y),
                    0f,
                    SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Same as DrawTile, except x and y are already in world pixels and are not multiplied by
        /// tileSize. The source rectangle is one tile square taken from the texture's top-left
        /// corner.
        /// </summary>
        public void DrawSprite(int x, int y, SpriteBatch batch, Texture2D tile, Microsoft.Xna.Framework.Graphics.Color tilecolour)
        {
            if (tile != null &&
                x + (float)tileSize - screenpos.X > ScrollScreen.x - tileSize &&
                y + (float)tileSize - screenpos.Y > ScrollScreen.y - tileSize &&
                x - screenpos.X - tileSize < ScrollScreen.width &&
                y - screenpos.Y - tileSize < ScrollScreen.height)
            {
                batch.Draw(
                    tile,
                    new Vector2((float)(x), (float)(y)),
                    new Rectangle(0, 0, tileSize, tileSize),
                    tilecolour,
                    0f,
                    new Vector2(screenpos.X, screenpos.Y),
                    0f,
                    SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// This overload sets the source rectangle and the culling extent from sprTileSize, so
        /// larger sprites can be drawn. The culling margin on the left and top is still one
        /// tileSize.
        /// </summary>
        public void DrawSprite(int x, int y, SpriteBatch batch, Texture2D tile, Microsoft.Xna.Framework.Graphics.Color tilecolour, int sprTileSize)
        {
            if (tile != null &&
                x + (float)sprTileSize - screenpos.X > ScrollScreen.x - tileSize &&
                y + (float)sprTileSize - screenpos.Y > ScrollScreen.y - tileSize &&
                x - screenpos.X - sprTileSize < ScrollScreen.width &&
                y - screenpos.Y - sprTileSize < ScrollScreen.height)
            {
                batch.Draw(
                    tile,
                    new Vector2((float)(x), (float)(y)),
                    new Rectangle(0, 0, sprTileSize, sprTileSize),
                    tilecolour,
                    0f,
                    new Vector2(screenpos.X, screenpos.Y),
                    0f,
                    SpriteEffects.None, 0);
            }
        }



        /// <summary>
        /// Passes Edge2 as false, so a wall tile built through this overload never gets its Left
        /// side face.
        /// </summary>
        public static MapTile CreateTile(float x, float y, Material lowerfloorspr, Material topfloorspr, Material wallspr, Color tileColor, string Layer, GameObject item, Material lowerfloorwallspr, bool Edge)
        {
            return CreateTile(x, y, lowerfloorspr, topfloorspr, wallspr, tileColor, Layer, item, lowerfloorwallspr, Edge, false);
        }

        /// <summary>
        /// Builds one map cell from the Wall prefab, or from the Platform prefab for the
        /// "MapPlatform" layer. It then adds an optional second object: a wall copy carrying the
        /// side and top faces, a door, stairs or a tree. The Layer string chooses the prefab, tag,
        /// sorting layer and shadow settings. The result is wrapped in a MapTile together with the
        /// item.
        /// </summary>
        public static MapTile CreateTile(float x, float y, Material lowerfloorspr, Material topfloorspr, Material wallspr, Color tileColor, string Layer, GameObject item, Material lowerfloorwallspr, bool Edge, bool Edge2)
        {
            // objectName becomes the name of the overlay object and decides the "Floor" tag. The
            // Wall, Map and Stairs layers all collapse to "MapTile", and every other layer keeps
            // its own name.
            string objectName = Layer;
            bool ShadowCasting = true;
            switch (objectName)
            {
                case "Wall":
                case "Map":
                case "Stairs":
                    objectName = "MapTile";
                    break;
                default:
                    break;
            }

            // cubeLayer names the base cube. The Force and Tree layers also become "MapTile" here.
            // So Layer "Force" gives objectName "Force" but cubeLayer "MapTile", while Layer
            // "Wall" gives "MapTile" for both.
            string cubeLayer = objectName;
            switch (cubeLayer)
            {
                case "Force":
                case "WallForce":
                case "WallSpec":
                case "Stairs":
                case "Tree":
                    //we are an item so we need to be shown above other items;
                    cubeLayer = "MapTile";
                    break;
                default:
                    break;
            }

            MeshRenderer topmaterial = null;
            MeshRenderer sidematerial = null;
            MeshRenderer sidematerial2 = null;
            MeshRenderer item2material = null;
            MeshRenderer frontmaterial = null;

            UnityEngine.GameObject cube;

            // Only "MapPlatform" uses the Platform prefab. Everything else instantiates Wall, and
            // only those whose objectName is MapTile (the Wall, Map and Stairs layers) are tagged
            // "Floor".
            switch (cubeLayer) //if first tile then it is the map layer!
            {
                case "MapPlatform":
                    cube = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Platform));
                    break;
                default:
                    cube = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Wall));
                    switch (objectName)
                    {
                        case "MapTile":
                            cube.tag = "Floor";
                            break;
                        default:
                            break;
                    }
                    break;

            }

            cube.name = cubeLayer;

            // Both the Wall and Platform prefabs need a child named "Bottom". Otherwise Find
            // returns null and .gameObject throws.
            GameObject BottomObject = cube.transform.Find("Bottom").gameObject;
            MeshRenderer bottom = BottomObject.GetComponent<MeshRenderer>();
            bottom.castShadows = false;
            // This tints the prefab's own material. On edge tiles, the material assigned just
            // below replaces that tint, and the SetColour call after the overlay code tints again.
            SetColour(bottom, tileColor);

            // A bottom face that is not on an edge is hidden entirely. An edge uses
            // lowerfloorwallspr when one is given, and otherwise the stone material from the
            // loaded map's tile table.
            if (!Edge)
            {
                bottom.material = null;
                bottom.enabled = false;
                BottomObject.SetActive(false);
            }
            else if (lowerfloorwallspr != null)
            {
                bottom.sharedMaterial = lowerfloorwallspr;
            }
            else
            {
                bottom.sharedMaterial = MapLoad.gMapState._map._tiles[(int)(MapTiles.tStone1)];
            }

            // These remaps run after the bottom face has been handled, so they affect only the
            // overlay built below. Force also sets Edge to true, so its wall copy keeps a Bottom
            // side face when wallspr is set.
            if (Layer == "Force")
            {
                Edge = true;
                Layer = "Wall";
                ShadowCasting = false;
            }

            if (Layer == "WallForce")
            {
                Layer = "Wall";
                ShadowCasting = false;
            }

            if (Layer == "WallSpec")
            {
                Layer = "Wall";
                ShadowCasting = false;
            }

            if (Layer == "MapPlatform")
            {
                Layer = "Map";
                ShadowCasting = false;
            }


            // The bottom face receives shadows only for layers that did not turn ShadowCasting off
            // above.
            bottom.receiveShadows = ShadowCasting;

            UnityEngine.GameObject item2 = null;

            // The object is parented before it is positioned, so the localPosition below is
            // relative to World.
            cube.transform.parent = World.transform; //It *NEEDS* to be here for the rest to work

            UnityEngine.GameObject FrontObject = cube.transform.Find("Front").gameObject;

            cube.SetActive(true);

            // Each coordinate is divided by 6.25 and offset by 0.08. For x = 32 and y = 16 the
            // result is (5.2, -2.48, 0.55). Overlay objects use the same x and y with z 0.23.
            cube.transform.localPosition = new Vector3(x / 6.25f + 0.08f, -y / 6.25f + 0.08f, 0.55f);

            frontmaterial = FrontObject.GetComponent<MeshRenderer>();
            frontmaterial.castShadows = false;
            frontmaterial.receiveShadows = ShadowCasting;
            // Without a lower-floor material, the Front child is destroyed at once. Unity's
            // overloaded == then treats frontmaterial as null, so later SetColour calls on it
            // return early.
            if (lowerfloorspr != null)
            {
                frontmaterial.sharedMaterial = lowerfloorspr;
            }
            else
            {
                frontmaterial.material = null;
                frontmaterial.enabled = false;
                killObj(ref frontmaterial);
            }
            if (lowerfloorspr != null)
            {
                frontmaterial.sortingLayerName = Layer;
            }

            //Make a copy of this for the edge tile;
            if (Layer == "Wall")
            {
                // A second Wall instance carries the raised side faces and the top face, placed at
                // z 0.23 in front of the base cube.
                item2 = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Wall));
                item2.name = objectName;
                item2.transform.parent = World.transform; //It *NEEDS* to be here for the rest to work

                UnityEngine.GameObject BottomObject2 = item2.transform.Find("Bottom").gameObject;

                UnityEngine.GameObject LeftObject2 = item2.transform.Find("Left").gameObject;

                item2.SetActive(true);

                // The Bottom side face survives only when wallspr is set and Edge is true. The
                // Left side face needs wallspr and Edge2. Destroyed children then compare equal to
                // null in the checks that follow.
                if (wallspr == null || !Edge)
                {
                    BottomObject2.SetActive(false);
                    killObj(ref BottomObject2);
                }
                if (wallspr == null || !Edge2)
                {
                    LeftObject2.SetActive(false);
                    killObj(ref LeftObject2);
                }

                item2.transform.localPosition = new Vector3(x / 6.25f + 0.08f, -y / 6.25f + 0.08f, 0.23f);

                if (BottomObject2 != null)
                {
                    sidematerial = BottomObject2.GetComponent<MeshRenderer>();
                }
                if (LeftObject2 != null)
                {
                    sidematerial2 = LeftObject2.GetComponent<MeshRenderer>();
                }

                // When wallspr is set, the surviving side faces take it on the Layer sorting
                // layer, and they cast and receive shadows only when ShadowCasting is true.
                if (wallspr != null)
                {
                    if (sidematerial != null)
                    {
                        sidematerial.sortingLayerName = Layer;
                        sidematerial.sharedMaterial = wallspr;
                        sidematerial.castShadows = ShadowCasting;
                        sidematerial.receiveShadows = ShadowCasting;
                    }
                    if (sidematerial2 != null)
                    {
                        sidematerial2.sortingLayerName = Layer;
                        sidematerial2.sharedMaterial = wallspr;
                        sidematerial2.castShadows = ShadowCasting;
                        sidematerial2.receiveShadows = ShadowCasting;
                    }
                }
                else
                {
                    // Force passability - kill the collider!
                    BoxCollider wallCollider = item2.GetComponent<BoxCollider>();
                    wallCollider.enabled = false;
                    if (sidematerial != null)
                    {
                        sidematerial.enabled = false;
                    }

                    if (sidematerial2 != null)
                    {
                        sidematerial2.enabled = false;
                    }

                }

                // The top face always gets topfloorspr on the TopFloor sorting layer, with or
                // without side faces.
                UnityEngine.GameObject FrontObject2 = item2.transform.Find("Front").gameObject;

                topmaterial = FrontObject2.GetComponent<MeshRenderer>();
                topmaterial.sortingLayerName = "TopFloor";
                topmaterial.sharedMaterial = topfloorspr;
                topmaterial.castShadows = ShadowCasting;

            }

            // A door uses its own prefab at the overlay depth. The wall material goes on its
            // Bottom face and the top-floor material on its Front face. Neither prefab child may
            // be missing.
            if (Layer == "Door1" || Layer == "Door2")
            {
                if (Layer == "Door1")
                {
                    item2 = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Door1));
                }
                else
                {
                    item2 = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Door2));
                }

                item2.name = objectName;
                item2.transform.parent = World.transform; //It *NEEDS* to be here for the rest to work

                UnityEngine.GameObject BottomObject2 = item2.transform.Find("Bottom").gameObject;
                item2.SetActive(true);

                item2.transform.localPosition = new Vector3(x / 6.25f + 0.08f, -y / 6.25f + 0.08f, 0.23f);

                sidematerial = BottomObject2.GetComponent<MeshRenderer>();
                sidematerial.sharedMaterial = wallspr;
                sidematerial.sortingLayerName = "Wall";

                UnityEngine.GameObject FrontObject2 = item2.transform.Find("Front").gameObject;

                topmaterial = FrontObject2.GetComponent<MeshRenderer>();
                topmaterial.sharedMaterial = topfloorspr;
                topmaterial.sortingLayerName = "TopFloor";


            }

            // Layer still reads "Stairs" here, because only objectName was remapped. The material
            // comes from the map's stairs tile.
            if (Layer == "Stairs")
            {
                item2 = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Stairs));
                item2.name = objectName;
                item2.transform.parent = World.transform; //It *NEEDS* to be here for the rest to work

                item2.SetActive(true);

                item2.transform.localPosition = new Vector3(x / 6.25f + 0.08f, -y / 6.25f + 0.08f, 0.23f);

                item2material = item2.GetComponent<MeshRenderer>();
                item2material.sortingLayerName = "Stairs";
                item2material.sharedMaterial = MapLoad.gMapState._map._tiles[(int)(MapTiles.tStairs)];
            }

            // Trees share the "Stairs" sorting layer and take their material from the map's tree
            // tile.
            if (Layer == "Tree")
            {
                item2 = (UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(Tree));
                item2.name = objectName;
                item2.transform.parent = World.transform; //It *NEEDS* to be here for the rest to work

                item2.SetActive(true);

                item2.transform.localPosition = new Vector3(x / 6.25f + 0.08f, -y / 6.25f + 0.08f, 0.23f);

                item2material = item2.GetComponent<MeshRenderer>();
                item2material.sortingLayerName = "Stairs";
                item2material.sharedMaterial = MapLoad.gMapState._map._tiles[(int)(MapTiles.tTree)];
            }

            // Tints every renderer that was created. SetColour skips any renderer that is null,
            // destroyed or disabled.
            SetColour(frontmaterial, tileColor);
            SetColour(bottom, tileColor);
            SetColour(sidematerial, tileColor);
            SetColour(sidematerial2, tileColor);
            SetColour(item2material, tileColor);
            SetColour(topmaterial, tileColor);

            // item2 stays null unless one of the Wall, Door, Stairs or Tree branches ran.
            return new MapTile(cube, item2, x, y, tileColor, item);
        }

        /// <summary>
        /// DestroyImmediate removes the object at once, not at the end of the frame, so the rest of
        /// CreateTile already sees it as gone.
        /// </summary>
        static void killObj(ref MeshRenderer rend)
        {
            GameObject.DestroyImmediate(rend.gameObject);
        }

        static void killObj(ref GameObject go)
        {
            GameObject.DestroyImmediate(go);
        }

        /// <summary>
        /// White means no tint, and the shared material is kept. Any other colour clones the
        /// current shared material before tinting, so other tiles using that material keep their
        /// colour. Each tinted renderer therefore owns a new Material.
        /// </summary>
        static void SetColour(MeshRenderer renderer, Color tileColour)
        {
            if (renderer == null)
            {
                return;
            }
            if (tileColour != Color.white && renderer != null && renderer.enabled)
            {
                Material tempMat = new Material(renderer.sharedMaterial);
                tempMat.color = tileColour;
                renderer.sharedMaterial = tempMat;
            }
        }

        /// <summary>
        /// Reading renderer.material makes Unity give this renderer its own material instance, so
        /// the colour change applies only to this tile.
        /// </summary>
        public static void UpdateTile(MapTile tile, Material spr, Material wallspr, Color tileColor, string Layer)
        {
            MeshRenderer renderer;
            renderer = tile.renderer;

            renderer.material = spr;
            renderer.material.color = tileColor;
        }

        public static GameObject CreateSprite(float x, float y, UnityEngine.Object org)
        {
            return CreateSprite(x, y, org, 1.0f);
        }
        /// <summary>
        /// A null prefab gives null. A height of exactly 2.0 sorts the sprite on the TopSprites
        /// layer, and any other value on Sprites. The prefab must have a SpriteRenderer. The parent
        /// is the World of the game screen held in the map state.
        /// </summary>
        public static GameObject CreateSprite(float x, float y, UnityEngine.Object org, float height)
        {
            if (org == null)
            {
                return null;
            }
            GameObject go = (GameObject)(GameObject.Instantiate(org));
            go.transform.parent = MapLoad.gMapState._gameScreen._World.transform;
            // Setting a parent keeps the world transform and adjusts the local scale, so this
            // resets the local scale to 1.
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            if (height == 2.0f)
            {
                go.GetComponent<SpriteRenderer>().sortingLayerName = "TopSprites";
            }
            else
            {
                go.GetComponent<SpriteRenderer>().sortingLayerName = "Sprites";
            }

            //Activate the sucker!
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Like CreateSprite, but with no null check and no sorting layer. A null org throws in
        /// Instantiate.
        /// </summary>
        public static GameObject CreateLight(float x, float y, UnityEngine.Object org)
        {
            GameObject go = (GameObject)(GameObject.Instantiate(org));
            go.transform.parent = MapLoad.gMapState._gameScreen._World.transform;
            //Activate the sucker!
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Converts pixel coordinates to World-local units and moves the player transform, both
        /// world cameras and, when Settings.Gfx is above 0, Light2. With tileSize 16, x = 160, y =
        /// 80 and z = 0, the result is x2 = 0.08 + 10 / 6.25 = 1.68 and y2 = -0.04 + 5 / 6.25 =
        /// 0.76. The transform goes to (1.68, -0.76, 0.2), the cameras to (1.6, -2.76, -5) and
        /// Light2 to (1.68, -0.76, 0.08).
        /// </summary>
        public static void MoveWizard(ref Transform trans, float x, float y, float z)
        {
            float x2, y2;
            float x1 = 0.08f;
            float y1 = -0.04f;
            x2 = x1 + (x / (float)tileSize) / 6.25f;
            y2 = y1 + (y / (float)tileSize) / 6.25f;

            if (trans != null)
            {
                trans.localPosition = new Vector3(x2, -y2, 0.2f - z * 0.32f);
            }


            // Only the second camera is checked, but both camera transforms are used. Init sets
            // all of them together.
            if (MapLoad.gMapState._gameScreen._secondCamera != null)
            {
                MapLoad.gMapState._gameScreen._secondCameratrans.localPosition = new Vector3(x2 - x1, -y2 - 2f, -5);
                MapLoad.gMapState._gameScreen._thirdCameratrans.localPosition = new Vector3(x2 - x1, -y2 - 2f, -5);

                // _lightTrans2 comes from SetupCamera, which must have run before this branch is
                // reached.
                if (Settings.Gfx > 0)
                {
                    _lightTrans2.localPosition = new Vector3(x2 - x1 + 0.08f, -y2, 0.32f - ((z + 0.6f) * 0.4f));
                }
            }
        }

        /// <summary>
        /// Uses z as given. The y offset is -0.08 where MoveWizard uses -0.04, so the object sits
        /// 0.04 lower for the same input.
        /// </summary>
        public static void MoveGameObject2(ref Transform trans, float x, float y, float z)
        {
            float x2, y2;
            float x1 = 0.08f;
            float y1 = -0.08f;
            x2 = x1 + ((x) / (float)tileSize) / 6.25f;
            y2 = y1 + ((y) / (float)tileSize) / 6.25f;

            trans.localPosition = new Vector3(x2, -y2, z);
        }

        /// <summary>
        /// Maps z levels to depth: z = 1 gives 0.32 and z = 2 gives -0.08. Each level moves the
        /// object 0.4 toward the camera.
        /// </summary>
        public static void MoveGameObject(ref Transform trans, float x, float y, float z)
        {
            float x2, y2;
            float x1 = 0.08f;
            float y1 = -0.08f;
            x2 = x1 + ((x) / (float)tileSize) / 6.25f;
            y2 = y1 + ((y) / (float)tileSize) / 6.25f;

            trans.localPosition = new Vector3(x2, -y2, 0.32f - (z - 1) * 0.4f);
        }

        /// <summary>
        /// Places the object at a fixed depth of 0.30.
        /// </summary>
        public static void MoveGameObject(ref Transform trans, float x, float y)
        {
            MoveGameObject2(ref trans, x, y, 0.30f);
        }

        /// <summary>
        /// Each z level moves the object 0.3 toward the camera, so z = 0 gives 0.32 and z = 1 gives
        /// 0.02.
        /// </summary>
        public static void MoveGameObject3(ref Transform trans, float x, float y, float z)
        {
            MoveGameObject2(ref trans, x, y, 0.32f - (z) * 0.3f);
        }

        /// <summary>
        /// Publishes this instance's prefab references to the static fields that the static factory
        /// methods use. A later call overwrites them. The Sign copy reads eleven entries, so _Sign
        /// must already hold at least eleven, as FindGO provides.
        /// </summary>
        public void CopyToStatic()
        {
            Acid = _Acid;
            Ball = _Ball;
            Spider = _Spider;
            SpiderKing = _SpiderKing;
            FireUp = _FireUp;
            FireDown = _FireDown;
            FireLeft = _FireLeft;
            FireRight = _FireRight;
            FireUpRight = _FireUpRight;
            FireDownRight = _FireDownRight;
            FireUpLeft = _FireUpLeft;
            FireDownLeft = _FireDownLeft;
            World = _World;
            Knight = _Knight;
            Bang = _Bang;
            Wizard = _Wizard;
            Lamp = _Lamp;
            Lamp2 = _Lamp2;
            ScreenGUI = _ScreenGUI;
            Light = _Light;
            Light2 = _Light2;
            BarrierGuide = _BarrierGuide;
            TeleGuide = _TeleGuide;
            KeyGuide = _KeyGuide;
            GoldGuide = _GoldGuide;
            HealthGuide = _HealthGuide;
            PowerUpGuide = _PowerUpGuide;
            MagicDoorGuide = _MagicDoorGuide;
            WebGuide = _WebGuide;
            Wall = _Wall;
            Skull = _Skull;
            Ball2 = _Ball2;
            KingSkull = _KingSkull;
            SmallSkull = _SmallSkull;
            Gold = _Gold;
            Stairs = _Stairs;
            Bottle1 = _Bottle1;
            AcidGen = _AcidGen;
            Bottle2 = _Bottle2;
            Bottle3 = _Bottle3;
            SpiderGen = _SpiderGen;
            SkullGen = _SkullGen;
            Candle = _Candle;
            Web = _Web;
            Key1 = _Key1;
            Key2 = _Key2;
            Door1 = _Door1;
            Door2 = _Door2;
            Teleport = _Teleport;
            Force1 = _Force1;
            Force2 = _Force2;
            Force3 = _Force3;
            Force4 = _Force4;
            Barrel = _Barrel;
            Box = _Box;
            SmallBox = _SmallBox;
            Chest = _Chest;
            Up = _Up;
            Down = _Down;
            FireGen = _FireGen;
            Star = _Star;
            Tree = _Tree;
            Platform = _Platform;
            Sign = new GameObject[11];
            for (int i = 0; i <= 10; i++)
            {
                Sign[i] = _Sign[i];
            }
        }
    }
}
