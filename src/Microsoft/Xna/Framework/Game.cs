using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The XNA game over Unity. Unity owns the frame loop, so Run only starts the game (LoadContent)
    /// and returns; whoever drives the frames (XNATest) calls Tick once per frame, which runs one
    /// Update and one Draw.
    /// </summary>
    public class Game : IDisposable
    {
        // XNA's fixed step. A frame longer than one and a half steps (a device below about 40 fps)
        // counts as running slowly.
        private static readonly TimeSpan targetElapsedTime = TimeSpan.FromSeconds(1.0 / 60.0);

        public Game()
        {
            Content = new ContentManager(null, String.Empty);
        }

        public ContentManager Content { get; private set; }

        /// <summary>
        /// Set by the GraphicsDeviceManager made for this game (in the game's constructor).
        /// </summary>
        public GraphicsDevice GraphicsDevice { get; internal set; }

        public void Run()
        {
            LoadContent();
        }

        /// <summary>
        /// One frame: Update then Draw, timed by Unity's Time.deltaTime.
        /// </summary>
        public void Tick()
        {
            TimeSpan elapsed = TimeSpan.FromSeconds(UnityEngine.Time.deltaTime);
            GameTime gameTime = new GameTime(elapsed, elapsed.Ticks > targetElapsedTime.Ticks * 3 / 2);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Exit()
        {
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// Nothing to release: the assets belong to Unity.
        /// </summary>
        public void Dispose()
        {
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }
    }
}
