/*
 * Plays a sprite strip whose frames sit side by side in one row of tileSet, each frame size wide.
 * Update moves frameIndex forward once frameTime seconds have built up, then loops back or stops
 * on the last frame. Draw cuts out the current frame and draws it into bounds with the shared
 * Game1.spriteBatch, so it must be called between that batch's Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorsaRio.Objects
{
    // **************************
    // ANIMATIONS
    // **************************
    public class Animation
    {
        public Vector2 position { get; set; }
        public Vector2 size { get; set; } 
        /// <summary>
        /// Rebuilt on every read from position and size, with fractions truncated.
        /// </summary>
        public Rectangle bounds { get { return new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y); } }
        public float rotation { get; set; }
        public Texture2D tileSet { get; set; }
        public Color normalColorTint { get; set; }
        public bool autoLoop { get; set; }
        public int frameIndex { get; set; }
        public int totalFrames { get; set; }
        public float frameTime { get; set; }
        private float elapsedTime;

        public Animation(Animation copy = null)
        {
            initFrom(copy);
        }

        /// <summary>
        /// Resets every setting to its default and copies only position, size and tint. tileSet,
        /// rotation and frame settings are not taken from copy.
        /// </summary>
        public void initFrom(Animation copy = null)
        {
            position = new Vector2();
            size = new Vector2(100, 100);
            normalColorTint = Color.White;
            autoLoop = true;
            frameIndex = 0;
            totalFrames = 1;
            frameTime = .1f;
            elapsedTime = 0;
            if (copy != null)
            {
                this.position = copy.position;
                this.size = copy.size;
                this.normalColorTint = copy.normalColorTint;
            }
        }

        public void Update(GameTime gameTime)
        {
            elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsedTime > frameTime)
            {
                // The leftover time past frameTime is dropped, not carried over. With 4 frames,
                // the index runs 0 to 3 and then wraps to 0 if autoLoop is set, or stays at 3 if
                // not.
                elapsedTime = 0;
                frameIndex++;
                if (frameIndex >= totalFrames && autoLoop == true)
                {
                    frameIndex = 0;
                }
                else if (frameIndex >= totalFrames)
                {
                    frameIndex = totalFrames - 1;  // it should only go up to the total frames minus one
                }
            }
        }

        public void Draw()
        {
            int width = (int)this.size.X;
            int height = (int)this.size.Y;
            // Frame n starts at n × width, so a 100-wide frame at index 2 starts at x = 200.
            int x = (int)(size.X * frameIndex);
            int y = 0; // there is only one row to scroll down, thus 0 in this case
            Rectangle wrapSrc = new Rectangle(x, y, width, height);

            // Origin is zero, so rotation turns around the top-left corner of bounds.
            Game1.spriteBatch.Draw(this.tileSet, bounds, wrapSrc, this.normalColorTint, this.rotation,
                             Vector2.Zero, SpriteEffects.None, 0f);
        }
    }
}
