/*
 * Runs an in-game settings menu on top of Unity input and PlayerPrefs, drawn through an XNA-style
 * SpriteBatch. The constructor reads stored preferences into shared static flags (music, sound
 * effects, zoom, graphics level and the VirtualJoystickRegion joystick mode) and builds two
 * parallel lists of row labels and state codes that mirror them. LoadContent must run before Draw,
 * which paints a tiled border frame and then the rows. It must also run before a click on the
 * sound row in Update, which loads the song through the stored content manager. Update turns
 * clicks into a one-based SelectedItem, then cycles the selected row's state, rewriting its label,
 * its code and the matching static flag. Changes stay in memory until SaveSettings writes the
 * statics back to PlayerPrefs.
 */
using MadCommons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System;

namespace Platformer
{
	public class Settings
	{
		/// <summary>
		/// Recomputed at the start of every Draw, so this initial value only matters to code
		/// reading it before the first frame; it is the size of the frame tiles and the margin for
		/// all menu text and hit testing.
		/// </summary>
		public static int borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
		/// <summary>
		/// Subtracted from the right edge of the frame, narrowing the top and bottom strips and
		/// moving the right-hand tiles left; zero leaves the frame full width.
		/// </summary>
		public static int rightInfoSize = 0;
		SpriteFont _hudFont;
		SpriteFont _hudFontTitle;
		Texture2D _gameScreenL;
		Texture2D _gameScreenR;
		Texture2D _gameScreenTL;
		Texture2D _gameScreenTR;
		Texture2D _gameScreenT;
		Texture2D _gameScreenBL;
		Texture2D _gameScreenBR;
		Texture2D _gameScreenB;
		Texture2D _cursor;
        ContentManager _content;
		/// <summary>
		/// Frame counter for the highlight flash, advanced once per DrawSettings call and wrapped
		/// back to 0 after it passes 20.
		/// </summary>
		int _blink;

		/// <summary>
		/// Parallel to SettingsValue: index k of one describes index k of the other. The row order
		/// is fixed, and both the constructor and Update find rows by offsets from Count, so adding
		/// or removing an entry shifts which row each offset hits.
		/// </summary>
		public List<string> SettingsName;
		/// <summary>
		/// One state code per row (joystick row: 0 right, 1 left, 2 none, 3 follow; sound row: 1 to
		/// 3); rows that only show text carry 11.
		/// </summary>
		public List<int> SettingsValue;
		public int fontSize = 10;
		/// <summary>
		/// One-based row number: 1 is SettingsName[0], and Count + 1 stands for the Exit line.
		/// </summary>
		public int SelectedItem = 1;
		public int SelectedItemY = 1;
		public Rectangle ScrollScreen;
		public static Vector2 screenpos;


        public int SelectedLevel = 1;


        //Settings
        public static bool MusicOn = true;
        /// <summary>
        /// Static, so the constructor's LoadSettings call and Update's toggles change the values
        /// every other reader sees; they reach PlayerPrefs only through SaveSettings.
        /// </summary>
        public static bool Soundfx = true;

        /// <summary>
        /// Update cycles Zoom through 0 to 4, with 0 shown as Auto, and cycles Gfx only between 0
        /// and 1, while the constructor also labels stored Gfx values 2 and 3.
        /// </summary>
        public static int Zoom = 0;
        public static int Gfx = 0;
        


        public Settings()
		{
            // Runs before the lists exist because the label fixes below read the statics it sets;
            // any unsaved in-memory changes to those statics are replaced by the stored values
            // here.
            LoadSettings();

			SettingsValue = new List<int>();

			SettingsName = new List<string>();

			// The seven rows are built in a fixed order, so with Count at 7 the offsets below
			// resolve as Count - 7 = graphics, Count - 6 = zoom, Count - 5 = sound, Count - 4 =
			// joystick.
			SettingsName.Add("Gfx Low");
			SettingsValue.Add(1);

            SettingsName.Add("Zoom");
            SettingsValue.Add(0);

			SettingsName.Add("Music On");
			SettingsValue.Add(1);

            SettingsName.Add("Right Joystick");
            SettingsValue.Add(0);
            // The last three rows are text only; Update gives the last of them a click action and
            // none to the other two.
            SettingsName.Add("High Score");
			SettingsValue.Add(11);
            SettingsName.Add("Thanks to Pixelwright for GFX");
            SettingsValue.Add(11);
            SettingsName.Add("http://artist-blog.example/");
            SettingsValue.Add(11);

            // The flags are checked in priority order: right wins over follow, and follow over
            // disabled, so a stored combination with several flags set shows the first match.
            if (VirtualJoystickRegion.VJRight)
            {
                SettingsValue[SettingsName.Count - 4] = 0;
                SettingsName[SettingsName.Count - 4] = "Right Joystick";
            }
            else if (VirtualJoystickRegion.VJFollow)
            {
                SettingsValue[SettingsName.Count - 4] = 3;
                SettingsName[SettingsName.Count - 4] = "Follow Finger";
            }
            else if (!VirtualJoystickRegion.VJEnabled)
            {
                SettingsValue[SettingsName.Count - 4] = 2;
                SettingsName[SettingsName.Count - 4] = "None";
            }
            else
            {
                SettingsValue[SettingsName.Count - 4] = 1;
                SettingsName[SettingsName.Count - 4] = "Left Joystick";
            }

            // Music on with sound effects off matches no branch, so that row keeps its initial
            // 'Music On' label and code 1, and its first press moves it to code 2.
            if (MusicOn && Soundfx)
            {
                SettingsValue[SettingsName.Count - 5] = 1;
                SettingsName[SettingsName.Count - 5] = "Tune On/Sfx On";
            }
            else if (!MusicOn && Soundfx)
            {
                SettingsValue[SettingsName.Count - 5] = 2;
                SettingsName[SettingsName.Count - 5] = "Tune Off/Sfx On";
            }
            else if (!MusicOn && !Soundfx)
            {
                SettingsValue[SettingsName.Count - 5] = 3;
                SettingsName[SettingsName.Count - 5] = "Tune Off/Sfx Off";
            }

            
            // Any stored zoom outside 0 to 4 is shown as Auto, though the static keeps the stored
            // number.
            switch (Zoom)
            {
                case 0:
                    SettingsValue[SettingsName.Count - 6] = 0;
                    SettingsName[SettingsName.Count - 6] = "Zoom Auto";
                    break;
                case 1:
                    SettingsValue[SettingsName.Count - 6] = 1;
                    SettingsName[SettingsName.Count - 6] = "Zoom Tiny";
                    break;
                case 2:
                    SettingsValue[SettingsName.Count - 6] = 2;
                    SettingsName[SettingsName.Count - 6] = "Zoom Small";
                    break;
                case 3:
                    SettingsValue[SettingsName.Count - 6] = 3;
                    SettingsName[SettingsName.Count - 6] = "Zoom Medium";
                    break;
                case 4:
                    SettingsValue[SettingsName.Count - 6] = 4;
                    SettingsName[SettingsName.Count - 6] = "Zoom Large";
                    break;
                default:
                    SettingsValue[SettingsName.Count - 6] = 0;
                    SettingsName[SettingsName.Count - 6] = "Zoom Auto";
                    break;
            }


            // Stored values 2 and 3 both get code 1; values outside 0 to 3 leave the initial 'Gfx
            // Low' label with code 1.
            switch (Gfx)
            {
                case 0:
                    SettingsValue[SettingsName.Count - 7] = 0;
                    SettingsName[SettingsName.Count - 7] = "Gfx Low";
                    break;
                case 1:
                    SettingsValue[SettingsName.Count - 7] = 1;
                    SettingsName[SettingsName.Count - 7] = "Gfx High";
                    break;
                case 2:
                    SettingsValue[SettingsName.Count - 7] = 1;
                    SettingsName[SettingsName.Count - 7] = "Gfx High";
                    break;
                case 3:
                    SettingsValue[SettingsName.Count - 7] = 1;
                    SettingsName[SettingsName.Count - 7] = "Gfx Ultra";
                    break;
                default:
                    break;
            }
		}

        /// <summary>
        /// Each preference falls back to a fixed default when its key is absent; booleans are
        /// stored as integers and any nonzero value reads as true. The joystick flags are written
        /// straight into VirtualJoystickRegion's statics.
        /// </summary>
        public void LoadSettings()
        {
            //Gfx
            if (UnityEngine.PlayerPrefs.HasKey("GfxNew"))
            {
                Gfx = UnityEngine.PlayerPrefs.GetInt("GfxNew");
            }
            else
            {
                // A first run with no stored graphics key starts at 1, which the constructor shows
                // as 'Gfx High'.
                Gfx = 1;
            }
           
            //Zoomed
            if (UnityEngine.PlayerPrefs.HasKey("Zoom"))
            {
                Zoom = UnityEngine.PlayerPrefs.GetInt("Zoom");
            }
            else
            {
                Zoom = 0;
            }
           
            //Soundfx
            if (UnityEngine.PlayerPrefs.HasKey("Soundfx"))
            {
                Soundfx = Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("Soundfx"));
            }
            else
            {
                Soundfx = true;
            }

            //Music
            if(UnityEngine.PlayerPrefs.HasKey("MusicOn")){
                MusicOn = Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("MusicOn"));
            }
            else
            {
                MusicOn = true;
            }

            //Follow
            if (UnityEngine.PlayerPrefs.HasKey("VJFollow"))
            {
                VirtualJoystickRegion.VJFollow = Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("VJFollow"));
            }
            else
            {
                VirtualJoystickRegion.VJFollow = false;
            }

            //Joy right
            if (UnityEngine.PlayerPrefs.HasKey("VJRight"))
            {
                VirtualJoystickRegion.VJRight = Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("VJRight"));
            }
            else
            {
                VirtualJoystickRegion.VJRight = true;
            }

            //Joy enabled
            if (UnityEngine.PlayerPrefs.HasKey("JoyEnabled"))
            {
                VirtualJoystickRegion.VJEnabled = Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("JoyEnabled"));
            }
            else
            {
                VirtualJoystickRegion.VJEnabled = true;
            }
        }

		public void LoadContent(ContentManager content)
		{
            // Kept so Update can load the music track when the sound row is pressed; pressing it
            // before this method runs leaves the field null.
            _content = content;

			_gameScreenTL = content.Load<Texture2D>("MainScreen/mainscreentopleft");
			_gameScreenTR = content.Load<Texture2D>("MainScreen/mainscreentopright");
			_gameScreenBL = content.Load<Texture2D>("MainScreen/mainscreenbottomleft");
			_gameScreenBR = content.Load<Texture2D>("MainScreen/mainscreenbottomright");
			_gameScreenL = content.Load<Texture2D>("MainScreen/mainscreenleft");
			_gameScreenR = content.Load<Texture2D>("MainScreen/mainscreenright");
			_gameScreenB = content.Load<Texture2D>("MainScreen/mainscreenbottom");
			_gameScreenT = content.Load<Texture2D>("MainScreen/mainscreentop");
			_cursor = content.Load<Texture2D>("MainScreen/Cursor");
            _hudFont = content.Load<SpriteFont>("Fonts/Hud");
            // Both fields load the same asset name; SetFontSize assigns the title its own size.
            _hudFontTitle = content.Load<SpriteFont>("Fonts/Hud");

		}

        /// <summary>
        /// Sizes text from the shorter screen side divided by 20: at 1920x1080 the body is 54 and
        /// the title 81 (1.5x); in portrait at 720x1280 the body is 36 and the title 43 (1.2x,
        /// truncated). A square screen takes the portrait branch.
        /// </summary>
        private void SetFontSize()
        {
            int fs = 10;
            if (UnityEngine.Screen.height < UnityEngine.Screen.width)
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

        public void Draw(SpriteBatch batch)
        {
            SetFontSize();
            // Recomputed every frame so a change to the tile size or scale moves the frame, the
            // rows and Update's hit areas together, since Update reads this same static.
            borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
			GraphicsDevice device = batch.GraphicsDevice;

            batch.Begin();

			// x1 and y1 are the corner size, x2 and y2 the far corners' origins, xmid and ymid the
			// lengths of the edge strips. At 1280x720 with a 32-pixel border and no right inset,
			// x2 = 1248, xmid = 1216, y2 = 688 and ymid = 656.
			int x1 = borderSize;
			int x2 = (UnityEngine.Screen.width - borderSize) - rightInfoSize;
			int xmid = ((UnityEngine.Screen.width - (borderSize * 2))) - rightInfoSize;
			int y1 = borderSize;
			int y2 = UnityEngine.Screen.height - borderSize;
			int ymid = UnityEngine.Screen.height - (borderSize * 2);
            
			// Outer screen
			batch.Draw(_gameScreenTL, new Vector2(0,0), new Microsoft.Xna.Framework.Rectangle(0,0,x1,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			// Each piece uses a source rectangle the size of its destination area, starting at the
			// texture's origin.
			batch.Draw(_gameScreenTL, new Vector2(0,0), new Microsoft.Xna.Framework.Rectangle(0,0,x1,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenBL, new Vector2(0,y2), new Microsoft.Xna.Framework.Rectangle(0,0,x1,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenTR, new Vector2(x2,0), new Microsoft.Xna.Framework.Rectangle(0,0,x1,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenBR, new Vector2(x2,y2), new Microsoft.Xna.Framework.Rectangle(0,0,x1,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenT, new Vector2(x1,0), new Microsoft.Xna.Framework.Rectangle(0,0,xmid,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenB, new Vector2(x1,y2), new Microsoft.Xna.Framework.Rectangle(0,0,xmid,y1), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenL, new Vector2(0,y1), new Microsoft.Xna.Framework.Rectangle(0,0,x1,ymid), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);
			batch.Draw(_gameScreenR, new Vector2(x2,y1), new Microsoft.Xna.Framework.Rectangle(0,0,x1,ymid), Color.White, 0, new Vector2(0,0), 0, SpriteEffects.None,0);

            // Text is drawn after the frame so it lies on top of it.
            DrawSettings(batch);
		}

		private void DrawSettings(SpriteBatch batch)
		{
			// The counter cycles through 21 values; the selected row shows black for 11 to 20 and
			// white for 0 to 10.
			_blink++;
			if (_blink > 20)
			{
				_blink = 0;
			}

			// title
			Vector2 titlePos = new Vector2(borderSize, borderSize);
			Vector2 pos = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			Color col = Color.Gray;
			Color textColor = Color.Yellow;
			Color highlight = Color.Blue;

			DrawShadowedString(batch, _hudFontTitle, "Settings", Vector2.Add(titlePos, new Vector2(borderSize / 2, 0)), textColor);

			int i = 1;
			int offx = 0;
			int offy = 0;
			// Seventeen rows fit the screen height; at 1080 pixels each row is 63 high.
			int rowHeight = UnityEngine.Screen.height / 17;

			foreach (var item in SettingsName)
			{
				// Entries 1 to 10 fill the left column from the second row down; later entries
				// restart at the second row in a right column at half the screen width, once
				// titlePos adds borderSize back. With seven entries only the left column is used.
				if (i > 10)
				{
					offy = ((i - 10 + 1) * rowHeight);
					offx = (UnityEngine.Screen.width / 2) - borderSize;
				}
				else
				{
					// Each position is added to titlePos, so row i's top sits at borderSize + (i +
					// 1) * rowHeight; at 1080 pixels with a 32-pixel border, row 1 is at 158.
					offy = ((i + 1) * rowHeight);
					offx = borderSize;
				}

				if (SelectedItem == i)
				{
					if (_blink > 10)
					{ 
						DrawShadowedString(batch, _hudFont, item, Vector2.Add(titlePos, new Vector2(offx, offy)), Color.Black);
					}
					else
					{
						DrawShadowedString(batch, _hudFont, item, Vector2.Add(titlePos, new Vector2(offx, offy)), Color.White);
					}
				}
				else
				{
					DrawShadowedString(batch, _hudFont, item, Vector2.Add(titlePos, new Vector2(offx, offy)), textColor);
				}

				i++;
			} 

			// Exit sits at a fixed 14 rows down without the border offset and is highlighted
			// whenever SelectedItem is past the last entry, which includes the value 11 that the
			// right arrow sets.
			if (SelectedItem > SettingsName.Count)
			{
				int exitY = (14 * rowHeight);
				if (_blink > 10)
				{ 
					DrawShadowedString(batch, _hudFontTitle, "Exit", new Vector2((int)(borderSize * 1.5), exitY), Color.Black);
				}
				else
				{
					DrawShadowedString(batch, _hudFontTitle, "Exit", new Vector2((int)(borderSize * 1.5), exitY), Color.White);
				}
			}
			else
			{
				int exitY = (14 * rowHeight); 
				DrawShadowedString(batch, _hudFontTitle, "Exit", new Vector2((int)(borderSize * 1.5), exitY), textColor);
			}

		}

		private void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
		{ 
			// The shadow is drawn first, offset 1.5 pixels down and right, so the coloured text
			// covers it.
			batch.DrawString(font, value, position + new Vector2(1.5f, 1.5f), Color.DarkGoldenrod);
			batch.DrawString(font, value, position, color);
		}

		/// <summary>
		/// Hit testing must mirror the layout in DrawSettings, including the borderSize offset the
		/// draw code adds through titlePos.
		/// </summary>
		public void Update(GraphicsDevice device)
		{
            // Same row height as DrawSettings; the two must stay in step for clicks to land on the
            // drawn rows.
            int rowHeight = (UnityEngine.Screen.height / 17);
			if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.RightArrow))
			{
				// With seven entries, 11 is past the end, so the right arrow moves the highlight
				// to Exit; the left arrow brings any value above 10 back to the first row.
				if (SelectedItem <= 10) { SelectedItem = 11; }
			}
			if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.LeftArrow))
			{
				if (SelectedItem > 10) { SelectedItem = 1; }
			}
			// Space runs the same hit test at the current mouse position, but only a mouse press
			// reaches the actions below.
			if (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
			{
				int x = (int)UnityEngine.Input.mousePosition.x;
                // Unity's mouse y counts up from the bottom, so it is flipped to match the
                // top-down drawing coordinates.
                int y = UnityEngine.Screen.height - (int)UnityEngine.Input.mousePosition.y;

				int i = 1;
				int offx = 0;

				foreach (var item in SettingsName)
				{
					// Row i spans borderSize + (i + 1) * rowHeight to one row lower, matching the
					// draw positions, and the strict comparisons leave the boundary pixels
					// unselected. At 1080 pixels with a 32-pixel border, row 3 covers y 284 to
					// 347.
					int rowTop = ((i + 1) * rowHeight) + borderSize;
					int rowBottom = ((i + 2) * rowHeight) + borderSize;
					if (i > 10)
					{
						rowTop = ((i - 10 + 1) * rowHeight) + borderSize;
						rowBottom = ((i - 10 + 2) * rowHeight) + borderSize;
                        offx = UnityEngine.Screen.width / 2;
					}
					else
					{
						offx = borderSize;
					}
					if (y > rowTop && y < rowBottom) 
					{
                        // The column is chosen by which half of the screen was hit, so a click in
                        // the right half at a left-column row's height selects nothing.
                        if ((i > 10 && x > UnityEngine.Screen.width / 2) || (i <= 10 && x <= UnityEngine.Screen.width / 2))
						{
							SelectedItem = i; break;
						}
					}
					i++;
				}
				// A click lower than 14 rows selects Exit, overriding any row match from the loop.
				int exitY = (14 * rowHeight);
				if (y > exitY)
				{
					SelectedItem = SettingsName.Count + 1;
				} 
			}

			// Actions read SelectedItem after the hit test, so one press both selects and changes
			// a row; a press that hits no row leaves SelectedItem as it was and acts on the
			// previously selected row again.
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{		
				// SelectedItem is one-based, so each check names the row one past the list index
				// it changes: Count selects the last entry, Count - 3 the joystick row at Count -
				// 4, and so on.
				if (SelectedItem == SettingsName.Count)
				{
                    UnityEngine.Application.OpenURL("http://artist-blog.example/");
				}
                if (SelectedItem == (SettingsName.Count - 3))
                {
                    // One step per press through right (0), left (1), none (2), follow (3) and
                    // back; follow turns VJEnabled off, matching the constructor, which checks
                    // VJFollow before VJEnabled.
                    if (SettingsValue[SettingsName.Count - 4] == 3)
                    {
                        SettingsValue[SettingsName.Count - 4] = 0;
                        SettingsName[SettingsName.Count - 4] = "Right Joystick";
                        VirtualJoystickRegion.VJFollow = false;
                        VirtualJoystickRegion.VJRight = true;
                        VirtualJoystickRegion.VJEnabled = true;
                    }
                    else if (SettingsValue[SettingsName.Count - 4] == 0)
                    {
                        SettingsValue[SettingsName.Count - 4] = 1;
                        SettingsName[SettingsName.Count - 4] = "Left Joystick";
                        VirtualJoystickRegion.VJFollow = false;
                        VirtualJoystickRegion.VJRight = false;
                        VirtualJoystickRegion.VJEnabled = true;
                    }
                    else if (SettingsValue[SettingsName.Count - 4] == 1)
                    {
                        SettingsValue[SettingsName.Count - 4] = 2;
                        SettingsName[SettingsName.Count - 4] = "None";
                        VirtualJoystickRegion.VJRight = false;
                        VirtualJoystickRegion.VJFollow = false;
                        VirtualJoystickRegion.VJEnabled = false;
                    }
                    else if (SettingsValue[SettingsName.Count - 4] == 2)
                    {
                        SettingsValue[SettingsName.Count - 4] = 3;
                        SettingsName[SettingsName.Count - 4] = "Follow Finger";
                        VirtualJoystickRegion.VJRight = false;
                        VirtualJoystickRegion.VJFollow = true;
                        VirtualJoystickRegion.VJEnabled = false;
                    }
                }
                if (SelectedItem == (SettingsName.Count - 4))
				{
					// Cycles 1 to 2 to 3 and back to 1, where 1 is both on, 2 sound effects only
					// and 3 both off.
					if (SettingsValue[SettingsName.Count - 5] == 3)
                    {
						SettingsValue[SettingsName.Count - 5] = 1;
                        SettingsName[SettingsName.Count - 5] = "Tune On/Sfx On";
                        MusicOn = true;
                        Soundfx = true;
                    }
					else if (SettingsValue[SettingsName.Count - 5] == 1)
                    {
						SettingsValue[SettingsName.Count - 5] = 2;
                        SettingsName[SettingsName.Count - 5] = "Tune Off/Sfx On";
                        MusicOn = false;
                        Soundfx = true;
                    }
					else if (SettingsValue[SettingsName.Count - 5] == 2)
					{
						SettingsValue[SettingsName.Count - 5] = 3;
                        SettingsName[SettingsName.Count - 5] = "Tune Off/Sfx Off";
                        MusicOn = false;
                        Soundfx = false;
					}

                    // Music is restarted or stopped on every press of this row, with the song
                    // loaded through the manager stored by LoadContent.
                    if (MusicOn)
                    {
                        MediaPlayer.IsRepeating = true;
                        MediaPlayer.Play(_content.Load<Song>("Sounds/Music"));
                    }
                    else
                    {
                        MediaPlayer.IsRepeating = false;
                        MediaPlayer.Stop();
                    }
 
				}
                if (SelectedItem == (SettingsName.Count - 5))
                {
                    Zoom++;
                    // Wraps after 4 back to Auto; a negative stored value counts up by one per
                    // press while labelled Auto until it reaches 0.
                    if (Zoom > 4)
                    {
                        Zoom = 0;
                    }

                    switch (Zoom)
                    {
                        case 0:
                            SettingsValue[SettingsName.Count - 6] = 0;
                            SettingsName[SettingsName.Count - 6] = "Zoom Auto";
                            break;
                        case 1:
                            SettingsValue[SettingsName.Count - 6] = 1;
                            SettingsName[SettingsName.Count - 6] = "Zoom Tiny";
                            break;
                        case 2:
                            SettingsValue[SettingsName.Count - 6] = 2;
                            SettingsName[SettingsName.Count - 6] = "Zoom Small";
                            break;
                        case 3:
                            SettingsValue[SettingsName.Count - 6] = 3;
                            SettingsName[SettingsName.Count - 6] = "Zoom Medium";
                            break;
                        case 4:
                            SettingsValue[SettingsName.Count - 6] = 4;
                            SettingsName[SettingsName.Count - 6] = "Zoom Large";
                            break;
                        default:
                            SettingsValue[SettingsName.Count - 6] = 0;
                            SettingsName[SettingsName.Count - 6] = "Zoom Auto";
                            break;
                    }
                }
                if (SelectedItem == (SettingsName.Count - 6))
                {
                    Gfx++;
                    // Only 0 and 1 are reached by pressing: any value above 1 after the increment
                    // wraps to 0, so a stored 2 or 3 drops to Low on the first press.
                    if (Gfx > 1)
                    {
                        Gfx = 0;
                    }
                    switch (Gfx)
                    {
                        case 0:
                            SettingsValue[SettingsName.Count - 7] = 0;
                            SettingsName[SettingsName.Count - 7] = "Gfx Low";
                            break;
                        case 1:
                            SettingsValue[SettingsName.Count - 7] = 1;
                            SettingsName[SettingsName.Count - 7] = "Gfx High";
                            break;
                        case 2:
                            SettingsValue[SettingsName.Count - 7] = 1;
                            SettingsName[SettingsName.Count - 7] = "Gfx High";
                            break;
                        case 3:
                            SettingsValue[SettingsName.Count - 7] = 1;
                            SettingsName[SettingsName.Count - 7] = "Gfx Ultra";
                            break;
                        default:
                            SettingsValue[SettingsName.Count - 7] = 0;
                            SettingsName[SettingsName.Count - 7] = "Gfx Low";
                            break;
                    }
                }
			}

		}

        /// <summary>
        /// Writes the shared statics back under the keys LoadSettings reads, with booleans as 1 or
        /// 0. Convert.ToInt16 throws OverflowException for a zoom or graphics value outside the
        /// 16-bit range.
        /// </summary>
        public void SaveSettings()
        {
            UnityEngine.PlayerPrefs.SetInt("JoyEnabled", Convert.ToInt16(VirtualJoystickRegion.VJEnabled));
            UnityEngine.PlayerPrefs.SetInt("VJRight", Convert.ToInt16(VirtualJoystickRegion.VJRight));
            UnityEngine.PlayerPrefs.SetInt("VJFollow", Convert.ToInt16(VirtualJoystickRegion.VJFollow));

            UnityEngine.PlayerPrefs.SetInt("MusicOn", Convert.ToInt16(MusicOn));
            UnityEngine.PlayerPrefs.SetInt("Soundfx", Convert.ToInt16(Soundfx));

            UnityEngine.PlayerPrefs.SetInt("Zoom", Convert.ToInt16(Zoom));
            UnityEngine.PlayerPrefs.SetInt("GfxNew", Convert.ToInt16(Gfx));

        }

	}
}
