/*
 * Draws text with a one-pixel drop shadow over a tinted background rectangle, using the content
 * manager and sprite batch held by Game1. Construction or initFrom sets defaults and can then copy
 * another label's values. Update sizes the label from the measured text times sizeScale, and Draw
 * paints the background over bounds and then the text, so Update should run before Draw for the
 * background to fit the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorsaRio.Objects
{
    public class TextLabel
    {
        public Vector2 position
        {
            get; set;
        }

        public Vector2 size
        {
            get; set;
        }

        public Rectangle bounds
        {
            // The int casts truncate position and size, so position (10.7, 5.2) gives a rectangle
            // starting at (10, 5).
            get { return new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y); }
        }

        public Texture2D normalTexture
        {
            get; set;
        }

        public Color normalColorTint
        {
            get; set;
        }

        public SpriteFont font
        {
            get; set;
        }

        public string text
        {
            get; set;
        }

        public Color textColor
        {
            get; set;
        }

        public Vector2 textOffset
        {
            get; set;
        }

        public Color shadowColor
        {
            get; set;
        }

        public float sizeScale
        {
            get; set;
        }

        public TextLabel(TextLabel copy = null) {
            initFrom(copy);
        }

        public TextLabel() {
            Initialize();
        }

        public void initFrom(TextLabel copy = null) {
            // Defaults load first, so a null copy leaves a default label; otherwise every property
            // is overwritten, with the font and texture references shared rather than cloned.
            Initialize();

            if (copy != null) {
                this.font = copy.font;
                this.normalColorTint = copy.normalColorTint;
                this.normalTexture = copy.normalTexture;
                this.position = copy.position;
                this.size = copy.size;
                this.text = copy.text;
                this.textColor = copy.textColor;
                this.shadowColor = copy.shadowColor;
                this.sizeScale = copy.sizeScale;
                this.textOffset = copy.textOffset;
            }
        }

        public void Initialize() {
            // Game1.content must be ready before any label is built.
            normalTexture = Game1.content.Load<Texture2D>("Textures/blankSquare");
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");
            position = new Vector2();
            size = new Vector2(150f, 50f);
            // A transparent tint hides the background square until a caller sets a visible color.
            normalColorTint = Color.Transparent;
            text = "";
            textColor = Color.White;
            shadowColor = Color.Black;
            textOffset = new Vector2();
            sizeScale = 1f;
        }

        public void Update(GameTime gameTime) {
            // This replaces any size set earlier; text measuring 40 by 20 at scale 2 gives 80 by
            // 40.
            size = font.MeasureString(text) * sizeScale;
        }

        public void Draw() {
            Game1.spriteBatch.Draw(normalTexture, bounds, normalColorTint);

            // Empty text skips both strings; the shadow goes first, one pixel right and down, so
            // the foreground covers it.
            if (text != "") {
                //draw shadow
                Game1.spriteBatch.DrawString(font, text, new Vector2(bounds.X + textOffset.X + 1, bounds.Y + textOffset.Y + 1), shadowColor, 0f, Vector2.Zero, sizeScale, SpriteEffects.None, 0f);

                //draw foreground
                Game1.spriteBatch.DrawString(font, text, new Vector2(bounds.X + textOffset.X, bounds.Y + textOffset.Y), textColor, 0f, Vector2.Zero, sizeScale, SpriteEffects.None, 0f);
            }
        }
    }
}
