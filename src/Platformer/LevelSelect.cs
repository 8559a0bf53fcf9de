/*
 * Runs a level-select menu of twenty entries in two columns of ten, each entry covering a block of
 * ten levels, with START and Settings buttons below them. Draw paints a border of stretched edge
 * and corner textures and then calls DrawSettings for the text. Update turns arrow keys, mouse
 * clicks and the space key into a new SelectedItem and SelectedLevel, using the same row and
 * column arithmetic as drawing so that hits line up with labels. Progress comes from the
 * PlayerPrefs keys MaxLevel and Stars: GetMaxLevel decides which entries are grey, GetStars
 * supplies per-level digits summed into a grade, and SetMaxLevel writes both keys. LoadContent has
 * to run before Draw, because the fonts and textures it loads are used there.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    public class LevelSelect
    {
        public static Vector2 screenpos;

        public Rectangle ScrollScreen;

        /// <summary>
        /// Parallel to SettingsValue by index; the drawing and hit-test loops read only
        /// SettingsName, and its Count also fixes the START and Settings item numbers.
        /// </summary>
        public List<string> SettingsName = new List<string>();
        public List<int> SettingsValue = new List<int>();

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
        private ContentManager _content;

        public int fontSize = 10;
        /// <summary>
        /// Item numbers 1 to 20 are the list entries, Count + 1 (21) is START and Count + 2 (22) is
        /// Settings.
        /// </summary>
        public int SelectedItem = 1;
        public int SelectedItemY = 1;
        /// <summary>
        /// Holds the first level index of the chosen block, (item - 1) * 10, so entry 1 gives 0 and
        /// entry 2 gives 10; DrawSettings paints blue the entry whose counter equals it.
        /// </summary>
        public int SelectedLevel = 1;
        private string Stars = new string(' ', 200);

        /// <summary>
        /// Fills twenty entries in groups of five; the layout splits columns at item 10 and reads
        /// star digits up to index 199, so both depend on this count of twenty.
        /// </summary>
        public LevelSelect()
        {
            this.SettingsValue = new List<int>();
            this.SettingsName = new List<string>();

            this.SettingsName.Add("Level 1"); //1
            this.SettingsValue.Add(1);
            this.SettingsName.Add("Level 2");
            this.SettingsValue.Add(2);
            this.SettingsName.Add("Level 3");
            this.SettingsValue.Add(3);
            this.SettingsName.Add("Level 4");
            this.SettingsValue.Add(4);
            this.SettingsName.Add("Level 5");
            this.SettingsValue.Add(5);

            this.SettingsName.Add("Level 6"); //2
            this.SettingsValue.Add(6);
            this.SettingsName.Add("Level 7");
            this.SettingsValue.Add(7);
            this.SettingsName.Add("Level 8");
            this.SettingsValue.Add(8);
            this.SettingsName.Add("Level 9");
            this.SettingsValue.Add(9);
            this.SettingsName.Add("Level 10");
            this.SettingsValue.Add(10);

            this.SettingsName.Add("Level 11"); //3
            this.SettingsValue.Add(11);
            this.SettingsName.Add("Level 12");
            this.SettingsValue.Add(12);
            this.SettingsName.Add("Level 13");
            this.SettingsValue.Add(13);
            this.SettingsName.Add("Level 14");
            this.SettingsValue.Add(14);
            this.SettingsName.Add("Level 15");
            this.SettingsValue.Add(15);

            this.SettingsName.Add("Level 16"); //4
            this.SettingsValue.Add(16);
            this.SettingsName.Add("Level 17");
            this.SettingsValue.Add(17);
            this.SettingsName.Add("Level 18");
            this.SettingsValue.Add(18);
            this.SettingsName.Add("Level 19");
            this.SettingsValue.Add(19);
            this.SettingsName.Add("Level 20");
            this.SettingsValue.Add(20);
        }
        /// <summary>
        /// Width of the frame in pixels, taken from the tile size times the scale; Draw recomputes
        /// it each frame so a later change in scale takes effect.
        /// </summary>
        public static int borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
        /// <summary>
        /// Extra space kept free at the right edge; at zero, the right border sits flush against
        /// the screen edge.
        /// </summary>
        public static int rightInfoSize = 0;

        public void LoadContent(ContentManager content)
        {
            this._content = content;

            this._gameScreenTL = content.Load<Texture2D>("MainScreen/mainscreentopleft");
            this._gameScreenTR = content.Load<Texture2D>("MainScreen/mainscreentopright");
            this._gameScreenBL = content.Load<Texture2D>("MainScreen/mainscreenbottomleft");
            this._gameScreenBR = content.Load<Texture2D>("MainScreen/mainscreenbottomright");

            this._gameScreenL = content.Load<Texture2D>("MainScreen/mainscreenleft");
            this._gameScreenR = content.Load<Texture2D>("MainScreen/mainscreenright");
            this._gameScreenB = content.Load<Texture2D>("MainScreen/mainscreenbottom");
            this._gameScreenT = content.Load<Texture2D>("MainScreen/mainscreentop");

            this._cursor = content.Load<Texture2D>("MainScreen/Cursor");

            this._hudFont = content.Load<SpriteFont>("Fonts/Hud");
            this._hudFontTitle = content.Load<SpriteFont>("Fonts/Hud");

        }

        /// <summary>
        /// Sizes fonts from the shorter screen side: at 1280x720, fs = 720 / 20 = 36 and the title
        /// becomes 54, while a portrait 720x1280 screen gives 36 and a title of (int)(36 * 1.2) =
        /// 43.
        /// </summary>
        private void SetFontSize()
        {
            int fs = 10;

            if(UnityEngine.Screen.height < UnityEngine.Screen.width)
            {
              fs = UnityEngine.Screen.height / 20;
              _hudFont.Size = fs;
              _hudFontTitle.Size = (int)(fs * 1.5);
            } 
            else
            {
              fs = UnityEngine.Screen.width / 20;
              _hudFont.Size = fs;
              _hudFontTitle.Size = (int)(fs * 1.2);
            }

        }

        /// <summary>
        /// Runs once per frame; it sets the font sizes and border size first, because both the
        /// frame and DrawSettings read them.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {

            this.SetFontSize();
            borderSize = (int)(GameScreen.tileSize * GameScreen.scale);

            GraphicsDevice device = batch.GraphicsDevice;
            batch.Begin();
            // Game Screen Menu Border
            int leftPos = borderSize;
            // Example at 1280x720 with borderSize 32: rightPos 1248, horizontalSize 1216,
            // bottomPos 688 and verticalSize 656, so the edges fill exactly the space between the
            // corners.
            int rightPos = UnityEngine.Screen.width - borderSize - rightInfoSize;

            int horizontalSize = UnityEngine.Screen.width - (borderSize * 2) - rightInfoSize;
            int topPos = (borderSize);
            int bottomPos = UnityEngine.Screen.height - borderSize;
            int verticalSize = UnityEngine.Screen.height - borderSize * 2;
            // Top Left Corner 
            batch.Draw(this._gameScreenTL,
                new Vector2(0f, 0f),
                new Rectangle(0, 0, leftPos, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            // Top Left Corner 
            batch.Draw(this._gameScreenTL,
                new Vector2(0f, 0f),
                new Rectangle(0, 0, leftPos, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);

            // Bottom Left Corner 
            batch.Draw(this._gameScreenBL,
                new Vector2(0f, bottomPos),
                new Rectangle(0, 0, leftPos, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            // Top Right Corner 
            batch.Draw(this._gameScreenTR,
                new Vector2(rightPos, 0f),
                new Rectangle(0, 0, leftPos, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            // Bottom Right Corner 
            batch.Draw(this._gameScreenBR,
                new Vector2(rightPos, bottomPos),
                new Rectangle(0, 0, leftPos, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);

            // Top line
            batch.Draw(this._gameScreenT,
                new Vector2(leftPos, 0f),
                new Rectangle(0, 0, horizontalSize, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            // Bottom edge, as wide as the top edge and starting at bottomPos.
            batch.Draw(this._gameScreenB,
                new Vector2(leftPos, bottomPos),
                new Rectangle(0, 0, horizontalSize, topPos), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            // Left and right edges are one border wide and span verticalSize between the top and
            // bottom corners.
            batch.Draw(this._gameScreenL,
                new Vector2(0f, topPos),
                new Rectangle(0, 0, leftPos, verticalSize), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);
            batch.Draw(this._gameScreenR,
                new Vector2(rightPos, topPos),
                new Rectangle(0, 0, leftPos, verticalSize), Color.White, 0f,
                new Vector2(0, 0), 0.0f, SpriteEffects.None, 0f);

            // Text is drawn after the frame so it sits above it in the same batch.
            this.DrawSettings(batch);
        }

        /// <summary>
        /// Frame counter shared by every blinking label; it cycles 0 to 20, so a selected label
        /// shows black for ten frames and white for eleven.
        /// </summary>
        int _blink = 0;
        private void DrawSettings(SpriteBatch batch)
        {

          _blink++;
          if(_blink > 20)
            _blink=0;

            // Every list entry and the title are offset by one border in both axes, which is why
            // Update adds borderSize to its row bounds.
            Vector2 startposition = new Vector2((float)borderSize , (float)borderSize);

            Vector2 center = new Vector2((float)UnityEngine.Screen.width/2, (float)UnityEngine.Screen.height/2);
            Color lockedColor = Color.Gray;
            Color normalColor = Color.Yellow;
            Color selectedColor = Color.Blue;

            this.DrawShadowedString(batch, _hudFontTitle, "Welcome to the Wizards Maze 2",
              Vector2.Add(startposition, new Vector2(borderSize/2, 0f)), normalColor);


            // Get the highest level
            int mlevel = GetMaxLevel();

            int ii = 1;
            // Get the stars
            string stars = this.GetStars();
            int counter;
            int starSum;
            int position;
            int startx;

            // One row is a seventeenth of the screen height; list rows start at row 2, so the
            // tenth entry sits on row 11 and the buttons on row 14.
            int lineItemH = (UnityEngine.Screen.height / 17);

            foreach (string item in this.SettingsName)
            {
                string line = item;

                // Entries 11 to 20 reuse the rows of entries 1 to 10: entry 11 gives (11 - 10 + 1)
                // = 2 rows, the same as entry 1, and after the offset its x is width / 2.
                if (ii > 10)
                {
                    position = ((ii - 10 + 1) * lineItemH);
                    startx = (UnityEngine.Screen.width / 2) - borderSize;
                }
                else
                {
                    position = ((ii + 1) * lineItemH);
                    startx = borderSize;
                }

                // Entry ii covers star indices (ii - 1) * 10 to (ii - 1) * 10 + 9, so entry 20
                // reads 190 to 199 and the string needs at least 200 characters.
                counter = (ii - 1) * 10;
                starSum = 0;
                for (int i = counter; i < counter + 10; i++)
                {
                    int starDigit = 0;
                    // A non-digit character such as the default space fails to parse, and the out
                    // value is then 0, so it adds nothing.
                    int.TryParse(stars.Substring(i, 1), out starDigit);
                    starSum = starSum + starDigit;

                }
                // Grade from the ten digits: 1-9 gives (C), 10-19 (B), 20-26 (A) and 27 or more
                // (*); a sum of 0 adds no suffix, so ten threes (30) show (*).
                if (starSum > 0 && starSum < 10)
                {
                    line = line + " (C)";
                }
                else if (starSum >= 10 && starSum < 20)
                {
                    line = line + " (B)";
                }
                else if (starSum >= 20 && starSum < 27)
                {
                    line = line + " (A)";
                }
                else if (starSum >= 27)
                {
                    line = line + " (*)";
                }

                // Colour precedence: blinking selection first, then the chosen block in blue, then
                // locked grey, then yellow.
                if (this.SelectedItem == ii)
                {
                  if(_blink > 10)
                    this.DrawShadowedString(batch, _hudFont, line,
                        Vector2.Add(startposition, new Vector2(startx, position)), Color.Black);
                  else
                    this.DrawShadowedString(batch, _hudFont, line,
                        Vector2.Add(startposition, new Vector2(startx, position)), Color.White);
                }
                else if(counter == this.SelectedLevel)
                {
                    // counter is the block's first level index, so with SelectedLevel 10 the
                    // second entry is the one drawn blue.
                    this.DrawShadowedString(batch, _hudFont, line,
                        Vector2.Add(startposition, new Vector2(startx, position)), selectedColor);

                }
                else if (counter > mlevel && counter <= 200)
                {
                    // An entry is grey when its first level index exceeds the stored maximum: with
                    // a maximum of 15, entry 2 (counter 10) is yellow and entry 3 (counter 20) is
                    // grey.
                    this.DrawShadowedString(batch, _hudFont, line,
                        Vector2.Add(startposition, new Vector2(startx, position)), lockedColor);

                }
                else
                {
                    this.DrawShadowedString(batch, _hudFont, line,
                        Vector2.Add(startposition, new Vector2(startx, position)), normalColor);

                }
                ii++;
            }
            // START is placed in absolute screen coordinates, not offset by startposition, at 1.5
            // borders from the left on row 14.
            if (this.SelectedItem == this.SettingsName.Count + 1)
            {
                if (_blink > 10)
                {
                    position = (14 * lineItemH)  ;
                    this.DrawShadowedString(batch, _hudFontTitle, "START",
                      new Vector2((int)(borderSize*1.5), position), Color.Black);
                }
                else
                {
                    position = (14 * lineItemH);
                    this.DrawShadowedString(batch, _hudFontTitle, "START",
                      new Vector2((int)(borderSize *1.5), position), Color.White);
                }
            }
            else
            {
                position = (14 * lineItemH);
                this.DrawShadowedString(batch, _hudFontTitle, "START",
                    new Vector2((int)(borderSize *1.5), position), normalColor);
            }


            // Settings shares START's row and is anchored five borders in from the right edge of
            // the screen.
            if (this.SelectedItem == this.SettingsName.Count + 2)
            {
              if(_blink > 10)
                {
                    position = (14 * lineItemH);
                    this.DrawShadowedString(batch, _hudFontTitle, "Settings",
                      new Vector2(UnityEngine.Screen.width-(borderSize*5), position), Color.Black);
                }
                else
                {
                   position = (14 * lineItemH);
                    this.DrawShadowedString(batch, _hudFontTitle, "Settings",
                      new Vector2(UnityEngine.Screen.width-(borderSize*5), position), Color.White);
                }
            }
            else
            {
              position = (14 * lineItemH);
                this.DrawShadowedString(batch, _hudFontTitle, "Settings",
                    new Vector2(UnityEngine.Screen.width-(borderSize*5), position), normalColor);
            }
        }

        /// <summary>
        /// Draws a dark goldenrod copy 1.5 pixels down and right first, so the coloured text
        /// painted second lands on top of it.
        /// </summary>
        private void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            batch.DrawString(font, value, position + new Vector2(1.5f, 1.5f), Color.DarkGoldenrod);
            batch.DrawString(font, value, position, color);
        }


        /// <summary>
        /// Selection changes only on input events in this frame; nothing here draws, so Draw shows
        /// the result on the next call.
        /// </summary>
        public void Update(GraphicsDevice device)
        {
          int mlevel = GetMaxLevel();
          int lineItemH = (UnityEngine.Screen.height / 17);

          // The arrows only switch columns, to the top entry of the other column; they do not move
          // within a column.
          if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.RightArrow))
            {
              if (this.SelectedItem <= 10)
                this.SelectedItem = 11;
            }
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.LeftArrow))
            {
              if (this.SelectedItem > 10)
                this.SelectedItem = 1;
            }

          // Space uses the current mouse position too, so it acts like a click wherever the
          // pointer rests.
          if(UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
            {
            int mouseX = (int)UnityEngine.Input.mousePosition.x;
            // Unity reports mouse y from the bottom, so it is flipped to the top-down y used by
            // drawing.
            int mouseY = UnityEngine.Screen.height - (int)UnityEngine.Input.mousePosition.y;

            int ii = 1;
            int position = 0;
            int startx = 0;

            foreach (string item in this.SettingsName)
            {
              // Each entry's hit band runs from its drawn row to the next row, strict at both
              // ends, so a click exactly on a boundary selects nothing from the list.
              int ypos = ((ii+1) * lineItemH)+borderSize;
              int yposNext = ((ii + 2) * lineItemH) + borderSize;

                if (ii > 10)
                {
                ypos = ((ii - 10 + 1) * lineItemH) + borderSize;
                yposNext = ((ii - 10 + 2) * lineItemH) + borderSize;
                startx = (UnityEngine.Screen.width / 2) ;
              }
              else 
                startx = borderSize;


              if(mouseY > ypos && mouseY < yposNext){
                  // Both columns share a band, so the half of the screen picks the entry: the
                  // right half only matches items 11 to 20.
                  if( (ii > 10 && mouseX > (UnityEngine.Screen.width/2))  || ( ii <= 10 && mouseX <=(UnityEngine.Screen.width/2) ) ){
                      this.SelectedItem = ii;
                      break;
                    }
                  }
                  ii++;
                }

                // LEVEL & START
                if (this.SelectedItem >= 1 && (this.SelectedItem - 1) * 10 + 1 <= mlevel)
                {
                    // Set only when the block's first level (item - 1) * 10 + 1 is within the
                    // maximum: with a maximum of 15, item 2 (11) is accepted and item 3 (21) is
                    // not; START (21) gives 201, above the 200 clamp, so it never changes
                    // SelectedLevel.
                    this.SelectedLevel = (this.SelectedItem - 1) * 10;

                }
                position = (14 * lineItemH); 

              // Any click at or below row 14 overrides the list hit, choosing Settings on the
              // right half and START on the left.
              if(mouseY >= position)
              {
                if(mouseX > (UnityEngine.Screen.width/2f))
                {
                    this.SelectedItem = this.SettingsName.Count + 2; // TO SETTING PAGE
                }
                else if(mouseY >= position)
                {
                    this.SelectedItem = this.SettingsName.Count + 1; // TO START
                }
              }
            }
        }
        /// <summary>
        /// Returns 1 when no MaxLevel key exists yet.
        /// </summary>
        public int GetMaxLevel()
        {
            int maxlevel = 1;
            if (UnityEngine.PlayerPrefs.HasKey("MaxLevel"))
            {
                maxlevel = UnityEngine.PlayerPrefs.GetInt("MaxLevel");
            }
            // Only negative stored values are reset to 1, so a stored zero is returned as it is.
            // Values above 200 are clamped to 200: the list's twenty items count ten levels each.
            if (maxlevel < 0)
                maxlevel = 1;
            //player level
            if (maxlevel > 200)
                maxlevel = 200;

            return maxlevel;

        }

        /// <summary>
        /// With no saved string, returns 200 spaces, which DrawSettings reads as zero stars for
        /// every level.
        /// </summary>
        public string GetStars()
        {
            string stars = new string(' ', 200);

            if (UnityEngine.PlayerPrefs.HasKey("Stars"))
            {
                stars = UnityEngine.PlayerPrefs.GetString("Stars");
            }
            return stars;

        }
        /// <summary>
        /// Raises the stored maximum only when Level is higher, never lowering it, and stores Level
        /// without the 0 to 200 range that GetMaxLevel applies on reading.
        /// </summary>
        public int SetMaxLevel(int Level, string Stars)
        {
            int maxlevel = 1;
            if (UnityEngine.PlayerPrefs.HasKey("MaxLevel"))
            {
                maxlevel = UnityEngine.PlayerPrefs.GetInt("MaxLevel");
            }

            if (Level > maxlevel)
            {
                UnityEngine.PlayerPrefs.SetInt("MaxLevel", Level);
            }

            // The star string is overwritten on every call, whatever the level; the return value
            // is the maximum from before this call, or 1 if none was stored.
            UnityEngine.PlayerPrefs.SetString("Stars", Stars);
            return maxlevel;

        }
    }
}
