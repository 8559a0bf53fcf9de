/*
 * Holds the game-over screen: LoadContent must run first to load its title texture and wind song,
 * Draw then renders the title from the screen's top-left, and PlayWind loops the song.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Platformer
{
    /// <summary>
    /// The game over screen shown when the player has died.
    /// </summary>
    public class Dead
    {
        private Texture2D _title;
        private Song _wind = null;

        /// <summary>
        /// Dead constructor.
        /// </summary>
        public Dead()
        {

        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            _title = content.Load<Texture2D>("MainScreen/gameover");
            _wind = content.Load<Song>("Sounds/WIND");
        }

        public void Draw(SpriteBatch batch)
        {
            GraphicsDevice g = batch.GraphicsDevice;
            int w = UnityEngine.Screen.width;
            int h = UnityEngine.Screen.height;

            // The source rectangle spans the current Unity screen size in pixels, read on each
            // draw.
            batch.Draw(_title, new Vector2(0, 0), new Rectangle(0, 0, w, h), Color.White, 0f, new Vector2(0f, 0f), 0f, SpriteEffects.None, 0f);

        }

        public void PlayWind()
        {
            // Plays only when music is on, with repeating enabled so the wind loops.
            if (Settings.MusicOn == true)
            {
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(_wind);
            }
        }

    }
}
