/*
 * Runs a high-score entry screen and a plain level-title screen. Up to ten ranked entries are kept
 * in PlayerPrefs under keys built from the rank index ("HScore", "HScoreDifficulty",
 * "HScoreName"). AddScore inserts a score into that table, and Refresh reloads it into Scores as
 * "name score" strings for DrawSettings to list. Each frame, Update syncs the entry name with the
 * on-screen keyboard and with physical keys, and Draw paints a bordered frame, the list and the
 * name. NextLevel only draws "Level N" near the screen centre, with fonts sized from the screen.
 */
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Platformer.Entities;
using Platformer.Hud;

using Platformer.Helpers;
using Platformer.Xml;

using Platformer.UI;
using Platformer.UI.Controls;
using Platformer.Particles.ParticleEffects;
using Platformer.Particles;

using Screen = UnityEngine.Screen;
using Input = UnityEngine.Input;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using TouchScreenKeyboard = UnityEngine.TouchScreenKeyboard;
using KeyCode = UnityEngine.KeyCode;


namespace Platformer
{
    public class NewHighScore
    {
        #region Fields
        public static Vector2 screenpos;
        public Rectangle ScrollScreen;		//The rectangle to scroll the screen in.
        /// <summary>
        /// Set by Update to 1 when a click lands in the left half of the screen and to 2 when it
        /// lands in the right half, where "Exit" is drawn.
        /// </summary>
        public int SelectedItem = 1;
        public int SelectedItemY = 1;
        public int SelectedLevel = 1;
        /// <summary>
        /// Rebuilt together with ScoreIndexes by the constructor and Refresh, so both lists hold
        /// ten entries in rank order.
        /// </summary>
        public List<string> Scores;
        public List<int> ScoreIndexes;
        /// <summary>
        /// Shown after "Name:" and edited by Update from the touch keyboard and the physical keys.
        /// </summary>
        public string _name = "UNK";
        /// <summary>
        /// While true, the next Update opens the touch keyboard; Update then clears it on that same
        /// frame.
        /// </summary>
        public bool needEndtry = true;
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

        
       
        int _blink = 0;
        #endregion
        #region default method
        public NewHighScore() {
            ScoreIndexes = new List<int>();
            Scores = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                string name = string.Empty;
                int score = 0;
                int difficulty = 0;
                GetScore(i, out name,out score,out difficulty);
                Scores.Add(name + " " + score);
                ScoreIndexes.Add(i);
            }
        }
        public static int StartLocation = 0;
        /// <summary>
        /// Frame thickness in pixels. Draw recomputes it on every frame, so scale changes take
        /// effect.
        /// </summary>
        public static int borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
        /// <summary>
        /// Width reserved on the right; it narrows the top and bottom strips and moves the right
        /// edge inward.
        /// </summary>
        public static int rightInfoSize = 0;
        bool iskBoardOpen;

        /// <summary>
        /// Both fonts load the same asset; SetFontSize then gives the title a larger size.
        /// </summary>
        public void LoadContent(ContentManager content) {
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
            _hudFontTitle = content.Load<SpriteFont>("Fonts/Hud");

            SetFontSize();
        }
        /// <summary>
        /// Sizes fonts from the shorter screen side. For example, at 1920x1080 the side is 1080, so
        /// the HUD font is 54 and the title font is 81.
        /// </summary>
        private void SetFontSize()
        {
            int size =10;
            if (Screen.height < Screen.width)
            {
                size = Screen.height / 20;
            }
            else
            {
                size = Screen.width / 20;
            }
            _hudFont.Size = size;
            _hudFontTitle.Size = (int)(size * 1.5);
        }

        TouchScreenKeyboard keyboard; 
        #endregion

        #region Draw
        /// <summary>
        /// Draws a nine-part frame: corners of borderSize squared, edge strips stretched through
        /// source rectangles to the space between the corners, then the text. For example, at
        /// 1280x720 with a border of 32 and no right info, the top strip starts at x 32 and is 1216
        /// wide.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            SetFontSize();
            borderSize = (int)(GameScreen.tileSize * GameScreen.scale);
            GraphicsDevice device = batch.GraphicsDevice;
            batch.Begin();


            int leftPos = borderSize;
            int rightPos = Screen.width-borderSize-rightInfoSize;
            int horizontalSize = Screen.width - borderSize * 2 - rightInfoSize;

            int topPos = borderSize;
            int bottomPos = Screen.height - borderSize;
            int verticalSize = Screen.height - borderSize * 2;


            //Corners
            batch.Draw(_gameScreenTL, new Vector2(0, 0), new Rectangle(0, 0, leftPos, topPos), Color.White);
            batch.Draw(_gameScreenTL, new Vector2(0, 0), new Rectangle(0, 0, leftPos, topPos), Color.White);
            batch.Draw(_gameScreenBL, new Vector2(0, bottomPos), new Rectangle(0, 0, leftPos, topPos), Color.White);
            batch.Draw(_gameScreenTR, new Vector2(rightPos, 0), new Rectangle(0, 0, leftPos, topPos), Color.White);
                batch.Draw(_gameScreenBR, new Vector2(rightPos, bottomPos), new Rectangle(0, 0, leftPos, topPos), Color.White);

            //topbottom
            batch.Draw(_gameScreenT, new Vector2(leftPos, 0), new Rectangle(0, 0, horizontalSize, topPos), Color.White);
                batch.Draw(_gameScreenB, new Vector2(leftPos, bottomPos), new Rectangle(0, 0, horizontalSize, topPos), Color.White);

            //lr
            batch.Draw(_gameScreenL, new Vector2(0, topPos), new Rectangle(0, 0, leftPos, verticalSize), Color.White);
            batch.Draw(_gameScreenR, new Vector2(rightPos, topPos), new Rectangle(0, 0, leftPos, verticalSize), Color.White);

            DrawSettings(batch);
            
        }
  private void DrawSettings(SpriteBatch batch)
        {
                    // Counts from 0 to 20 and then wraps to 0, so it repeats every 21 frames.
                    _blink++;
                    if (_blink > 20)
                    {
                        _blink = 0;
                    }         
            Vector2 pos = new Vector2(borderSize,borderSize);
            Vector2 pos2 = new Vector2(Screen.width/2f,Screen.height/2f);
            Color goldenrod = Color.Yellow;
            Color ivory = Color.Blue;
            DrawShadowedString(batch,_hudFontTitle, "New High Score", Vector2.Add(pos, new Vector2(borderSize/2,0)), goldenrod);
            int i=1;
            int oldy=0;
            int x = 0;
            // Row pitch is a seventeenth of the screen height. At a height of 680 it is 40, so
            // entry 1 sits 80 pixels below the top border offset.
            int increment = Screen.height / 17;
            foreach (string score in Scores)
            {
                // With ten entries, i runs from 1 to 10, so every entry takes the left column at
                // (i+1) rows.
                if (i > 10)
                {
                    oldy = (i-10+1) * increment;
                    x = Screen.width / 2;
                }
                else
                {
                    oldy = (i+1) * increment;
                    x = borderSize;
                }
                DrawShadowedString(batch,_hudFont, score, Vector2.Add(pos, new Vector2(x, oldy)), goldenrod);


                i++;

            }
           // The name and Exit row sits at 14 rows from the screen top, below the tenth entry at
           // row 11, and it is not offset by the border.
           int y = 14 * increment;

            DrawShadowedString(batch, _hudFontTitle,"Name:"+_name, new Vector2((int)(borderSize*1.5), (int)(y)), goldenrod);
            DrawShadowedString(batch, _hudFontTitle, "Exit", new Vector2((Screen.width - borderSize * 5), (int)(y)), goldenrod);
            
        }

     
        /// <summary>
        /// Draws the text in dark goldenrod 1.5 pixels down and to the right, then in the given
        /// colour on top, which gives a drop shadow.
        /// </summary>
        void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            batch.DrawString(font, value, position + new Vector2(1.5f, 1.5f), Color.DarkGoldenrod);
            batch.DrawString(font, value, position, color);
        }
        #endregion
        #region Update
        /// <summary>
        /// Needs the keyboard to be open before keyboard.done is read, so the first call must come
        /// while needEndtry is true.
        /// </summary>
        public void Update(GraphicsDevice device) {
            if (Input.GetMouseButtonDown(0))
            {
                int ix = (int)Input.mousePosition.x;
                // Unity mouse coordinates start at the bottom left, so y is flipped to match the
                // top-left origin used for drawing.
                int iy = Screen.height - (int)Input.mousePosition.y;
                if (ix > (Screen.width/2))
                {
                    SelectedItem = 2;
                }
                else
                {
                    SelectedItem = 1;
                }

            }

            if (needEndtry && !iskBoardOpen)
            {
                keyboard = TouchScreenKeyboard.Open(_name);
                iskBoardOpen = true;
            }
            if (keyboard.done)
            {
                _name = keyboard.text;
                tempString = string.Empty;
                iskBoardOpen = false;
                needEndtry = false;
            }
            else
            {
                // The name follows the on-screen keyboard text on every frame; the physical keys
                // below write their changes back into it.
                _name = keyboard.text;                
                needEndtry = false;
            }
            // Physical letter keys are taken only while the name has fewer than three characters.
            // Each released key from A to Z adds its KeyCode name, which is one capital letter.
            if (_name.Length < 3)
            {
                for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; i++)
                {
                    if (Input.GetKeyUp((KeyCode)i))
                    {
                        _name = _name + ((KeyCode)i).ToString();
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.Backspace))
            {
                if (_name.Length > 0)
                {
                    _name = _name.Substring(0, _name.Length - 1);
                }
                else
                {
                    _name = string.Empty;
                }
            }
            // Writes the edited name back, so the touch keyboard shows the same text the next
            // frame reads.
            keyboard.text = _name;
        }
        public string kBoardString = string.Empty;
        string tempString = string.Empty;
        #endregion
        /// <summary>
        /// Presence is checked only on the score key. Absent slots give "UNK", 0 and difficulty 0.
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
        /// Walks ranks 0 to 9 and carries the entry to place. A stored score strictly below the
        /// carried one is swapped out and carried on, and a tie stays above the new score. When a
        /// slot is empty, the carried entry is written there and the carry becomes 0, "UNK". For
        /// example, with [500, 300] stored, adding 400 writes 400 at rank 1, moves 300 to rank 2,
        /// and writes 0 "UNK" into ranks 3 to 9.
        /// </summary>
        public void AddScore(string name, int score, int difficulty)
        {
            int temp = score;
            int tempdif = difficulty;
            string tempname = name;
            for (int i = 0; i < 10; i++)
            {
                if (PlayerPrefs.HasKey(i + "HScore"))
                {
                    
                    if (PlayerPrefs.GetInt(i + "HScore") < temp)
                    {
                        int displacedScore = PlayerPrefs.GetInt(i + "HScore");
                        int displacedDifficulty = PlayerPrefs.GetInt(i + "HScoreDifficulty");
                        string displacedName = PlayerPrefs.GetString(i + "HScoreName");

                        PlayerPrefs.SetString(i + "HScoreName", tempname);
                        PlayerPrefs.SetInt(i + "HScoreDifficulty", tempdif);
                        PlayerPrefs.SetInt(i + "HScore", temp);

                        temp = displacedScore;
                        tempdif = displacedDifficulty;
                        tempname = displacedName;



                    }
                }
                else
                {
                    
                    PlayerPrefs.SetString(i + "HScoreName", tempname);
                    PlayerPrefs.SetInt(i + "HScore", temp);
                    PlayerPrefs.SetInt(i + "HScoreDifficulty", tempdif);
                    temp = 0;
                    tempdif = 0;
                    tempname = "UNK";
                }
            }
            // Reloads the display lists so the next Draw shows the new order.
            Refresh();
        }
        public void Refresh()
        {
            ScoreIndexes = new List<int>();
            Scores = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                string name = string.Empty;
                int score = 0;
                int difficulty = 0;
                GetScore(i, out name, out score, out difficulty);
                Scores.Add(name + " " + score);
                ScoreIndexes.Add(i);
            }
        }
       
        
    }
     #region goToNextLevel next levelpart
   
    public class NextLevel
    {
        #region Fields
        SpriteFont _hudFont;
        SpriteFont _hudFontTitle;
        Texture2D _cursor;
        ContentManager _content;
        #endregion
        #region Constructors
        public NextLevel()
        {
        }
        #endregion


        #region method
        public void LoadContent(ContentManager content)
        {
            _content = content;
            _hudFont = content.Load<SpriteFont>("Fonts/Hud");
            _hudFontTitle = content.Load<SpriteFont>("Fonts/Hud");
        }

        /// <summary>
        /// Landscape screens get a 1.8x title and portrait screens a 1.4x title. At 1280x720 the
        /// base is 36 and the title is 64.
        /// </summary>
        private void SetFontSize()
        {
            int  size = 20;
            if (Screen.height < Screen.width)
            {
                size = Screen.height / 20;
                _hudFont.Size = size;
                _hudFontTitle.Size = (int)(size * 1.8);
            }
            else
            {
                size = Screen.width / 20;
                _hudFont.Size = size;
                _hudFontTitle.Size = (int)(size * 1.4);
            }

        }
         public void Draw(SpriteBatch batch,int level)
        {
            SetFontSize();
            
            Color goldenrod = Color.Yellow;
            // Centres the text roughly by moving it back by 1.3 title sizes on x and half a size
            // on y, rather than by measuring the string.
            Vector2 pos2 = new Vector2((Screen.width / 2f) - (_hudFontTitle.Size*1.3f), (Screen.height / 2f) - (_hudFontTitle.Size * 0.5f));
            DrawShadowedString(batch, _hudFontTitle, "Level " + level, pos2, goldenrod);

        }
        public void Update(GraphicsDevice device)
        {
            
        }
        void DrawShadowedString(SpriteBatch batch, SpriteFont font, string value, Vector2 position, Color color)
        {
            batch.DrawString(font, value, position + new Vector2(1.5f, 1.5f), Color.DarkGoldenrod);
            batch.DrawString(font, value, position, color);
        }
        #endregion
    }
    #endregion
}
