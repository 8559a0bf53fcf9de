/*
 * Checks the game's rule classes directly, without the command-driven host. Each test seeds
 * PlayerPrefs through SetPrefs and builds just the GameObjects and components a class reads. Where
 * a component's own setup has to run, it calls Engine.Frame, and it then inspects prefs, static
 * settings or component state. Table and SetTable turn the ten high-score slots into one
 * comparable string and seed them with recognisable names. NewText and SettingsScene build the
 * Text and Toggle objects that the scene scripts are wired to.
 */
using System.Collections.Generic;
using System.Linq;
using Platformer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules under the menus, the scores, the settings and the input.
    /// </summary>
    public class RuleTests : InProcess
    {
        static string Table()
        {
            // Joins the name and score of all ten slots, 0 to 9, with commas, so a whole table is
            // compared as one string.
            List<string> rows = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                rows.Add(PlayerPrefs.GetString(i + "HScoreName") + " " + PlayerPrefs.GetInt(i + "HScore"));
            }
            return string.Join(",", rows);
        }

        static void SetTable(params int[] scores)
        {
            for (int i = 0; i < scores.Length; i++)
            {
                // Each seeded entry is named "N" plus its score, so 90 becomes N90, which lets a
                // shifted entry be traced. Difficulty is always 0.
                SetPrefs(i + "HScore", scores[i], i + "HScoreName", "N" + scores[i], i + "HScoreDifficulty", 0);
            }
        }

        static Text NewText(string name, GameObject parent, string text)
        {
            // Creates a Text and parents it only when a parent is given, so a button's
            // GetComponentInChildren finds its label.
            Text label = new GameObject(name).AddComponent<Text>();
            if (parent != null)
            {
                label.transform.parent = parent.transform;
            }
            label.text = text;
            return label;
        }

        [Fact]
        public void NewHighScoreScript_Save_TieGoesBelow_BlankNameIsUNK_EmptySlotsFilled()
        {
            // Saving 50 into a table of 90, 50 and 20 places the new entry below the existing N50.
            // Its blank name is stored as UNK, slots 4 to 9 are written as UNK 0, and the game
            // mode is left at Nothing.
            SetTable(90, 50, 20);
            NewHighScoreScript entry = new GameObject("Entry").AddComponent<NewHighScoreScript>();
            entry.HighScore = NewText("Score", null, "50");
            entry.Name = NewText("Name", null, "");
            entry.SaveHighScore();
            Assert.Equal("N90 90,N50 50,UNK 50,N20 20,UNK 0,UNK 0,UNK 0,UNK 0,UNK 0,UNK 0", Table());
            Assert.Equal(PlatformerGame.GameMode.Nothing, PlatformerGame._gameMode);
        }

        [Fact]
        public void NewHighScoreAddScore_FullTable_ShiftsDownAndDropsTheLast()
        {
            // 55 lands at index 5, between 60 and 50. Later entries move down one slot, N10 falls
            // off the end, and Scores holds the same "name score" form as Table.
            SetTable(100, 90, 80, 70, 60, 50, 40, 30, 20, 10);
            NewHighScore table = new NewHighScore();
            table.AddScore("X", 55, 0);
            Assert.Equal("N100 100,N90 90,N80 80,N70 70,N60 60,X 55,N50 50,N40 40,N30 30,N20 20", Table());
            Assert.Equal("X 55", table.Scores[5]);
        }

        [Theory]
        [InlineData(10, 10, false)] // a full table: a tie with the lowest does not enter
        [InlineData(10, 11, true)]  // beats the lowest
        [InlineData(9, 1, true)]    // an empty slot
        [InlineData(0, 0, false)]   // nothing scored
        public void HighScoreIsNewHighScore(int entries, int score, bool expected)
        {
            // Take(entries) seeds only the top slots. With 9 entries slot 9 is empty, so a score
            // of 1 gets in.
            SetTable(new[] { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 }.Take(entries).ToArray());
            Assert.Equal(expected, new HighScore().IsNewHighScore(score, 0));
        }

        [Fact]
        public void MainSetup_GradesFromTenDigitsPerLevel_LocksAboveMaxLevel()
        {
            // Sums per level: 9, 10, 19, 20, 26, 27, 0 (letters count 0).
            string stars = string.Concat(new[] { "9", "91", "991", "992", "998", "999", "abc" }.Select(b => b.PadRight(10))).PadRight(200);
            // MaxLevel 6 makes exactly levels 1 to 6 interactable.
            SetPrefs("MaxLevel", 6, "Stars", stars);
            List<Button> buttons = new List<Button>();
            for (int i = 1; i <= 20; i++)
            {
                Button button = new GameObject("ButtonLevel" + i).AddComponent<Button>();
                NewText("Text", button.gameObject, "");
                buttons.Add(button);
            }
            // levelButton is assigned before Engine.Frame, so MainSetup's setup runs with all
            // twenty buttons in place.
            new GameObject("MainSetup").AddComponent<MainSetup>().levelButton = buttons;
            Engine.Frame();
            // From the sums: 9 gives C, 10 and 19 give B, 20 and 26 give A, and 27 gives *. Level
            // 7, with a sum of 0, shows no grade.
            Assert.Equal(new[] { "Level 1 (C)", "Level 2 (B)", "Level 3 (B)", "Level 4 (A)", "Level 5 (A)", "Level 6 (*)", "Level 7" },
                buttons.Take(7).Select(b => b.GetComponentInChildren<Text>().text));
            Assert.Equal(6, buttons.Count(b => b.interactable));
            Assert.True(buttons[5].interactable && !buttons[6].interactable);
        }

        [Theory]
        [InlineData(null, 1, 1)]
        [InlineData(-3, 1, 1)]
        [InlineData(250, 20, 200)] // the XNA list counts ten levels an item
        [InlineData(7, 7, 7)]
        public void GetMaxLevel_ClampsTheSavedLevel(int? saved, int expected, int listExpected)
        {
            // When saved is null, MaxLevel is never written, and all three readers return 1.
            if (saved.HasValue)
            {
                SetPrefs("MaxLevel", saved.Value);
            }
            GameObject go = new GameObject("Menu");
            // The two scene scripts clamp the same pref into 1 to 20, while LevelSelect's upper
            // bound is 200.
            Assert.Equal(new[] { expected, expected, listExpected }, new[] { go.AddComponent<MainSetup>().GetMaxLevel(),
                go.AddComponent<MenuScript>().GetMaxLevel(), new LevelSelect().GetMaxLevel() });
        }

        [Fact]
        public void MenuScriptOnClickHighScore_KeepsTheSavedSettingsNoControlChanged()
        {
            SetPrefs("GfxNew", 1, "Zoom", 3, "MusicOn", 1, "Soundfx", 1);
            MapLoad.gMapState = new MapState();
            MenuScript menu = new GameObject("MenuScript").AddComponent<MenuScript>();
            // MenuScript gets only the wiring its frame touches: no level panels and the two
            // paging buttons.
            menu.levelpanels = new List<GameObject>();
            menu.prevButton = new GameObject("Prev").AddComponent<Button>();
            menu.nextButton = new GameObject("Next").AddComponent<Button>();
            Engine.Frame();
            menu.OnClickHighScore();
            // The prefs still read 1 3 1 1 after OnClickHighScore.
            Assert.Equal("1 3 1 1", string.Join(" ", PlayerPrefs.GetInt("GfxNew"), PlayerPrefs.GetInt("Zoom"), PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("Soundfx")));
        }

        static SettingsSetup SettingsScene()
        {
            // Wires the two graphics toggles, the zoom slider, the four joystick toggles and the
            // two sound toggles, then runs one frame so SettingsSetup loads the prefs into them.
            SettingsSetup setup = new GameObject("SettingsSetup").AddComponent<SettingsSetup>();
            setup.Low = new GameObject("Low").AddComponent<Toggle>();
            setup.High = new GameObject("High").AddComponent<Toggle>();
            setup.ZoomSlider = new GameObject("ZoomSlider").AddComponent<Slider>();
            setup.VJLeft = new GameObject("VJLeft").AddComponent<Toggle>();
            setup.VJRight = new GameObject("VJRight").AddComponent<Toggle>();
            setup.VJFollow = new GameObject("VJFollow").AddComponent<Toggle>();
            setup.VJNone = new GameObject("VJNone").AddComponent<Toggle>();
            setup.SoundFxCheck = new GameObject("SoundFxCheck").AddComponent<Toggle>();
            setup.MusicOnCheck = new GameObject("MusicOnCheck").AddComponent<Toggle>();
            Engine.Frame();
            return setup;
        }

        static string On(params Toggle[] toggles)
        {
            // Names the toggles that are on, space-separated, in argument order.
            return string.Join(" ", toggles.Where(t => t.isOn).Select(t => t.gameObject.name));
        }

        [Fact]
        public void SettingsSetup_NothingSaved_ShowsTheDefaults()
        {
            // With nothing saved: high graphics, the right stick, sound and music on, and the zoom
            // slider at 0.
            SettingsSetup s = SettingsScene();
            Assert.Equal("High VJRight SoundFxCheck MusicOnCheck", On(s.Low, s.High, s.VJLeft, s.VJRight, s.VJFollow, s.VJNone, s.SoundFxCheck, s.MusicOnCheck));
            Assert.Equal(0f, s.ZoomSlider.value);
        }

        [Theory]
        [InlineData(1, 1, 1, "VJRight")] // right wins over follow
        [InlineData(0, 1, 0, "VJFollow")]
        [InlineData(0, 0, 0, "VJNone")]
        [InlineData(0, 0, 1, "VJLeft")]
        public void SettingsSetup_ShowsTheSavedJoystickMode(int right, int follow, int enabled, string shown)
        {
            SetPrefs("VJRight", right, "VJFollow", follow, "JoyEnabled", enabled);
            SettingsSetup s = SettingsScene();
            Assert.Equal(shown, On(s.VJLeft, s.VJRight, s.VJFollow, s.VJNone));
        }

        [Theory]
        [InlineData(false, "1 0 True True False True True")]
        [InlineData(true, "0 3 False False True False False")]
        public void SettingsLoadSettings_DefaultsOrSavedValues(bool saved, string expected)
        {
            if (saved)
            {
                SetPrefs("GfxNew", 0, "Zoom", 3, "Soundfx", 0, "MusicOn", 0, "VJFollow", 1, "VJRight", 0, "JoyEnabled", 0);
            }
            // Gfx starts at 9, so the result shows that LoadSettings wrote it. Unsaved, the values
            // read Gfx 1, Zoom 0, sound and music on, and the joystick enabled on the right.
            Settings.Gfx = 9;
            new Settings().LoadSettings();
            Assert.Equal(expected, string.Join(" ", Settings.Gfx, Settings.Zoom, Settings.Soundfx, Settings.MusicOn,
                VirtualJoystickRegion.VJFollow, VirtualJoystickRegion.VJRight, VirtualJoystickRegion.VJEnabled));
        }

        [Theory]
        [InlineData(0, "True False False")] // left stick
        [InlineData(1, "False False False")] // none
        [InlineData(2, "False False True")] // follow the finger
        [InlineData(3, "True True False")] // right stick
        public void MenuScriptOnJoy_SetsTheJoystickMode(int mode, string enabledRightFollow)
        {
            // OnJoy sets all three joystick statics from one mode index.
            new GameObject("MenuScript").AddComponent<MenuScript>().OnJoy(mode);
            Assert.Equal(enabledRightFollow, string.Join(" ", VirtualJoystickRegion.VJEnabled, VirtualJoystickRegion.VJRight, VirtualJoystickRegion.VJFollow));
        }

        [Theory]
        [InlineData(false, 300, 400, "Space")]   // left half fires
        [InlineData(false, 1150, 75, "Right")]   // last twelfth; between the Down and Up bands
        [InlineData(false, 1000, 20, "Down Left")]
        [InlineData(false, 1080, 300, "Up")]     // between the Left and Right zones
        [InlineData(true, 1150, 75, "")]         // with a joystick the zones are off
        public void GameControl_TouchZonesWhilePlaying(bool joystick, float x, float y, string keys)
        {
            // A 1200 by 800 screen and a main camera are set up before the touch. The frame that
            // follows makes the touch visible to GetState.
            Engine.SetScreen(1200, 800);
            new GameObject("Main Camera").AddComponent<Camera>();
            VirtualJoystickRegion.VJEnabled = joystick;
            VirtualJoystickRegion.VJFollow = false;
            Engine.SetTouches(new UnityEngine.Vector2(x, y));
            Engine.Frame();
            GameControl control = new GameControl();
            control.GetState(true);
            bool[] flags = { control.Space, control.Up, control.Down, control.Left, control.Right };
            string[] names = { "Space", "Up", "Down", "Left", "Right" };
            // The five flags are named and joined in a fixed order, so each case compares as one
            // string, with an empty string meaning no key.
            Assert.Equal(keys, string.Join(" ", names.Where((n, i) => flags[i])));
        }

        [Fact]
        public void PlatformerGameIntersect_OverlapOnly_NotEdgesThatTouch()
        {
            // Two 16-pixel squares at (0,0) and (15,15) share one pixel and count as intersecting.
            // At (16,0) or (0,16) they share only an edge and do not.
            Microsoft.Xna.Framework.Rectangle a = new Microsoft.Xna.Framework.Rectangle(0, 0, 16, 16);
            Assert.True(PlatformerGame.Intersect(a, new Microsoft.Xna.Framework.Rectangle(15, 15, 16, 16)));
            Assert.False(PlatformerGame.Intersect(a, new Microsoft.Xna.Framework.Rectangle(16, 0, 16, 16)));
            Assert.False(PlatformerGame.Intersect(a, new Microsoft.Xna.Framework.Rectangle(0, 16, 16, 16)));
        }
    }
}
