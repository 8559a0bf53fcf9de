/*
 * Drives the game from end to end through HostRun. Each test builds saved preferences with
 * HostRun.Prefs and passes a script of runs, clicks, key holds, releases and shows to
 * HostRun.Start. It then checks the lines captured at each show, in the order the shows were
 * issued. Script and Level1 let tests share the steps that reach the first level. ToTheStar is
 * shared by two tests, so the exit test starts from where the star walk ends. Run counts are
 * matched to the map cells named in the comments, so any change to walking speed or to a map moves
 * the wizard's stopping points.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test runs through the example host as a player would: commands in,
    /// what show prints out.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// Reaches play on level 1 with default prefs. Other tests click menu buttons after the
        /// first 60 runs, so by then the title has given way to the menu. Start is clicked, and 30
        /// more runs let the level appear before a test's own steps begin.
        /// </summary>
        static readonly string[] Level1 = { "run 60", "click Start", "run 30" };

        /// <summary>
        /// Flattens the command groups into one array in argument order, so a shared prefix such as
        /// Level1 and a test's own steps become one script.
        /// </summary>
        static string[] Script(params string[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// True when any captured line starts with "gui: " plus start and ends with end. For
        /// example, a line starting "gui: texture" and ending "gameover" satisfies Drew(show,
        /// "texture", "gameover").
        /// </summary>
        static bool Drew(List<string> show, string start, string end)
        {
            return show.Any(l => l.StartsWith("gui: " + start) && l.EndsWith(end));
        }

        [Fact]
        public void TitleScreen_ThenLevelMenu()
        {
            // Space is pressed only after the first show, so Shows[0] catches the title before any
            // input, and Shows[1] catches the menu two runs after the press.
            HostRun r = HostRun.Start(HostRun.Prefs(), "run 5", "show", "press Space", "run 2", "show");
            Assert.Contains("mode: Title", r.Shows[0]);
            Assert.True(Drew(r.Shows[0], "texture", "mainscreenmiddle"));
            Assert.Contains("sound: play Music", r.Shows[0]);
            Assert.Contains("scene: Menu", r.Shows[1]);
        }

        [Fact]
        public void LevelMenu_GradesLocksPagingSelectionAds()
        {
            // Only the first character is a digit, so level 1's ten-character block sums to 5 and
            // shows (C). Every other level has no digits and shows no grade.
            string stars = "5".PadRight(200);
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 7", "s Stars " + stars),
                "run 60", "show", "click Prev", "click ButtonLevel3", "run 1", "show");
            // Shows[0] is taken before Prev is clicked, on the page that holds levels 7 and 8 and
            // not level 1. Levels up to MaxLevel are interactable and level 8 is locked. The same
            // show carries the top banner and one interstitial ad, requested and shown.
            List<string> panel2 = r.Shows[0];
            Assert.Contains("button: ButtonLevel7: \"Level 7\" color=blue interactable=true", panel2);
            Assert.Contains("button: ButtonLevel8: \"Level 8\" color=yellow interactable=false", panel2);
            Assert.DoesNotContain(panel2, l => l.StartsWith("button: ButtonLevel1:"));
            Assert.Contains("banner: SMART_BANNER TOP_CENTER", panel2);
            Assert.Contains("interstitials: requested 1, shown 1", panel2);
            // Level 7 is blue before any click and level 3 is blue after it is clicked, while the
            // others are yellow, so blue follows the selection. On the first page Prev can go back
            // no further and is no longer interactable.
            List<string> panel1 = r.Shows[1];
            Assert.Contains("button: ButtonLevel1: \"Level 1 (C)\" color=yellow interactable=true", panel1);
            Assert.Contains("button: ButtonLevel3: \"Level 3\" color=blue interactable=true", panel1);
            Assert.Contains("button: Prev: \"<\" interactable=false", panel1);
        }

        [Fact]
        public void StartLevel2_BuildsLevel2AndShowsItsName()
        {
            // Three runs after Start, level 2 is built but its name is still on screen in
            // NextLevel mode. Thirty runs later, play has begun.
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 2"),
                "run 60", "click ButtonLevel2", "click Start", "run 3", "show", "run 30", "show");
            List<string> next = r.Shows[0];
            Assert.Contains("scene: Level2", next);
            Assert.Contains("mode: NextLevel", next);
            Assert.True(Drew(next, "label", " Level 2"));
            // LEVEL2's candle (2,2) and gold (2,6); LEVEL1 has neither there.
            Assert.Equal(new float[] { 2, 2 }, HostRun.Sprite(next, "Candle(Clone)"));
            Assert.Equal(new float[] { 2, 6 }, HostRun.Sprite(next, "Gold(Clone)"));
            Assert.Contains("mode: Playing", r.Shows[1]);
            // The wizard enters play at x 3; the pause and settings tests measure movement from
            // this column.
            Assert.Equal(3f, HostRun.Sprite(r.Shows[1], "Wizard(Clone)")[0]);
        }

        [Fact]
        public void Play_RightArrowWalksPicksUpGoldAndAWallStops()
        {
            // Holding RightArrow for 150 runs from level 1's start walks across the gold at (6,4)
            // and on until something blocks him.
            HostRun r = HostRun.Start(HostRun.Prefs(), Script(Level1, new[] { "show", "hold RightArrow", "run 150", "show" }));
            Assert.Contains("text: UIScore: 0", r.Shows[0]);
            Assert.Equal(new float[] { 6, 4 }, HostRun.Sprite(r.Shows[0], "Gold(Clone)"));
            List<string> after = r.Shows[1];
            // Taking the gold raises the score from 0 to 2 and removes its sprite from (6,4).
            Assert.Contains("text: UIScore: 2", after);
            Assert.DoesNotContain("sprite: Gold(Clone): 6 4", after);
            float x = HostRun.Sprite(after, "Wizard(Clone)")[0];
            Assert.InRange(x, 8f, 8.9f); // the raised cell (9,4) stops him
        }

        [Fact]
        public void Play_TheKeyIsCarriedAndOpensItsDoor()
        {
            // LEVEL1: down to row 8, right to the key at (13,11), back up and left to (5,8) above its door at (5,9).
            HostRun r = HostRun.Start(HostRun.Prefs(), Script(Level1, new[] { "hold DownArrow", "run 70", "release DownArrow",
                "hold RightArrow", "run 160", "release RightArrow", "hold DownArrow", "run 60", "release DownArrow", "show",
                "hold UpArrow", "run 60", "release UpArrow", "hold LeftArrow", "run 128", "release LeftArrow",
                "hold DownArrow", "run 60", "show" }));
            // The first show follows the walk onto the key: the key appears in the inventory image
            // and no Key1 sprite remains on the map.
            Assert.Contains("image: Inventory: Key1", r.Shows[0]);
            Assert.DoesNotContain(r.Shows[0], l => l.StartsWith("sprite: Key1"));
            // Walking into the door plays the DOOR sound and uses up the carried key, so the
            // inventory reads none again.
            Assert.Contains("sound: oneshot DOOR", r.Shows[1]);
            Assert.Contains("image: Inventory: none", r.Shows[1]);
            Assert.True(HostRun.Sprite(r.Shows[1], "Wizard(Clone)")[1] > 9.5f); // through the opened door
        }

        // LEVEL1: down to row 6, right to the stairs at (15,5), up onto the raised floor, right and up to the star at (19,3).
        static readonly string[] ToTheStar = { "hold DownArrow", "run 34", "release DownArrow", "hold RightArrow", "run 192",
            "release RightArrow", "hold UpArrow", "run 40", "release UpArrow", "hold RightArrow", "run 64", "release RightArrow",
            "hold UpArrow", "run 24", "release UpArrow" };

        [Fact]
        public void Play_TheStairsLeadUpToTheStar()
        {
            // The route goes down before going right, so it passes below the gold at (6,4). The
            // score of 5 therefore comes from the star alone, and the star's sprite is gone once
            // it is taken.
            HostRun r = HostRun.Start(HostRun.Prefs(), Script(Level1, ToTheStar, new[] { "show" }));
            Assert.Contains("sound: oneshot STAR", r.Shows[0]);
            Assert.Contains("text: UIScore: 5", r.Shows[0]);
            Assert.DoesNotContain(r.Shows[0], l => l.StartsWith("sprite: Star"));
        }

        [Fact]
        public void Play_TheTeleporterCarriesTheWizardToItsPair()
        {
            // LEVEL3: right along row 3 to column 10, down to the teleporter at (10,10); its pair is at (14,3), in the other room.
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 3"), "run 60", "click ButtonLevel3", "click Start", "run 30",
                "hold RightArrow", "run 112", "release RightArrow", "hold DownArrow", "run 118", "release DownArrow", "run 5", "show");
            // Five idle runs after the key is released let the teleport complete. An x of 14 is
            // the pair's column, in the other room.
            Assert.Contains("sound: oneshot TELE", r.Shows[0]);
            Assert.Equal(14f, HostRun.Sprite(r.Shows[0], "Wizard(Clone)")[0]);
        }

        [Fact]
        public void Play_TheCloseDoorPlateClosesTheWayItLinks()
        {
            // LEVEL7: right along row 10 to column 20, up over the CloseDoor plate (20,9); it closes (20,6), the way into the room with the star.
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 7"), "run 60", "click Start", "run 30",
                "hold RightArrow", "run 128", "release RightArrow", "hold UpArrow", "run 120", "show");
            // The wizard stops at (20,7), just below the cell at (20,6) that the plate closed. The
            // score stays 0 because the star room was never reached.
            Assert.Equal(new float[] { 20, 7 }, HostRun.Sprite(r.Shows[0], "Wizard(Clone)"));
            Assert.Contains("text: UIScore: 0", r.Shows[0]);
        }

        [Theory]
        [InlineData(" ", 6f)] // level 16 has no stars yet: 5 in all, the door stays shut
        [InlineData("5", 3.75f)] // 10 stars open it
        public void Play_TheCoinDoorCountsTheStarsOfItsLevels(string level16, float row)
        {
            // LEVEL17: up to row 11, left to column 5, up through the coin door (5,5) that counts levels 10 and 16.
            string stars = "".PadRight(10) + "5" + "".PadRight(5) + level16;
            // Index 10 of Stars holds a 5 and index 16 holds the theory's value, the two places
            // the door reads for levels 10 and 16. The rest is padded to 200 characters.
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 17", "s Stars " + stars.PadRight(200)), "run 60", "click Start", "run 30",
                "hold UpArrow", "run 16", "release UpArrow", "hold LeftArrow", "run 160", "release LeftArrow", "hold UpArrow", "run 120", "show");
            // With the door shut the wizard stops at row 6, under the door at (5,5). A fractional
            // row above 5 shows that he walked through it.
            Assert.Equal(new float[] { 5, row }, HostRun.Sprite(r.Shows[0], "Wizard(Clone)"));
        }

        [Fact]
        public void Monsters_SkullLivesAndDiesToFireballs()
        {
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 5"),
                "run 60", "click ButtonLevel5", "click Start", "run 30",
                "hold DownArrow", "run 16", "release DownArrow", "hold RightArrow", "run 200", "release RightArrow", "show",
                "hold Space", "run 200", "release Space", "show");
            // LEVEL5's skull generator (22,11); the wizard stands at (12,11), behind the boxes, facing it.
            Assert.Equal(new float[] { 22, 11 }, HostRun.Sprite(r.Shows[0], "Skull(Clone)"));
            // With a score of 0 at the first show, no fireball has hit anything yet. After 200
            // runs of Space the skull sprite is gone and the score has risen by 2.
            Assert.Contains("text: UIScore: 0", r.Shows[0]);
            Assert.Null(HostRun.Sprite(r.Shows[1], "Skull(Clone)"));
            Assert.Contains("text: UIScore: 2", r.Shows[1]);
        }

        [Fact]
        public void Exit_RaisesMaxLevelAndLoadsTheNextLevel()
        {
            // Holding RightArrow on level 2 leads to its exit. Eight shows, ten runs apart, make
            // sure one lands on the NextLevel screen of level 3 without depending on the exact
            // frame.
            List<string> commands = new List<string> { "run 60", "click ButtonLevel2", "click Start", "run 30", "hold RightArrow" };
            for (int i = 0; i < 8; i++)
            {
                commands.Add("run 10");
                commands.Add("show");
            }
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 2"), commands.ToArray());
            // The first show from level 3 is taken while the level's name is still on screen.
            List<string> arrived = r.Shows.First(s => s.Contains("scene: Level3"));
            Assert.Contains("mode: NextLevel", arrived);
            Assert.True(Drew(arrived, "label", " Level 3"));
            // Crossing level 2's exit raised the saved MaxLevel from 2 to 3.
            Assert.Contains("pref: MaxLevel: 3", arrived);
        }

        [Theory]
        [InlineData(" ", "1")] // no stars yet: the level's one star is recorded
        [InlineData("3", "3")] // a better count is kept
        public void Exit_RecordsTheBestStarCount(string saved, string recorded)
        {
            // With LEVEL1's star: back left, down the stairs, right along row 6 to the exit at (20,6).
            HostRun r = HostRun.Start(HostRun.Prefs("s Stars " + (" " + saved).PadRight(200)), Script(Level1, ToTheStar, new[] { "hold LeftArrow", "run 64",
                "release LeftArrow", "hold DownArrow", "run 62", "release DownArrow", "hold RightArrow", "run 100", "show" }));
            // Stars is printed in quotes. The character after its leading blank is level 1's slot,
            // and the check reads it together with the blank that follows.
            Assert.Contains("scene: Level2", r.Shows[0]);
            Assert.Contains(r.Shows[0], l => l.StartsWith("pref: Stars: \" " + recorded + " "));
        }

        [Fact]
        public void LastLevelExit_EndsTheGame()
        {
            // LEVEL20: from (17,18) left to column 10, up to row 2, right to the exit at (17,2).
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 20"), "run 60", "click ButtonLevel20", "click Start", "run 30",
                "hold LeftArrow", "run 112", "release LeftArrow", "hold UpArrow", "run 260", "release UpArrow",
                "hold RightArrow", "run 120", "show");
            // Level 20's exit loads no further scene. Level 20 stays loaded and the mode turns
            // Dead, with the game-over texture drawn.
            Assert.Contains("scene: Level20", r.Shows[0]);
            Assert.Contains("mode: Dead", r.Shows[0]);
            Assert.True(Drew(r.Shows[0], "texture", "gameover"));
        }

        [Fact]
        public void Dying_GameOverThenNewHighScoreSavesTheName()
        {
            // LEVEL11: down to the gold (8,10), then right into the line of the fire generator (20,4).
            List<string> commands = new List<string> { "run 60", "click ButtonLevel11", "click Start", "run 30",
                "hold DownArrow", "run 32", "release DownArrow", "hold RightArrow", "run 256", "release RightArrow" };
            for (int i = 0; i < 480; i++) // the game-over screen lasts about 50 frames
            {
                // Each pass adds 25 runs and a show, 12000 runs in all. That covers the death, the
                // game-over screen and the move to NewHighScore, and each of them is captured in
                // some show.
                commands.Add("run 25");
                commands.Add("show");
            }
            // The name is typed and saved in the NewHighScore scene that the loop reached. Return
            // is then pressed back in the menu before the final show.
            commands.AddRange(new[] { "type ANNA", "click Save", "run 2", "press Return", "run 2", "show" });
            HostRun r = HostRun.Start(HostRun.Prefs("i MaxLevel 11"), commands.ToArray());
            List<string> dead = r.Shows.First(s => s.Contains("mode: Dead"));
            Assert.True(Drew(dead, "texture", "gameover"));
            Assert.Contains("sound: play WIND", dead);
            // The score of 2 comes from the gold at (8,10) and is carried into the new-high-score
            // screen.
            Assert.Contains(r.Shows, s => s.Contains("scene: NewHighScore") && s.Contains("text: NewHighScore: 2"));
            List<string> menu = r.Shows.Last();
            Assert.Contains("scene: Menu", menu);
            Assert.Contains("pref: 0HScore: 2", menu);
            Assert.Contains("pref: 0HScoreName: \"ANNA\"", menu);
            Assert.Contains("pref: 1HScore: 0", menu); // Return in the menu adds no second entry
        }

        [Fact]
        public void Pause_EscapeAndQuitPanel_NoResumes_YesEnds_ExitGoesToMenu()
        {
            HostRun r = HostRun.Start(HostRun.Prefs(), Script(Level1, new[] {
                "press Escape", "run 2", "show", "hold RightArrow", "run 30", "show",
                "click No", "run 30", "show", "release RightArrow",
                "click Quit", "run 1", "show", "click Yes", "run 1", "show", "run 60", "show",
                "click Start", "run 30", "click Exit", "run 3", "show" }));
            // Escape pauses the game and shows No. While the game is paused, the held RightArrow
            // leaves the wizard at x 3 in Shows[1].
            Assert.Contains("mode: Paused", r.Shows[0]);
            Assert.Contains("button: No: \"No\" interactable=true", r.Shows[0]);
            Assert.Equal(3f, HostRun.Sprite(r.Shows[1], "Wizard(Clone)")[0]);
            // Clicking No resumes play, and the key that is still held walks him past column 3.
            Assert.Contains("mode: Playing", r.Shows[2]);
            Assert.True(HostRun.Sprite(r.Shows[2], "Wizard(Clone)")[0] > 3f);
            Assert.Contains("mode: Paused", r.Shows[3]);
            Assert.Contains("button: Yes: \"Yes\" interactable=true", r.Shows[3]);
            // Quit then Yes ends the run as Dead, and 60 runs later the menu is back. Exit clicked
            // during a new run also leads straight to the menu.
            Assert.Contains("mode: Dead", r.Shows[4]);
            Assert.Contains("scene: Menu", r.Shows[5]);
            Assert.Contains("scene: Menu", r.Shows[6]);
        }

        [Fact]
        public void Settings_ShowsSaved_SaveWrites_GameReadsThem()
        {
            // The saved state: low graphics, zoom 2, music on, sound effects off, and the joystick
            // in follow mode with the left stick disabled.
            string prefs = HostRun.Prefs("i GfxNew 0", "i Zoom 2", "i MusicOn 1", "i Soundfx 0", "i VJFollow 1", "i VJRight 0", "i JoyEnabled 0");
            HostRun r = HostRun.Start(prefs, "run 60", "click Settings", "run 2", "show",
                "toggle High on", "slider ZoomSlider 40000", "toggle VJLeft on", "toggle SoundFxCheck on", "click Save", "run 2", "show",
                "click Settings", "run 2", "hold Escape", "run 5", "show");
            // The settings screen opens with every control set from these prefs.
            List<string> shown = r.Shows[0];
            Assert.Contains("toggle: Low: on interactable=true", shown);
            Assert.Contains("toggle: High: off interactable=true", shown);
            Assert.Contains("slider: ZoomSlider: 2 interactable=true", shown);
            Assert.Contains("toggle: VJFollow: on interactable=true", shown);
            Assert.Contains("toggle: SoundFxCheck: off interactable=true", shown);
            Assert.Contains("toggle: MusicOnCheck: on interactable=true", shown);
            // Save writes the new choices and returns to the menu. High sets GfxNew 1, the
            // slider's 40000 is stored as Zoom 4, VJLeft gives JoyEnabled 1 with VJRight and
            // VJFollow at 0, and SoundFxCheck sets Soundfx 1.
            List<string> saved = r.Shows[1];
            Assert.Contains("scene: Menu", saved);
            foreach (string pref in new[] { "GfxNew: 1", "Zoom: 4", "JoyEnabled: 1", "VJRight: 0", "VJFollow: 0", "Soundfx: 1", "MusicOn: 1" })
            {
                Assert.Contains("pref: " + pref, saved);
            }
            // A held Escape goes back to the menu once, and does not go on to quit there.
            Assert.Contains("scene: Menu", r.Shows[2]);
            Assert.DoesNotContain("quit: requested", r.Output);

            // A new run reads them: the left stick (lower left square) walks the wizard left.
            HostRun played = HostRun.Start(prefs, Script(Level1, new[] { "touch 10 120", "run 20", "show" }));
            Assert.True(HostRun.Sprite(played.Shows[0], "Wizard(Clone)")[0] < 3f);
            Assert.Contains("camera: LightCamera: on", played.Shows[0]);
            // Low graphics play without the light camera.
            HostRun low = HostRun.Start(HostRun.Prefs("i GfxNew 0"), Script(Level1, new[] { "show" }));
            Assert.Contains("camera: LightCamera: off", low.Shows[0]);
        }

        [Fact]
        public void HighScoreScene_TenEntriesAndReset()
        {
            // Only slot 0 is saved, and the scene fills the other nine slots as UNK with 0.
            HostRun r = HostRun.Start(HostRun.Prefs("i 0HScore 50", "s 0HScoreName BOB", "i 0HScoreDifficulty 0"),
                "run 60", "click Settings", "run 2", "click HighScore", "run 2", "show", "click Reset", "run 1", "show");
            List<string> table = r.Shows[0];
            Assert.Contains("scene: HighScore", table);
            Assert.Equal(10, table.Count(l => l.StartsWith("text: HighScore")));
            Assert.Contains("text: HighScore1: 1) BOB = 50", table);
            Assert.Contains("text: HighScore10: 10) UNK = 0", table);
            Assert.Contains("text: LastScore: 0", table);
            // Reset empties the table and writes 0 back into the saved slot.
            Assert.Contains("text: HighScore1: 1) UNK = 0", r.Shows[1]);
            Assert.Contains("pref: 0HScore: 0", r.Shows[1]);
        }

        [Fact]
        public void ScreenFrame_RebuildsOnATurn()
        {
            // A "screen 480 800" command turns the display to portrait, and two runs let the frame
            // rebuild before the show.
            HostRun r = HostRun.Start(HostRun.Prefs(), Script(Level1, new[] { "show", "screen 480 800", "run 2", "show" }));
            // The info panel: a full-height column at the right in landscape, a full-width band at the bottom in portrait.
            Assert.Contains(r.Shows[0], l => l.StartsWith("overlay: GUIInfo: ") && l.EndsWith(" 0 144 480"));
            Assert.Contains("screen: 480 800 Portrait", r.Shows[1]);
            Assert.Contains("overlay: GUIInfo: 0 0 480 144", r.Shows[1]);
        }

        [Fact]
        public void OneShotSound_RemovesItselfWhenItsClipEnds()
        {
            // Three runs after Start, the level-start clip plays on a OneShot object. Seventy runs
            // later the clip has ended and no oneshot line is left.
            HostRun r = HostRun.Start(HostRun.Prefs(), "run 60", "click Start", "run 3", "show", "run 70", "show");
            Assert.Contains("oneshot: OneShot: LevelStart playing", r.Shows[0]);
            Assert.Contains("scene: Level1", r.Shows[1]);
            Assert.DoesNotContain(r.Shows[1], l => l.StartsWith("oneshot:"));
        }

        [Fact]
        public void Music_PlaysOnlyWhenOn()
        {
            // The music toggle takes effect as soon as it changes, with no Save: on starts the
            // music and off stops it.
            HostRun r = HostRun.Start(HostRun.Prefs("i MusicOn 0"), "run 60", "show", "click Settings", "run 2",
                "toggle MusicOnCheck on", "show", "toggle MusicOnCheck off", "show");
            Assert.DoesNotContain("sound: play Music", r.Shows[0]);
            Assert.Contains("sound: play Music", r.Shows[1]);
            Assert.Contains("sound: stop Music", r.Shows[2]);
        }
    }
}
