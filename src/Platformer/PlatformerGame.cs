/*
 * Runs a game whose current screen is held in the static `_gameMode`, which `Update`,
 * `HandleInput` and `Draw` each branch on every frame. In Playing mode, `Update` reads movement
 * and fire input, then advances every world object held in the shared `MapLoad.gMapState`
 * collections. Each object's `wobject_on` value acts as a small state counter. `Update` then
 * watches `gMapState._currentlevel` for a change, records the level's stars and loads the next
 * scene. `HandleInput` moves between the menu, level-loading, death and high score screens,
 * switching cameras and loading scenes as it goes. Star results are kept as one character per
 * level in `collectedStars`, which the door and star setup reads after each level load.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LevelLibrary;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Color = Microsoft.Xna.Framework.Graphics.Color;

namespace Platformer
{
    /// <summary>
    /// Keeps the run's progress (level index, score, star string) in fields that outlive each
    /// scene. The per-level world lives in `MapLoad.gMapState` and is replaced when a new level
    /// scene loads.
    /// </summary>
    public class PlatformerGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The different states that the game can be in.
        /// </summary>
        public enum GameMode
        {
            Title,
            LevelSelect,
            Settings,
            /// <summary>
            /// The only mode in which `Update` advances input and world objects, and the only one
            /// in which `GameControl.GetState` receives true.
            /// </summary>
            Playing,
            /// <summary>
            /// Entered when `_lv` drops below 0 or when a level above 20 would be loaded. The wait
            /// that follows ends in the high score check.
            /// </summary>
            Dead,
            End,
            HighScore,
            NewHighScore,
            /// <summary>
            /// Set by `LoadNextLevel`. `HandleInput` holds this mode until Space is released or the
            /// frame counter passes 20, then prepares the new map and switches to Playing.
            /// </summary>
            NextLevel,
            /// <summary>
            /// Set by Escape in a level when `QuitPanel` exists. `Update` does no object work in
            /// this mode, but `Draw` still draws the level and `HandleInput` still handles Back.
            /// </summary>
            Paused,
            /// <summary>
            /// Set straight after a LevelSelect or Settings scene load, so those branches run for
            /// only one frame. Afterwards `HandleInput` treats it like a level mode and `Draw` uses
            /// the level branch.
            /// </summary>
            Nothing
        }
        private const int numberOfLevels = 3;
        /// <summary>
        /// Polled once per `Update` through `GetState`. `Back` is cleared by hand wherever it is
        /// handled, so a single press acts once.
        /// </summary>
        public GameControl _control = new GameControl();

        #region Fields

        /// <summary>
        /// Static and null unless set from elsewhere. When set, Escape in a level pauses the game
        /// and shows this panel.
        /// </summary>
        public static UnityEngine.GameObject QuitPanel = null;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        private Microsoft.Xna.Framework.Graphics.Texture2D _wall;
        /// <summary>
        /// Level number loaded as the scene `"Level" + levelIndex`. It also indexes the star
        /// character for that level in `collectedStars`, so it must stay below that string's
        /// length.
        /// </summary>
        private int levelIndex = -1;
        /// <summary>
        /// Level just completed, set when `Update` sees a level change and reset to -1 on level
        /// select. `SetStartPos` uses its last digit to pick the exit where the wizard appears.
        /// </summary>
        private int prevIndex = -1;
        /// <summary>
        /// One character per level index: a space means no stars were recorded, and a digit is the
        /// best star count. Its length stays fixed as long as only single-digit counts are stored.
        /// </summary>
        private string collectedStars = "                                                  ";
        Level _level;
        LevelKeys _levelKeys;
        LevelColour _levelColour;
        Title _title;
        Settings _settings;
        LevelSelect _levelSelect;
        Dead _dead;
        HighScore _highScore;
        NewHighScore _newHighScore;
        NextLevel _nextLevel;
        /// <summary>
        /// Static and never set before first use, so the game starts at `Title`, the enum's zero
        /// value.
        /// </summary>
        public static GameMode _gameMode;
        /// <summary>
        /// Frame counter for timed waits: more than 20 frames ends the NextLevel screen, and more
        /// than 50 ends Title or Dead. It is reset to 0 when the wait ends.
        /// </summary>
        int _Counter = 0;
        Map.tileType _oldInv = Map.tileType.Nothing;
        int _oldHealth = 0;

        bool wasContinuePressed;

        SpriteFont hudFont;

        /// <summary>
        /// Counts Playing frames since the last shot. A shot needs a value above 4, and passing 500
        /// clears the fire slots.
        /// </summary>
        int ticksSinceShot = 0;
        int firex;
        int firey;
        /// <summary>
        /// Upper bound for usable fire slots. It also bounds the slots cleared by the 500-tick
        /// sweep, slots 1 to 10 with the constructor's value.
        /// </summary>
        int maxFireballs;
        /// <summary>
        /// `score`, `lv` and `firef` copy the map state's values in `LoadNextLevel`. They are
        /// written back into a fresh map state whose `_currentlevel` is -1.
        /// </summary>
        int score;
        int lv;
        int firef;

        GamePadState gamePadState;
        KeyboardState keyboardState;
        Microsoft.Xna.Framework.Input.Touch.TouchCollection touchState;
        AccelerometerState accelerometerState;

        /// <summary>
        /// Escape latch. It is cleared on most mode changes and set again only once Escape is seen
        /// up, so an Escape still held from the previous screen does not act on the new one.
        /// </summary>
        bool _NoKey = false;
        private int _AdInterErrorCount = 0;

        /// <summary>
        /// Flipped on every `Update`. Play and level drawing run only when it is false or the game
        /// runs slowly, which is every other frame in normal running.
        /// </summary>
        bool skipFrame; // To slow down running game on computer
        bool _oldJoy = false;
        #endregion

        #region Initialization

        /// <summary>
        /// Creates the graphics device manager, which must exist before `LoadContent`, and points
        /// content loading at the Content folder. It also sets the starting score and the fire slot
        /// cap.
        /// </summary>
        public PlatformerGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Accelerometer.Initialize();
            score = 0;
            firex = 8;
            firey = 8;
            maxFireballs = 10;

        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The screen objects must be created here before their `LoadContent` calls below use
            // them.
            _title = new Title();
            _settings = new Settings();
            _levelSelect = new LevelSelect();
            _dead = new Dead();
            _highScore = new HighScore();
            _newHighScore = new NewHighScore();
            _nextLevel = new NextLevel();

            // Loading title from content and setting it's absolute path
            _title.LoadContent(Content);
            _dead.LoadContent(Content);
            _highScore.LoadContent(Content);
            _newHighScore.LoadContent(Content);
            _settings.LoadContent(Content);
            _levelSelect.LoadContent(Content);
            _nextLevel.LoadContent(Content);

            // Hud is the status heading font
            hudFont = Content.Load<SpriteFont>("Fonts/Hud");
        }
        
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Toggling here, before any branch, keeps the every-other-frame rhythm the same in all
            // modes.
            skipFrame = !skipFrame;

            // The menu modes do no per-frame work here. Their input is handled by `HandleInput`,
            // which runs after this chain in every mode. Title, Dead, Paused, End and Nothing
            // match no branch at all.
            if (_gameMode == GameMode.LevelSelect)
            { }
            else if (_gameMode == GameMode.Settings)
            { }
            else if (_gameMode == GameMode.HighScore)
            { }
            else if (_gameMode == GameMode.NewHighScore)
            { }
            else if (_gameMode == GameMode.NextLevel)
            {
                // Advances the level-loading screen while `HandleInput` waits for Space or the
                // timeout.
                _nextLevel.Update(GraphicsDevice);
            }
            else if (_gameMode == GameMode.Playing)
            {
                // Play logic runs at half rate unless the framework reports it is running slowly,
                // in which case every frame is processed.
                if (!skipFrame || gameTime.IsRunningSlowly)
                {
                    // Input is read before the objects update, so a move or a newly launched
                    // fireball takes effect in the same frame.
                    UpdateInput();

                    // Incremented after `UpdateInput`, so a shot that set it to 0 leaves it at 1
                    // by the end of the frame.
                    ticksSinceShot++;
                    // Every 500 ticks, fire slots 1 to maxFireballs are switched off. This needs _fire to
                    // hold at least maxFireballs + 1 entries; slot 0 is not touched here.
                    if (ticksSinceShot > 500)
                    {
                        ticksSinceShot = 0;
                        for (int i = 1; i < maxFireballs + 1; i++)
                        {
                            MapLoad.gMapState._fire[i].wobject_on = 0;
                        }
                    }

                    // A `wobject_on` of 0 marks a free fire slot. Free slots are skipped here and
                    // are the ones `UpdateInput` reuses.
                    foreach (Fire r in MapLoad.gMapState._fire)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Update();
                        }
                    }

                    // Each acid steps through its `wobject_on` states. 0 becomes 3, 2 starts it, 3
                    // creates it and 7 places it. Values above 3 fall by one per frame, and 1
                    // means live. The checks run in sequence, so a new acid goes from 0 to 3 and
                    // runs `CreatAcid` in the same frame. A value of 4 falls to 3, and `CreatAcid`
                    // runs on the next frame.
                    foreach (Acid r in MapLoad.gMapState._acid)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 3;
                        }
                        if (r.wobject_on == 2)
                        {
                            r.StartAcid();
                        }
                        if (r.wobject_on == 3)
                        {
                            r.CreatAcid();
                        }
                        if (r.wobject_on == 7)
                        {
                            r.Putacid();
                        }
                        if (r.wobject_on > 3)
                        {
                            r.wobject_on--;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                    }

                    // The same sequence as acid, but a new spider starts at 2, so `StartSpider`
                    // runs in the frame it is first seen. There is no placing step at 7.
                    foreach (Spider r in MapLoad.gMapState._spider)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 2;
                        }
                        if (r.wobject_on == 2)
                        {
                            r.StartSpider();
                        }
                        if (r.wobject_on == 3)
                        {
                            r.CreatSpider();
                        }
                        if (r.wobject_on > 3)
                        {
                            r.wobject_on--;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                    }

                    // Skulls follow the spider sequence. They are also asked whether to fire on
                    // every frame, whatever their state.
                    foreach (Skull r in MapLoad.gMapState._skull)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 2;
                        }
                        if (r.wobject_on == 2)
                        {
                            r.StartSkull();
                        }
                        if (r.wobject_on == 3)
                        {
                            r.CreatSkull();
                        }
                        if (r.wobject_on > 3)
                        {
                            r.wobject_on--;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }


                        // A firing skull spawns one ball from its own map position, along its
                        // facing direction and at its height.
                        if (r.DoFire())
                        {
                            AddSimpleBall(r.mapPosition, r.direction, r.height);
                        }
                    }

                    // The same start, create, countdown and live sequence as the large skull, but
                    // small skulls never fire.
                    foreach (SmallSkull r in MapLoad.gMapState._smallSkull)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 2;
                        }
                        if (r.wobject_on == 2)
                        {
                            r.StartSkull();
                        }
                        if (r.wobject_on == 3)
                        {
                            r.CreatSkull();
                        }
                        if (r.wobject_on > 3)
                        {
                            r.wobject_on--;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                    }

                    // King skulls have no start or create step: 0 goes straight to live, and
                    // `Update` runs in the same frame.
                    foreach (KingSkull r in MapLoad.gMapState._kingSkull)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 1;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }

                        // A king skull shot sends four balls out diagonally from its position,
                        // each at height 1.0.
                        if (r.DoFire())
                        {
                            AddSimpleBall(r.mapPosition, new Vector2(-1, -1), 1.0f);
                            AddSimpleBall(r.mapPosition, new Vector2(1, -1), 1.0f);
                            AddSimpleBall(r.mapPosition, new Vector2(-1, 1), 1.0f);
                            AddSimpleBall(r.mapPosition, new Vector2(1, 1), 1.0f);
                        }
                    }

                    // Like the king skull, 0 goes straight to live with no start step.
                    foreach (SpiderKing r in MapLoad.gMapState._spiderKing)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 1;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }

                    }

                    // Knights count down to 2 rather than 3. A new knight goes 0 to 3 to 2 in its
                    // first frame, and `StartKnight` runs on the next frame.
                    foreach (Knight r in MapLoad.gMapState._knight)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.wobject_on = 3;
                        }
                        if (r.wobject_on == 2)
                        {
                            r.StartKnight();
                        }
                        if (r.wobject_on > 2)
                        {
                            r.wobject_on--;
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                    }

                    // Ball states: 0 starts the ball, 1 updates it, 2 kills it, and 3 returns it
                    // to 0 so that it starts again on the following frame.
                    foreach (Ball r in MapLoad.gMapState._ball)
                    {
                        if (r.wobject_on == 0)
                        {
                            r.StartBall();
                        }
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                        if (r.wobject_on == 2)
                        {
                            r.ForceKill();
                        }
                        if (r.wobject_on == 3)
                        {
                            r.wobject_on = 0;
                        }
                    }

                    // Simple balls in state 0 are neither updated nor started here. They are free
                    // entries that `AddSimpleBall` reuses.
                    foreach (SimpleBall r in MapLoad.gMapState._simpleBall)
                    {
                        if (r.wobject_on == 1)
                        {
                            r.Update();
                        }
                        if (r.wobject_on == 2)
                        {
                            r.ForceKill();
                        }
                    }

                    // This is the gMapState.
                    if (MapLoad.gMapState._wizard != null) // _wizard is null when initialized
                    {
                        // A `_currentlevel` of -1 is treated as a map state that has not yet been
                        // given the run's progress. The saved score, `lv`, `firef` and star string
                        // are copied in once.
                        if (MapLoad.gMapState._currentlevel == -1)
                        {
                            MapLoad.gMapState._currentlevel = this.levelIndex;
                            MapLoad.gMapState._score = score;
                            MapLoad.gMapState._lv = this.lv;
                            MapLoad.gMapState._firef = firef;
                            MapLoad.gMapState.starCollected = collectedStars;
                        }

                        // Any difference between the two level numbers means the current level has
                        // been left, and the level change is handled here once.
                        if (levelIndex != MapLoad.gMapState._currentlevel)
                        {
                            this.prevIndex = levelIndex;

                            // Need to load the next level

                            // New game is to be loaded, so need to work out the next level from the completed level
                            if (MapLoad.gMapState._currentlevel == -3)
                            {
                                MapLoad.gMapState._currentlevel = 10; // Start of newt block of levels there are 10 per block, so start from level 10, which is the 1st level of the nect block (block 1)
                            }

                            // This bit calculates the level number to load from gMapState
                            // Numbers 30 - 39 are for level block 3, 20 - 29 are for block 2, 10 - 19 are for block 1 and 0 - 9 are for block 0
                            // first level is 1 which is really 10 - 19 in gMapState etc
                            if (MapLoad.gMapState.starCount > 0)
                            {
                                // Only a better result is stored. For example, if the slot holds
                                // '2' and `starCount` is 3, the slot becomes '3'; if `starCount`
                                // is 1, the slot is left alone.
                                int bestStars = 0;
                                if (collectedStars.Substring(this.levelIndex, 1) != " ")
                                {
                                    bestStars = System.Convert.ToInt32(collectedStars.Substring(this.levelIndex, 1));
                                }

                                if (MapLoad.gMapState.starCount > bestStars)
                                {
                                    // `Remove` then `Insert` replaces the single character at
                                    // `levelIndex` in place.
                                    collectedStars = collectedStars.Remove(this.levelIndex, 1);
                                    collectedStars = collectedStars.Insert(this.levelIndex, MapLoad.gMapState.starCount.ToString());
                                }
                            }
                            // Reset so the next level counts its stars from zero.
                            MapLoad.gMapState.starCount = 0;

                            this._levelSelect.SetMaxLevel(this.levelIndex + 1, collectedStars); // +1 as current working level, is still current level untill a new level is loaded, then it means that level has been complete and this one is being played now, if max ==0 then no levels completed yet so set max to current level so that it can be at least selected
                            // The level loaded next is `levelIndex + 1`, whatever value caused the
                            // change. For example, finishing level 4 loads `Level5` and sets both
                            // numbers to 5, so the test above does not fire again.
                            MapLoad.gMapState._currentlevel = levelIndex + 1;
                            this.levelIndex = MapLoad.gMapState._currentlevel;

                            if (this.levelIndex > 20) // If the last level of the last level block is completed then the player has completed the game
                            {
                                // Finishing the game reuses Dead mode, so it leads to the same
                                // high score check as losing.
                                _gameMode = GameMode.Dead;
                            }
                            else
                            {
                                LoadNextLevel();
                            }
                        }
                    }
                }
            }


            // Runs on every call in every mode, even on frames where play work was skipped.
            HandleInput();

            base.Update(gameTime);
        }

        /// <summary>
        /// Builds a direction from the control flags, passes it to the wizard, and launches a
        /// fireball when Space is held and a slot is free. It relies on `gMapState._wizard` being
        /// set.
        /// </summary>
        private void UpdateInput()
        {
            Vector2 move = new Vector2();
            // The axes are set in order, so a later flag wins. With Down and Up both held, y ends
            // at -1; with Right and Left both held, x ends at -1.
            if (_control.Down)
            {
                SetMoveY(ref move, 1);
            }

            if (_control.Up)
            {
                SetMoveY(ref move, -1);
            }
            if (_control.Right)
            {
                SetMoveX(ref move, 1);
            }

            if (_control.Left)
            {
                SetMoveX(ref move, -1);
            }

            // A zero vector is passed when no direction is held.
            MapLoad.gMapState._wizard.Update(move);

            // The gap test enforces at least 5 ticks between shots. freeSlot ends as the index of the
            // first free fire slot, or as the slot count when none is free.
            if (_control.Space && ticksSinceShot > 4)
            {
                // Shoot fireball
                int freeSlot = 0;
                float fireOffset = GameScreen.tileSize / 2 + 4;
                foreach (Fire r in MapLoad.gMapState._fire)
                {
                    if (r.wobject_on == 0)
                        break;
                    freeSlot++;
                }

                // The number of usable slots is 6 + _firef, capped at maxFireballs. With _firef 1 that is
                // 7, so a shot needs a free slot among 0 to 6.
                int usableSlots = 6;
                usableSlots += MapLoad.gMapState._firef;
                if (usableSlots > maxFireballs)
                    usableSlots = maxFireballs;

                if (freeSlot < usableSlots)
                {
                    // The fireball copies the wizard's height and facing at the moment of firing.
                    MapLoad.gMapState._fire[freeSlot].height = MapLoad.gMapState._wizard.height;
                    // The fire image comes from the wizard's frame. For example, a frame of 5
                    // gives (5 + 3) / 4 + 36 = 38.
                    MapLoad.gMapState._fire[freeSlot].wobject_num = (MapLoad.gMapState._wizard.wobject_num + 3) / 4 + 36;
                    MapLoad.gMapState._fire[freeSlot].direction = MapLoad.gMapState._wizard.direction; // Facing direction at time of fire, also this is the default direction for the fire ball if the player is not moving at the time of the firing
                    // Fireballs move at three times the base game speed.
                    MapLoad.gMapState._fire[freeSlot]._speed = GameScreen.speed * 3;
                    // Marked active here, so the per-frame loop in `Update` will advance it.
                    MapLoad.gMapState._fire[freeSlot].wobject_on = 1;
                    MapLoad.gMapState._fire[freeSlot].SetMapPosition(MapLoad.gMapState._wizard.mapCenterPosition());
                    // With a tileSize of 16, fireOffset is 16 / 2 + 4 = 12.
                    MapLoad.gMapState._fire[freeSlot].Update(fireOffset);
                    // Restarts the gap timer. This also marks that a launch happened for the sound
                    // check below.
                    ticksSinceShot = 0;
                }

                // ticksSinceShot is above 4 on entry here, so 0 can only come from a launch above. The sound
                // plays only for an actual shot.
                if (ticksSinceShot == 0)
                {
                    MapLoad.gMapState._wizard.FireSound();
                }
            }
        }

        /// <summary>
        /// Sets only x, so a y chosen earlier in `UpdateInput` is kept.
        /// </summary>
        private void SetMoveX(ref Vector2 move, int X)
        {
            move.x = X;
        }

        private void SetMoveY(ref Vector2 move, int Y)
        {
            move.y = Y;
        }

        /// <summary>
        /// Reads the controls, then applies the transitions for the current mode. Several branches
        /// load a Unity scene and set a new mode in the same call.
        /// </summary>
        void HandleInput()
        {
            if (_gameMode == GameMode.Playing)
            {
                // Passes true to `GetState` only while playing, so the control object can tell
                // play from menus.
                _control.GetState(true);
            }
            else
            {
                _control.GetState(false);
            }

            // Once Escape has been seen up after a mode change, Escape may act again on this
            // screen.
            if (!this._NoKey && !_control.Escape)
            {
                // Allows escape key to be used to go back to level menu. This is needed to stop this menu being triggered when the enter key is pressed to select a level
                this._NoKey = true;
            }

            // Waits on the level-loading screen, then sets up the newly loaded map before play
            // starts.
            if (_gameMode == GameMode.NextLevel)
            {
                _Counter++;
                // Keeps `levelIndex` in step with the map state while the new scene comes in.
                this.levelIndex = MapLoad.gMapState._currentlevel;
                this.TurnOffCamera();
                // Ends on Space release or on the 21st frame, whichever comes first.
                if (Input.GetKeyUp(KeyCode.Space) || this._Counter > 20)
                {
                    // Settings are loaded and the camera is set up before play resumes. Doors,
                    // stars, start position and signs are then set from the fresh star string.
                    this._settings.LoadSettings();
                    MapLoad.gMapState._gameScreen.SetupCamera();
                    this.TurnOnCamera();
                    // `UnLockDoors` and `SetStars` read `collectedStars`, so it is refreshed from
                    // the level select screen first.
                    this.collectedStars = this._levelSelect.GetStars();
                    this.UnLockDoors();
                    this.SetStars();
                    this.SetStartPos();
                    this.SetSign();

                    // Lamp lights are shown only when the graphics setting is above 0.
                    if (Settings.Gfx > 0)
                    {
                        SetLights(true);
                    }
                    else
                    {
                        SetLights(false);
                    }

                    _Counter = 0;
                    _gameMode = GameMode.Playing;
                }
            }

            // Title and Dead share one wait, which ends on Space release or after more than 50
            // frames.
            if (_gameMode == GameMode.Title || _gameMode == GameMode.Dead)
            {
                MapLoad.gMapState.starCount = 0;
                // The camera is switched off once, on the first frame of the wait.
                if (_Counter == 0)
                {
                    this.TurnOffCamera();
                }
                _Counter++;
                if (Input.GetKeyUp(KeyCode.Space) || this._Counter > 50)
                {
                    this._Counter = 0;
                    if (_gameMode == GameMode.Dead)
                    {
                        if (Settings.MusicOn)
                        {
                            MediaPlayer.IsRepeating = true;
                            MediaPlayer.Play(this.Content.Load<Song>("Sounds/Music"));
                        }

                        // A qualifying score opens the name entry scene. Otherwise the run returns
                        // to level select.
                        if(_highScore.IsNewHighScore(MapLoad.gMapState._score, 0))
                        {
                            this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                            _gameMode = GameMode.NewHighScore;
                            UnityEngine.Application.LoadLevel("NewHighScore");
                            this._newHighScore.SelectedItem = 1;
                            this._newHighScore.needEndtry = true;
                        }
                        else
                        {
                            // Leaving Dead or Title starts level selection from level 1.
                            this.levelIndex = 1;
                            _gameMode = GameMode.LevelSelect;
                            this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                        }
                        this._NoKey = false;
                    }
                    else
                    {
                        this.levelIndex = 1;
                        _gameMode = GameMode.LevelSelect;
                        this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                        this._NoKey = false;
                    }
                }
                // Escape needs the latch, but Back does not. On the title screen either one exits
                // the game; after death it goes to level select.
                if ((_control.Escape && this._NoKey) || _control.Back)
                {
                    _control.Back = false;
                    if (_gameMode == GameMode.Title)
                    {
                        this.Exit();
                        this._NoKey = false;
                    }
                    else
                    {
                        this.levelIndex = 1;
                        _gameMode = GameMode.LevelSelect;
                        this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                    }
                }
            }
            else if (_gameMode == GameMode.LevelSelect)
            {
                // The mode is set to Nothing at once, so this branch and its scene load run for
                // only one frame. The selection and key checks below apply only in this same call.
                _gameMode = GameMode.Nothing;
                UnityEngine.Application.LoadLevel("Menu");
                prevIndex = -1;
                MapLoad.gMapState.starCount = 0;
                this.TurnOffCamera();
                if (Input.GetKeyUp(KeyCode.Space) || Input.GetButtonUp("Fire1"))
                {
                    // The two entries after the level list are actions. Count + 1 starts a new run
                    // at the selected level, and Count + 2 opens the settings.
                    if (_levelSelect.SelectedItem == this._levelSelect.SettingsName.Count + 1)
                    {
                        this._settings.SaveSettings();
                        this.levelIndex = _levelSelect.SelectedLevel;
                        MapLoad.gMapState._currentlevel = this.levelIndex;
                        // A new run starts with `_lv` at 50, score at 0 and `_firef` at 1, which
                        // gives 7 usable fire slots.
                        MapLoad.gMapState._lv = 50;
                        MapLoad.gMapState._score = 0;
                        MapLoad.gMapState._firef = 1;
                        // `levelIndex` is not incremented here, so the selected level itself is
                        // the one loaded.
                        LoadNextLevel();
                        this._NoKey = false;
                    }
                    else if (_levelSelect.SelectedItem == this._levelSelect.SettingsName.Count + 2)
                    {
                            _gameMode = GameMode.Settings;
                            this._settings.SelectedItem = 1;
                            this._levelSelect.SelectedItem = 1;
                    }
                }
                // unity back button
                if (_control.Back)
                {
                    _control.Back = false;
                    this.Exit();
                }
                if (_control.Escape && this._NoKey)
                {
                    this._settings.SaveSettings();

                    _gameMode = GameMode.Title;
                    this._NoKey = false;
                }
                // The selection wraps around. Below 1 goes to Count, and above Count + 2 goes to
                // 1.
                if (this._levelSelect.SelectedItem < 1)
                    this._levelSelect.SelectedItem = this._levelSelect.SettingsName.Count;

                if (this._levelSelect.SelectedItem > this._levelSelect.SettingsName.Count + 2)
                    this._levelSelect.SelectedItem = 1;
            }
            else if (_gameMode == GameMode.Settings)
            {
                // Like LevelSelect, this branch loads its scene and runs for a single frame.
                _gameMode = GameMode.Nothing;
                UnityEngine.Application.LoadLevel("Settings");
                this.TurnOffCamera();
                // The item at Count - 2 saves the settings and opens the high score table.
                if (_settings.SelectedItem == this._settings.SettingsName.Count - 2)
                {
                    // name
                    this._settings.SaveSettings();
                    this._settings.SelectedItem = 1;
                    _gameMode = GameMode.HighScore;
                }

                else if (_settings.SelectedItem > this._settings.SettingsName.Count)
                {
                    // Any selection past the list saves the settings and returns to level select.
                    this._settings.SaveSettings();

                    this._levelSelect.SelectedItem = 1;
                    this._settings.SelectedItem = 0;
                    _gameMode = GameMode.LevelSelect;
                }
                if (_control.Escape && this._NoKey)
                {
                    this._settings.SaveSettings();

                    this._levelSelect.SelectedItem = 1;
                    this._settings.SelectedItem = 0;
                    _gameMode = GameMode.LevelSelect;
                    this._NoKey = false;
                }
                if (_control.Back)
                {
                    _control.Back = false;
                    this._settings.SaveSettings();
                    this._settings.SelectedItem = 0;

                    this._levelSelect.SelectedItem = 1;
                    _gameMode = GameMode.LevelSelect;
                    this._NoKey = false;
                }
            }
            else if (_gameMode == GameMode.HighScore)
            {
                // In the high score table, Escape, Back, or Space or a click on item 1 all return
                // to the settings screen.
                this.TurnOffCamera();
                if (_control.Escape && this._NoKey)
                {
                    this._settings.SelectedItem = 1;
                    _gameMode = GameMode.Settings;
                    this._NoKey = false;
                }

                if (_control.Back)
                {
                    _control.Back = false;
                    this._settings.SelectedItem = 1;
                    _gameMode = GameMode.Settings;
                    this._NoKey = false;
                }
                // Space or a left mouse click acts only when item 1 is selected.
                if (_control.Space || Input.GetMouseButtonDown(0))
                {
                    if (this._highScore.SelectedItem == 1)
                    {
                        this._settings.SelectedItem = 1;
                        _gameMode = GameMode.Settings;
                        this._NoKey = false;
                    }
                }
            }
            else if (_gameMode == GameMode.NewHighScore)
            {
                // Back or Escape leaves name entry without saving and drops the score.
                this.TurnOffCamera();
                if (_control.Back)
                {
                    _control.Back = false;
                    this.levelIndex = 0;
                    MapLoad.gMapState._score = 0;
                    _gameMode = GameMode.LevelSelect;
                    this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                    this._NoKey = false;
                    this._newHighScore.SelectedItem = 1;
                }
                if (_control.Escape && this._NoKey)
                {
                    this.levelIndex = 0;
                    MapLoad.gMapState._score = 0;
                    _gameMode = GameMode.LevelSelect;
                    this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                    this._NoKey = false;
                    this._newHighScore.SelectedItem = 1;
                }
                // The score is saved under the entered name on Space with the latch set, on Return
                // release, or when item 2 is selected. The player then returns to level select.
                if ((_control.Space && this._NoKey) || Input.GetKeyUp(KeyCode.Return) || this._newHighScore.SelectedItem == 2)
                {
                    this._newHighScore.AddScore(this._newHighScore._name, MapLoad.gMapState._score, 0);
                    this._highScore.Refresh();
                    this.levelIndex = 0;
                    MapLoad.gMapState._score = 0;
                    _gameMode = GameMode.LevelSelect;
                    this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                    this._NoKey = false;
                    this._newHighScore.SelectedItem = 1;
                }
                else if (((_control.Space || _control.Escape) && this._NoKey) || Input.GetKeyUp(KeyCode.Return) || (Input.GetButtonUp("Fire1") && this._newHighScore.SelectedItem == 1))
                {
                    // Runs only when the save test above fails. It keeps name entry open by
                    // setting `needEndtry` and re-arming the latch.
                    this._newHighScore.needEndtry = true;
                    this._NoKey = false;
                    this._newHighScore.SelectedItem = 1;
                }
            }
            else
            {
                // Actual game - level

                if (_control.Back || MapLoad.gMapState._lv < 0)
                {
                    // This branch serves every mode not matched above: Playing, NextLevel, Paused,
                    // Nothing and End. Back is cleared first so that it acts once.
                    _control.Back = false;
                    if (MapLoad.gMapState._lv < 0)
                    {
                        // An `_lv` below 0 ends the run. `_lv` is reset to 50 for the next run,
                        // the wind sound plays and Dead mode starts its wait.
                        MapLoad.gMapState._lv = 50;
                        _gameMode = GameMode.Dead;
                        this._dead.PlayWind();
                        this.levelIndex = 0;
                        this._NoKey = false;
                    }
                    else
                    {
                        // Back without a death gives up the level and returns to level select with
                        // the score cleared.
                        _gameMode = GameMode.LevelSelect;
                        MapLoad.gMapState._score = 0;
                        this._levelSelect.SelectedItem = _levelSelect.SelectedLevel;
                        this._NoKey = false;
                    }
                }

                // Escape pauses only when a quit panel has been assigned.
                if (_control.Escape && QuitPanel != null)
                {
                    _gameMode = GameMode.Paused;
                    QuitPanel.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Shows or hides the object named `Light2` and every object tagged `LampLight`. Missing
        /// objects are skipped.
        /// </summary>
        private void SetLights(bool value)
        {
            GameObject LampLight = GameObject.Find("Light2");
            if (LampLight != null)
            {
                LampLight.SetActive(value);
            }

            GameObject[] LampLights = GameObject.FindGameObjectsWithTag("LampLight");

            foreach (GameObject LampLightX in LampLights)
            {
                if (LampLightX != null)
                {
                    LampLightX.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Scans a 90 by 90 grid of 16-pixel tiles for coin doors. Each door's key value gives a
        /// level, and the door opens when the stars counted for it exceed 9.
        /// </summary>
        private void UnLockDoors()
        {
            // teen coin door
            int sx = 16;
            Map.tileType doorType = Map.tileType.Nothing;

            for (int x = 0; x < 90; x++)
            {
                for (int y = 0; y < 90; y++)
                {
                    // `wgetworld` takes pixel coordinates (tile × 16), while `setworld` below
                    // takes tile coordinates.
                    doorType = MapLoad.gMapState._map.wgetworld(x * sx, y * sx);
                    if (doorType == Map.tileType.Teen_Coin_Door)
                    {
                        int lev = MapLoad.gMapState._map.keyx(x, y, true);
                        int star = 0;
                        string collectedS;
                        int collected = 0;

                        if (lev < 10) // openned on first map
                        {
                            if (this.collectedStars.Length > lev)
                            {
                                collectedS = this.collectedStars.Substring(lev, 1);
                                if (collectedS == " ")
                                    collected = 0;
                                else
                                    collected = System.Convert.ToInt32(collectedS);
                            }
                            else
                            {
                                // no stars collected
                                collected = 0;
                            }
                        }
                        else // openned on third map
                        {
                            // Key values of 10 and above also count the stars of their block's
                            // first level. For example, key 23 reads slot 20 and slot 23; '4' and
                            // '7' give 11, which opens the door.
                            star = (lev / 10) * 10;

                            if (this.collectedStars.Length > star)
                            {
                                // A blank slot counts as no stars.
                                int first, own;
                                int.TryParse(this.collectedStars.Substring(star, 1), out first);
                                int.TryParse(this.collectedStars.Substring(lev, 1), out own);
                                collected = first + own;
                            }
                        }
                        // A door opens by swapping its tile for the open variant in the map.
                        if (collected > 9)
                        {
                            MapLoad.gMapState._map.setworld(x, y, Map.tileType.Teen_Coin_Door_Open);
                        }
                    }
                }
            }
        }

        #region Level open enhancements

        /// <summary>
        /// Scans the grid for star doors. Each door's star slot is the previous door's slot plus
        /// that door's star count, so the doors form a chain through `collectedStars`.
        /// </summary>
        private void SetStars()
        {

            int sx = 16;
            Map.tileType door_type = Map.tileType.Nothing;
            int star = 0;
            string stars_collected;
            int _collected = 0;
            int lev;

            for (int x = 0; x < 90; x++)
            {
                for (int y = 0; y < 90; y++)
                {
                    door_type = MapLoad.gMapState._map.wgetworld(x * sx, y * sx);
                    if (door_type == Map.tileType.Star_Door)
                    {
                        lev = MapLoad.gMapState._map.keyx(x, y, true);

                        // For example, if the first door reads slot 0 and finds '3', the next door
                        // reads slot 3.
                        star = star + _collected;

                        // if this is the first star checked, set coloured star to not collected
                        if (star < 10)
                        {
                            // While the slot index is below 10, the door tile is reset to the
                            // empty star image before its count is applied.
                            MapLoad.gMapState._map.setworld(x, y, Map.tileType.Star_Door_Nothing);
                        }

                        if (this.collectedStars.Length > star)
                        {
                            stars_collected = this.collectedStars.Substring(star, 1);
                            if (stars_collected == " ")
                                _collected = 0;
                            else
                                _collected = System.Convert.ToInt32(stars_collected);
                        }
                        else
                        {
                            // no stars collected
                            _collected = 0;
                        }

                        // 9 is the max that the door image can do (a picture of the amount of stars collected, not used 0 but NOT 10)
                        if (_collected > 9)
                        {
                            // Counts above 9 open the door. The sprite at this tile is found by
                            // exact pixel position and switched off.
                            MapLoad.gMapState._map.setworld(x, y, Map.tileType.Star_Door_Nothing);
                            // only want to open the first door in the sequence

                            foreach (StarDoor sprite in MapLoad.gMapState._starDoor)
                            {
                                if ((sprite.mapPosition.x == x * sx) && (sprite.mapPosition.y == y * sx))
                                {
                                    sprite.wobject_on = 0;
                                }
                            }
                        }
                        else if (_collected > 0)
                        {
                            foreach (StarDoor sprite in MapLoad.gMapState._starDoor)
                            {
                                if (((int)(sprite.mapPosition.x / sx) == x) && ((int)(sprite.mapPosition.y / sx) == y))
                                {
                                    // Counts 1 to 9 choose a coloured image. For example, 4 stars
                                    // gives `coloredStarDoorImage` + 3. Here the sprite is matched
                                    // by tile, using truncating division by 16.
                                    sprite.wobject_num = Wobject.coloredStarDoorImage + _collected - 1;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches back to the in-game view, but only if the second camera is off, so repeated
        /// calls do nothing.
        /// </summary>
        private void TurnOnCamera()
        {
            if (!MapLoad.gMapState._gameScreen._secondCamera.enabled)
            {
                MapLoad.gMapState._gameScreen._mainCamera.enabled = true;
                MapLoad.gMapState._gameScreen._mainCamera.GetComponent<GUILayer>().enabled = true;
                MapLoad.gMapState._gameScreen._mainCamera.clearFlags = CameraClearFlags.Nothing;
                MapLoad.gMapState._gameScreen._mainCamera.backgroundColor = UnityEngine.Color.black;
                MapLoad.gMapState._gameScreen._secondCamera.enabled = true;
                // The third camera is turned on only when the graphics setting is above 0.
                MapLoad.gMapState._gameScreen._thirdCamera.enabled = Settings.Gfx > 0;

                // This one too somehow switches it off
                	Canvas[] canvas = UnityEngine.Object.FindObjectsOfType<Canvas>();
		            // Re-enables the first `Canvas` that `FindObjectsOfType` returns.
		            canvas[0].enabled = true;
            }
        }

        /// <summary>
        /// Switches to a plain black menu view. It first makes sure the game screen cameras exist,
        /// then acts only if the second camera is on.
        /// </summary>
        private void TurnOffCamera()
        {
            if (MapLoad.gMapState._gameScreen._secondCamera == null) // if this is null then MapLoad.gMapState._gameScreen._map never got Init
            {
                MapLoad.gMapState._gameScreen.Init(MapLoad.gMapState.tilePath);
            }

            if (MapLoad.gMapState._gameScreen._secondCamera.enabled)
            {
                MapLoad.gMapState._gameScreen._mainCamera.enabled = true;
                MapLoad.gMapState._gameScreen._mainCamera.GetComponent<GUILayer>().enabled = false;
                // The main camera now clears to solid black, because the second and third cameras
                // that drew the level are switched off.
                MapLoad.gMapState._gameScreen._mainCamera.clearFlags = CameraClearFlags.SolidColor;
                MapLoad.gMapState._gameScreen._mainCamera.backgroundColor = UnityEngine.Color.black;
                MapLoad.gMapState._gameScreen._secondCamera.enabled = false;
                MapLoad.gMapState._gameScreen._thirdCamera.enabled = false;

                // This switches the Unity UI menu off too
                Canvas[] canvas = UnityEngine.Object.FindObjectsOfType<Canvas>();
                // Hides the first `Canvas` found, matching the enable in `TurnOnCamera`.
                canvas[0].enabled = false;
            }
        }

        /// <summary>
        /// For each exit tile, asks the map for the sign of that exit's level, placed one tile left
        /// of and one tile below the exit.
        /// </summary>
        private void SetSign()
        {
            int sx = 16;
            Map.tileType tileType = Map.tileType.Nothing;

            for (int x = 0; x < 90; x++)
            {
                for (int y = 0; y < 90; y++)
                {
                    tileType = MapLoad.gMapState._map.wgetworld(x * sx, y * sx);
                    if (tileType == Map.tileType.Exit)
                    {
                        int lev = MapLoad.gMapState._map.keyx(x, y);
                        GameObject sign = MapLoad.gMapState._map.GetSign(lev, x - 1, y + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Places the wizard beside the exit that leads back to the level just left, using the last
        /// digit of `prevIndex`. For example, leaving level 14 looks for the exit keyed 4.
        /// </summary>
        private void SetStartPos()
        {
            // secret world for html5
            if (this.prevIndex % 10 == 0)
            {
                // A `prevIndex` ending in 0, such as 10 or 20, leaves the wizard at the map's own
                // start position.
                return;
            }
            int sx = 16;
            Map.tileType tileType = Map.tileType.Nothing;

            for (int x = 0; x < 90; x++)
            {
                for (int y = 0; y < 90; y++)
                {
                    tileType = MapLoad.gMapState._map.wgetworld(x * sx, y * sx);
                    if (tileType == Map.tileType.Exit)
                    {
                        int lev = MapLoad.gMapState._map.keyx(x, y);
                        if ((lev == this.prevIndex % 10) && (lev < 10))
                        {
                            // teleport to the correct starting position
                            MapLoad.gMapState._wizard.mapPosition = new Vector2(x * 16, (y + 1) * 16);
                            // The wizard is put one tile below the matching exit, and the first
                            // match ends the scan.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same exit search as `SetStartPos`, without the early return for indexes ending in 0.
        /// </summary>
        private void SetStartPos2()
        {
            // secret world for html5
            int sx = 16;
            Map.tileType tileType = Map.tileType.Nothing;

            for (int x = 0; x < 90; x++)
            {
                for (int y = 0; y < 90; y++)
                {
                    tileType = MapLoad.gMapState._map.wgetworld(x * sx, y * sx);
                    if (tileType == Map.tileType.Exit)
                    {
                        int lev = MapLoad.gMapState._map.keyx(x, y);
                        if ((lev == this.prevIndex % 10) && (lev < 10))
                        {
                            // teleport to the correct starting position
                            MapLoad.gMapState._wizard.mapPosition = new Vector2(x * 16, (y + 1) * 16);
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Saves the map state's score, `_lv` and `_firef` into fields, then loads the scene named
        /// `"Level"` plus `levelIndex` (for example, 5 gives `"Level5"`) and enters NextLevel mode.
        /// </summary>
        void LoadNextLevel()
        {
            // Get the current value of the gMapState from gMapState
            score = MapLoad.gMapState._score;
            firef = MapLoad.gMapState._firef;
            lv = MapLoad.gMapState._lv;

            // Cycle to the next level
            Application.LoadLevel("Level" + this.levelIndex);

            // Matching `_currentlevel` to `levelIndex` keeps `Update`'s level-change test from
            // firing again for this level.
            MapLoad.gMapState._currentlevel = this.levelIndex;

            _gameMode = GameMode.NextLevel;
        }

        /// <summary>
        /// `LoadNextLevel` does not advance `levelIndex`, so calling it reloads the current level.
        /// </summary>
        void ReloadCurrentLevel()
        {
            LoadNextLevel();
        }

        /// <summary>
        /// Lets the game draw itself.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Clears to white each frame. The menu modes with empty branches draw nothing further
            // here.
            graphics.GraphicsDevice.Clear(Color.White);

            if (_gameMode == GameMode.Title)
            {
                // Draws the title
                spriteBatch.Begin();
                _title.Draw(spriteBatch);
                spriteBatch.End();
            }
            else if (_gameMode == GameMode.NextLevel)
            {
                spriteBatch.Begin();
                _nextLevel.Draw(spriteBatch, levelIndex);
                spriteBatch.End();
            }
            else if (_gameMode == GameMode.LevelSelect)
            { }
            else if (_gameMode == GameMode.Settings)
            { }
            else if (_gameMode == GameMode.Dead)
            {
                spriteBatch.Begin();
                _dead.Draw(spriteBatch);
                spriteBatch.End();
            }
            else if (_gameMode == GameMode.HighScore)
            { }
            else if (_gameMode == GameMode.NewHighScore)
            { }
            else
            {
                // level drawn
                if (!skipFrame || gameTime.IsRunningSlowly)
                {
                    // Scrolls the view of the map. It might be better to have a windows App specific project with this
                    setupScrollWindow();

                    // Draws the map, then the wizard, then each object kind in turn. Only objects
                    // with a nonzero `wobject_on` are drawn, and the status display is drawn last.
                    MapLoad.gMapState._map.Draw(new Microsoft.Xna.Framework.Vector2(0, 0), spriteBatch);
                    MapLoad.gMapState._wizard.Draw(spriteBatch);

                    foreach (Fire r in MapLoad.gMapState._fire)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (Acid r in MapLoad.gMapState._acid)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (Spider r in MapLoad.gMapState._spider)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (SpiderKing r in MapLoad.gMapState._spiderKing)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }


                    foreach (Ball r in MapLoad.gMapState._ball)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (Knight r in MapLoad.gMapState._knight)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (Skull r in MapLoad.gMapState._skull)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (SmallSkull r in MapLoad.gMapState._smallSkull)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (KingSkull r in MapLoad.gMapState._kingSkull)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    foreach (SimpleBall r in MapLoad.gMapState._simpleBall)
                    {
                        if (r.wobject_on != 0)
                        {
                            r.Draw(spriteBatch);
                        }
                    }

                    // The status display receives the wizard's `ko` as an int, plus `_lv`, score
                    // and `_firef`.
                    MapLoad.gMapState._gameScreen.Draw(spriteBatch, (int)MapLoad.gMapState._wizard.ko, MapLoad.gMapState._lv, false, MapLoad.gMapState._score, MapLoad.gMapState._firef);
                }
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Starts a ball in the first free entry of the simple ball list, and appends a new ball
        /// only when none is free. The list therefore grows only as far as the peak number of balls
        /// in flight.
        /// </summary>
        private void AddSimpleBall(Vector2 mapPosition, Vector2 direction, float height)
        {
            bool added = false;

            foreach (SimpleBall ball in MapLoad.gMapState._simpleBall)
            {
                if (ball.wobject_on == 0)
                { // Ball is free
                    ball.ordMapPosition = new Vector2(mapPosition.x, mapPosition.y);
                    ball.StartBall(new Vector2(direction.x, direction.y), height);
                    added = true;
                    break;
                }
            }
            // New vectors are made from the arguments, so the ball does not share the caller's
            // values.
            if (!added)
            {
                SimpleBall ball = new SimpleBall(new Vector2(mapPosition.x, mapPosition.y));
                ball.StartBall(direction, height);
                MapLoad.gMapState._simpleBall.Add(ball);
            }
        }

        /// <summary>
        /// Centres the scroll window on the wizard, offset by half a tile.
        /// </summary>
        private void setupScrollWindow()
        {
            // For example, with the wizard at x 400, a window 320 wide and a half tile of 8, the
            // window starts at 400 - 160 + 8 = 248.
            GameScreen.screenpos.X = MapLoad.gMapState._wizard.mapPosition.x - MapLoad.gMapState._gameScreen.ScrollScreen.width / 2 + MapLoad.gMapState._wizard.halfTileSize;
            GameScreen.screenpos.Y = MapLoad.gMapState._wizard.mapPosition.y - MapLoad.gMapState._gameScreen.ScrollScreen.height / 2 + MapLoad.gMapState._wizard.halfTileSize;
        }

        /// <summary>
        /// Draws text to the screen with a shadow.
        /// </summary>
        private void DrawShadowedString(SpriteFont font, string value, Microsoft.Xna.Framework.Vector2 position, Color color)
        {
            // The black copy is drawn first, one pixel down and to the right, so the coloured text
            // appears on top with a shadow.
            spriteBatch.DrawString(font, value, position + new Microsoft.Xna.Framework.Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        /// <summary>
        /// Tests two rectangles for overlap with strict comparisons, so rectangles that only touch
        /// do not count. For example, `a` at X 0 with width 16 and `b` at X 16 gives 0 + 16 &gt;
        /// 16, which is false.
        /// </summary>
        public static bool Intersect(Microsoft.Xna.Framework.Rectangle a, Rectangle b)
        {
            bool left;
            bool right;
            bool top;
            bool bottom;
            left = a.X < b.X + b.Width;
            right = a.X + a.Width > b.X;
            top = a.Y < b.Y + b.Height;
            bottom = a.Y + a.Height > b.Y;

            return left && right && top && bottom;
        }

        /// <summary>
        /// For each existing lightmap slot `i`, loads the texture at `pathString + "LightmapFar-" +
        /// i` from Resources. It then stores a new `LightmapData` holding only that far map.
        /// </summary>
        void SetLightMaps(string pathString)
        {
            LightmapData[] lightmaps_data = LightmapSettings.lightmaps;
            LightmapData lightmap_data;
            for (int i = 0; i < lightmaps_data.Length; i++)
            {
                UnityEngine.Texture2D farLightmap = Resources.Load<UnityEngine.Texture2D>(pathString + "LightmapFar-" + i);
                lightmap_data = new LightmapData();
                lightmap_data.lightmapFar = farLightmap;
                lightmaps_data[i] = lightmap_data;
            }

            // The number of slots stays as it was; the filled array is written back to
            // `LightmapSettings`.
            LightmapSettings.lightmaps = lightmaps_data;
        }

        #endregion
    }
}
