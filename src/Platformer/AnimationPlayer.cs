/*
 * Plays one frame-strip Animation at a time: PlayAnimation picks and restarts a strip, and each
 * Draw advances the clock by the elapsed game time before drawing the current frame anchored at
 * its bottom centre.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Platformer
{
    struct AnimationPlayer
    {
        public Animation Animation
        {
            get
            {
                return animation;
            }
        }

        Animation animation;

        public int FrameIndex
        {
            get
            {
                return frameIndex;
            }
        }


        int frameIndex;

        float time;

        public Vector2 Origin
        {
            get
            {
                return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight);
            }
        }
        public void PlayAnimation(Animation animation)
        {
            // Repeating the current strip keeps its frame and clock, so this can be called every
            // update.
            if (Animation ==  animation)
                return;

            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }


        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // One long step can pass several frames; looping strips wrap to 0, others stop on the
            // last frame.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                if (Animation.IsLooping)
                {
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }


            // Frames are squares as wide as the texture is high, side by side: with height 32,
            // frame 3 starts at x = 96.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
