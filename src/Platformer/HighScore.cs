/*
 * Shows a ten-entry high score table saved in PlayerPrefs and lets the player reset it. Each slot
 * lives under keys made of the slot number 0–9 followed by "HScore", "HScoreName" or
 * "HScoreDifficulty". GetScore reads one slot, ResetHighScore overwrites all ten, and the
 * constructor and Refresh rebuild the display strings in Scores from them. LoadContent must run
 * before Draw, because Draw and SetFontSize use the fonts and border textures it loads. Draw
 * frames the screen with border tiles and writes the title, the entries and the Exit and Reset
 * labels. Update turns a click in the bottom band into SelectedItem and, on the right half, resets
 * the table.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XmasWizard;
using UnityEngine;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Color = Microsoft.Xna.Framework.Graphics.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;

namespace Platformer
{
    public class HighScore
    {
        // Static to find position after dialog has closed
        public static Vector2 screenpos;
        public Microsoft.Xna.Framework.Rectangle ScrollScreen;

        /// <summary>
        /// One display string per slot in the form "name score", in slot order 0–9. Refresh swaps
        /// in a new list, so a reference taken earlier keeps the old entries.
        /// </summary>
        public List<string> Scores;
        /// <summary>
        /// Slot number of the entry at the same position in Scores, filled 0–9 alongside it.
        /// </summary>
        public List<int> ScoreIndexes;

        private SpriteFont _hudFont;
        private SpriteFont _hudFontTitle;
        private Texture2D _gameScreenL;
        private Texture2D _gameScreenR;
        private Texture2D _gameScreenTL;
        private Texture2D _gameScreenTR;
        private Texture2D _gameScreenT;
        private Texture2D _gameScreenBL;
        private Texture2D _gameScreenBR;
        private Texture2D _gameScreenB;
        private Texture2D _cursor;
        /// <summary>
        /// Frame counter stepped by DrawSettings and wrapped from 21 back to 0.
        /// </summary>
        private int _blink;
        /// <summary>
        /// Set by Update from the last click: 0 outside the bottom band, 1 for its left half, 2 for
        /// its right half.
        /// </summary>
        public int SelectedItem = 1;
        public int SelectedItemY = 1;
        public int SelectedLevel = 1;

        /// <summary>
        /// Reads the ten saved slots at construction, so Scores is ready before LoadContent. A slot
        /// that was never saved shows as "UNK 0".
        /// </summary>
        public HighScore()
        {
            ScoreIndexes = new List<int>();
            Scores = new List<string>();
            for (int index = 0; index < 10; index++)
            {
                string name = string.Empty;
                int score = 0;
                int difficulty;
                GetScore(index, out name, out score, out difficulty);
                Scores.Add(name + " " + score);

                ScoreIndexes.Add(index);
            }
        }

        /// <summary>
        /// Side length in pixels of each border tile, equal to tile size times scale. Draw
        /// recomputes it every frame so a scale change takes effect, and DrawSettings and Update
        /// lay out text and click areas from it.
        /// </summary>
        public static int borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
        /// <summary>
        /// Width kept free at the right edge. The right border pieces are moved in by this amount
        /// and the top and bottom edges are shortened by it.
        /// </summary>
        public static int rightInfoSize = 0;
        public void LoadContent(ContentManager content)
        {
            _gameScreenTL = content.Load<Texture2D>("MainScreen/mainscreentopleft");
            _gameScreenTR = content.Load<Texture2D>("MainScreen/mainscreentopright");
            _gameScreenBL = content.Load<Texture2D>("MainScreen/mainscreenbottomleft");
            _gameScreenBR = content.Load<Texture2D>("MainScreen/mainscreenbottomright");
            _gameScreenL = content.Load<Texture2D>("MainScreen/mainscreenleft");
            _gameScreenR = content.Load<Texture2D>("MainScreen/mainscreenright");
            _gameScreenB = content.Load<Texture2D>("MainScreen/mainscreenbottom");
            _gameScreenT = content.Load<Texture2D>("MainScreen/mainscreentop");
            _cursor = content.Load<Texture2D>("MainScreen/Cursor");

            
            // Both fonts are loaded from the same asset; SetFontSize then assigns their sizes.
            _hudFont = content.Load<SpriteFont>("Fonts/Hud");
            _hudFontTitle = content.Load<SpriteFont>("Fonts/Hud");
            SetFontSize();
        }

        /// <summary>
        /// Sizes the body font to a twentieth of the shorter screen side and the title font to 1.5
        /// times that. On a 1280x720 screen this gives 36 and 54. Draw calls it again every frame,
        /// so a resize or rotation is picked up.
        /// </summary>
        private void SetFontSize()
        {
            int fsize = 10;
            if (Screen.height < Screen.width)
            {
                fsize = Screen.height / 20;
            }
            else
            {
                fsize = Screen.width / 20;
            }
            _hudFont.Size = fsize;
            _hudFontTitle.Size = (int)(fsize * 1.5);
        }

        /// <summary>
        /// Draws the eight border pieces around the screen edge, then the table text. Each piece is
        /// cut from its texture by a source rectangle the size of the area it covers: corners are
        /// borderSize squares, top and bottom span horizontalSize, and left and right span
        /// verticalSize.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            SetFontSize();
            borderSize = (int)(GameScreen.tileSize * GameScreen.scale);

            GraphicsDevice graphics = batch.GraphicsDevice;

            batch.Begin();


            // Example: an 800x600 screen with borderSize 32 and rightInfoSize 0 gives rightPos
            // 768, horizontalSize 736, bottomPos 568 and verticalSize 536.
            int borderSizeX = borderSize;
            int rightPos = Screen.width - borderSize - rightInfoSize;
            int horizontalSize = Screen.width - (borderSize * 2) - rightInfoSize;

            int borderSizeY = borderSize;
            int bottomPos = Screen.height - (borderSize);
            int verticalSize = Screen.height - (borderSize * 2);

            batch.Draw(_gameScreenTL, new Vector2(0, 0), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);
            batch.Draw(_gameScreenTL, new Vector2(0, 0), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);
            batch.Draw(_gameScreenBL, new Vector2(0, bottomPos), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);

            batch.Draw(_gameScreenTR, new Vector2(rightPos, 0), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);
            batch.Draw(_gameScreenBR, new Vector2(rightPos, bottomPos), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);

            batch.Draw(_gameScreenT, new Vector2(borderSizeX, 0), new Microsoft.Xna.Framework.Rectangle(0, 0, horizontalSize, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);
            batch.Draw(_gameScreenB, new Vector2(borderSizeX, bottomPos), new Microsoft.Xna.Framework.Rectangle(0, 0, horizontalSize, borderSizeY), Color.White, 0, new Vector2(0, 0), 0f, SpriteEffects.None, 0);

            batch.Draw(_gameScreenL, new Vector2(0, borderSizeY), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, verticalSize), Color.White, 0, new Vector2(0, 0), 0, SpriteEffects.None, 0);
            batch.Draw(_gameScreenR, new Vector2(rightPos, borderSizeY), new Microsoft.Xna.Framework.Rectangle(0, 0, borderSizeX, verticalSize), Color.White, 0, new Vector2(0, 0), 0, SpriteEffects.None, 0);

            DrawSettings(batch);

        }

        /// <summary>
        /// Places the title half a border in from the inner top-left corner. Each entry goes below
        /// it on rows spaced a seventeenth of the screen height apart.
        /// </summary>
        private void DrawSettings(SpriteBatch batch)
        {
            _blink++;
            if (_blink > 20)
            {
                _blink = 0;
            }
            Vector2 pos = new Vector2(borderSize, borderSize);
            Vector2 middle = new Vector2((Screen.width / 2f), Screen.height / 2f);
            Color color = Color.Yellow;
            Color colorSelected = Color.Blue;

            DrawShadowedString(batch, _hudFontTitle, "High Score Table" , Vector2.Add(pos, new Vector2(borderSize / 2, 0)), color);


            int index = 1;
            int ypos = 0;
            int xpos = 0;
            // With a screen height of 680, spacing is 40. The first entry lands 80 below pos, the
            // tenth 440 below it, and the option labels sit at y 560.
            int spacing = Screen.height / 17;
            foreach (string score in Scores)
            {
                // Only entries past the tenth would move to a second column at mid-screen. With
                // the ten slots that Refresh fills, every entry stays in the first column.
                if (index > 10)
                {
                    ypos = (index - 10 +1 )* spacing;
                    xpos = Screen.width / 2;
                }
                else
                {
                    ypos = (index + 1) * spacing;
                    xpos = borderSize;
                }


                DrawShadowedString(batch, _hudFont, score, Vector2.Add(pos, new Vector2(xpos, ypos)), color);
                index++;
            }
            // The option labels use absolute positions rather than offsets from pos: Exit sits
            // near the left border and Reset five border widths in from the right edge.
            int optionsY = 14*spacing;
            DrawShadowedString(batch, _hudFontTitle, "Exit", new Vector2((int)(borderSize*1.5), optionsY), color);
            DrawShadowedString(batch, _hudFontTitle, "Reset", new Vector2(Screen.width-(borderSize*5), optionsY), color);
        }

        /// <summary>
        /// Draws the text twice: first in dark goldenrod, 1.5 pixels down and to the right, then in
        /// the given colour on top. Swapping the two calls would cover the text with its shadow.
        /// </summary>
        private void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            batch.DrawString(font, value, position + new Vector2(1.5f, 1.5f), Color.DarkGoldenrod);
            batch.DrawString(font, value, position, color);
        }

        /// <summary>
        /// Reacts only on the frame the left button goes down. The input system counts mouse y up
        /// from the bottom of the screen, so y is flipped to count down from the top, matching the
        /// drawing code. The active band is the bottom three border heights: its right half selects
        /// Reset and clears the table immediately, its left half selects Exit, and any other click
        /// sets 0.
        /// </summary>
        public void Update(GraphicsDevice device)
        {
            if (Input.GetMouseButtonDown(0))
            {
                int mousex = (int)Input.mousePosition.x;
                int mousey = Screen.height - (int)Input.mousePosition.y;
                // With a screen height of 600 and borderSize 32, the band starts at y 504.
                int optionsY = Screen.height - (borderSize * 3);
                if (mousex > Screen.width / 2 && mousey >= optionsY)
                {
                    SelectedItem = 2;
                    ResetHighScore();
                }
                else if (mousey >= optionsY)
                {
                    SelectedItem = 1;
                }
                else
                {
                    SelectedItem = 0;
                }
            }

        }


        /// <summary>
        /// Returns "UNK", 0 and 0 when the slot has never been saved. Only the score key is
        /// checked; the name and difficulty keys are read without their own check.
        /// </summary>
        private void GetScore(int index, out string name, out int score, out int difficulty)
        {
            score = 0;
            difficulty = 0;
            name = "UNK";
            if (PlayerPrefs.HasKey(index + "HScore"))
            {
                score = PlayerPrefs.GetInt(index + "HScore");
                difficulty = PlayerPrefs.GetInt(index + "HScoreDifficulty");
                name = PlayerPrefs.GetString(index + "HScoreName");
            }
        }

        /// <summary>
        /// Returns true for a positive score if any of the ten slots is unsaved or holds a lower
        /// score; it does not search for the lowest slot. A score of 0 or less never qualifies.
        /// After ResetHighScore every slot holds 0, so any positive score counts.
        /// </summary>
        public bool IsNewHighScore(int score, int difficulty)
        {
            if (score <= 0)
            {
                return false;
            }
            for (int index = 0; index < 10; index++)
            {
                if (PlayerPrefs.HasKey(index + "HScore"))
                {
                    if (PlayerPrefs.GetInt(index + "HScore") < score)
                    {
                        return true;
                    }

                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes "UNK", 0 and 0 into all ten slots, so HasKey is true for each of them afterwards.
        /// Refresh then rebuilds Scores to match.
        /// </summary>
        public void ResetHighScore()
        {
            for (int index = 0; index < 10; index++)
            {
                PlayerPrefs.SetString(index + "HScoreName", "UNK");
                PlayerPrefs.SetInt(index + "HScore", 0);
                PlayerPrefs.SetInt(index + "HScoreDifficulty", 0);
            }
            Refresh();
        }

        /// <summary>
        /// Rebuilds Scores and ScoreIndexes from storage in slot order, replacing both lists. Call
        /// it after anything writes the slots.
        /// </summary>
        public void Refresh()
        {
            ScoreIndexes = new List<int>();
            Scores = new List<string>();
            for (int index = 0; index < 10; index++)
            {
                string name = string.Empty;
                int score = 0;
                int difficulty;
                GetScore(index, out name, out score, out difficulty);
                Scores.Add(name + " " + score);

                ScoreIndexes.Add(index);
            }

        }
    }
}
