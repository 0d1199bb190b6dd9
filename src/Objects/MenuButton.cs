/*
 * Provides a touch-driven rectangular menu button that tracks whether a finger is on it and draws
 * itself with optional shadow, lock overlay and centred text. The parameterless constructor loads
 * its textures and font through Game1.content, while initFrom and Initialize() only reset or copy
 * fields without loading content. Update must run each frame before Draw because it sets
 * isPressed, the one-frame justReleased flag and the textPosition that Draw reads. Draw writes
 * through the shared Game1.spriteBatch, so it has to be called between that batch's Begin and End.
 */
using Android.OS;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace DorsaRio.Objects
{
    public class MenuButton
    {
        #region Fields
        /// <summary>
        /// Loaded in Initialize(ContentManager) or copied in initFrom; a button built with the copy
        /// constructor from null has no lock texture.
        /// </summary>
        Texture2D lockTexture;
        #endregion

        #region Properties
        public Vector2 position { get; set; }
        public Vector2 size { get; set; }
        /// <summary>
        /// Rebuilt from position and size on every read, truncating both to whole pixels, so hit
        /// tests and drawing always use the current values.
        /// </summary>
        public Rectangle bounds
        {
            get
            {
                return new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);
            }
        }

        public Texture2D normalTexture { get; set; }
        public Color normalColorTint { get; set; }

        public Texture2D pressedTexture { get; set; }
        public Texture2D textTexture { get; set; }
        public Color pressedColorTint { get; set; }

        public bool drawAsPressed { get; set; }
        public SpriteFont font { get; set; }
        public bool hasBorderShadow { get; set; }
        public bool isPressed { get; set; }
        public bool justReleased { get; set; }

        public string text { get; set; }
        public Color textColor { get; set; }
        public Color textShadowColor { get; set; }
        public Vector2 textOffset { get; set; }
        public float textSizeScale { get; set; }
        /// <summary>
        /// Only Update sets this, so it stays zero until the first Update with a font and non-empty
        /// text.
        /// </summary>
        public Vector2 textPosition { get; private set; }
        public bool isLocked { get; set; }
    
        #endregion

        #region Constructor

        /// <summary>
        /// A plain new MenuButton() binds to the parameterless constructor rather than this one,
        /// because C# overload resolution prefers the candidate that needs no default arguments;
        /// calling this one with null therefore gives defaults without any loaded textures or font.
        /// </summary>
        public MenuButton(MenuButton copy = null)
        {
            initFrom(copy);
        }

        public MenuButton()
        {
            Initialize(Game1.content);
          
        }

        #endregion

        #region XNA Methods

        /// <summary>
        /// Resets to defaults first, then copies. Text colour, font and textures are copied by
        /// reference; text texture and isLocked are not copied.
        /// </summary>
        public void initFrom(MenuButton copy = null)
        {
            // Resets every default first so fields the copy does not supply, such as textPosition,
            // never carry over from an earlier state.
            Initialize();
            if (copy != null)
            {
                drawAsPressed = copy.drawAsPressed;
                font = copy.font;
                hasBorderShadow = copy.hasBorderShadow;
                isPressed = copy.isPressed;
                justReleased = copy.justReleased;
                normalColorTint = copy.normalColorTint;
                normalTexture = copy.normalTexture;
                pressedColorTint = copy.pressedColorTint;
                pressedTexture = copy.pressedTexture;
                position = copy.position;
                size = copy.size;
                text = copy.text;
                textColor = copy.textColor;
                textShadowColor = copy.textShadowColor;
                textSizeScale = copy.textSizeScale;
                textOffset = copy.textOffset;
                lockTexture = copy.lockTexture;
            }
        }

        public void Initialize(ContentManager contentManager)
        {
            // Defaults are set before loading so the loaded textures and font are not overwritten
            // by the reset.
            Initialize();
            pressedTexture = contentManager.Load<Texture2D>("Buttons/buttonBack2");
            normalTexture = contentManager.Load<Texture2D>("Buttons/buttonBack3");

            font = contentManager.Load<SpriteFont>("Fonts/simpleFont");
            lockTexture = contentManager.Load<Texture2D>("Textures/Misc/lock");
            textTexture = null;
        }

        /// <summary>
        /// Sets layout, colours and state to defaults; textures, font, textTexture and isLocked are
        /// left as they are.
        /// </summary>
        public void Initialize()
        {
            position = Vector2.Zero;
            // Default button is 200 by 65 pixels at the origin.
            size = new Vector2(200, 65);
            normalColorTint = Color.White;
            pressedColorTint = Color.Gold;
            drawAsPressed = false;
            hasBorderShadow = false;

            isPressed = false;
            justReleased = false;
            text = "";
            textColor = new Color(255,104,0,216);
            textShadowColor = new Color(126, 0, 128, 182);
            textOffset = Vector2.Zero;
            textSizeScale = 1.5f;
            textPosition = Vector2.Zero;
        }

        /// <summary>
        /// Hit test uses the first touch that is down or moving inside bounds; justReleased is true
        /// for exactly one call after a frame with a press is followed by one without.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            TouchCollection touchCollection = TouchPanel.GetState();

            bool wasPressed = isPressed;
            // Cleared before the loop so a frame with no qualifying touch ends unpressed.
            isPressed = false;
            foreach (TouchLocation tl in touchCollection)
            {
                if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                {
                    //Convert to game2d coords
                    Vector2 tvPos = Vector2.Transform(tl.Position, Game1.globalTransformation);

                    isPressed = false;
                    Rectangle touchRect = new Rectangle((int)tvPos.X, (int)tvPos.Y, 1, 1);
                    // A 1 by 1 rectangle at the touch point turns the point test into a rectangle
                    // intersection.
                    if (touchRect.Intersects(bounds))
                    {
                        isPressed = true;
                        // Stops at the first hit so a later touch outside the button cannot clear
                        // isPressed.
                        break;
                    }

                }



            }


            // Cleared every call so the release flag lasts only one frame.
            justReleased = false;
            if (isPressed == false)
                if (wasPressed == true)
                    justReleased = true;

            if (font != null && text != "")
            {
                // Centres the scaled text: for bounds 0,0,200,65 and text measuring 40 by 20 at
                // scale 1.5, x = 0 + 100 - 30 = 70 and y = 0 + 32 - 15 = 17, since Height / 2 is
                // integer division.
                float textXPos = bounds.X + bounds.Width / 2 - ((font.MeasureString(text).X * textSizeScale) / 2);

                float textYPos = bounds.Y + bounds.Height / 2 - ((font.MeasureString(text).Y * textSizeScale) / 2);

                textPosition = new Vector2(textXPos, textYPos);
            }
        }


        /// <summary>
        /// Same logic as Update but hit-tests the raw touch position without applying
        /// Game1.globalTransformation, so it matches only when screen and game coordinates
        /// coincide.
        /// </summary>
        public void Update_old(GameTime gameTime)
        {
            TouchCollection touchCollection = TouchPanel.GetState();

            bool wasPressed = isPressed;
            isPressed = false;
            Rectangle feelerRectangle = new Rectangle();
            foreach (TouchLocation tl in touchCollection)
            {
                if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                {
                    feelerRectangle = new Rectangle((int)tl.Position.X, (int)tl.Position.Y, 1, 1);
                    if (feelerRectangle.Intersects(bounds))
                    {
                        isPressed = true;
                        break;
                    }
                }
            }

            justReleased = false;
            if (isPressed == false)
                if (wasPressed == true)
                    justReleased = true;

            if (font != null && text != "")
            {
                float textXPos = bounds.X + bounds.Width / 2 - ((font.MeasureString(text).X * textSizeScale) / 2);

                float textYPos = bounds.Y + bounds.Height / 2 - ((font.MeasureString(text).Y * textSizeScale) / 2);

                textPosition = new Vector2(textXPos, textYPos);
            }
        }

        /// <summary>
        /// Draw order matters: background, then lock overlay, then text or textTexture, so the text
        /// ends up on top.
        /// </summary>
        public void Draw()
        {
            if (hasBorderShadow)
            {
                // Two darkened copies of the normal texture, grown by 2 and 1 pixels per side,
                // give a soft edge fading from alpha 100 to 200.
                Game1.spriteBatch.Draw(normalTexture, new Rectangle(bounds.Left - 2, bounds.Top - 2, bounds.Width + 4, bounds.Height + 4), new Color(0, 0, 0, 100));
                Game1.spriteBatch.Draw(normalTexture, new Rectangle(bounds.Left - 1, bounds.Top - 1, bounds.Width + 2, bounds.Height + 2), new Color(0, 0, 0, 200));

                //Regular button shadow
                Game1.spriteBatch.Draw(normalTexture, bounds, Color.Black);

                // With the shadow enabled the face is inset by 1 pixel so the black copy
                // underneath shows as a thin outline.
                if (drawAsPressed)
                    Game1.spriteBatch.Draw(pressedTexture, new Rectangle(bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, bounds.Height - 2), pressedColorTint);
                else
                    Game1.spriteBatch.Draw(normalTexture, new Rectangle(bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, bounds.Height - 2), normalColorTint);
            }
            else if (drawAsPressed)
                Game1.spriteBatch.Draw(pressedTexture, bounds, pressedColorTint);
            else
                Game1.spriteBatch.Draw(normalTexture, bounds, normalColorTint);

            if (isLocked)
            {
                // Dims the whole button with a translucent black copy of the normal texture.
                Game1.spriteBatch.Draw(normalTexture, bounds, new Color(0, 0, 0, 50));

                // The 100 by 100 lock image starts 70 pixels in from the bottom-right corner, so
                // it overhangs the button by 30 pixels on the right and bottom.
                Game1.spriteBatch.Draw(lockTexture, new Rectangle(bounds.Left + bounds.Width - 70, bounds.Top + bounds.Height - 70, 100, 100), normalColorTint);

                // A fixed string at scale 3 is drawn 40 pixels above the button, with a 1 pixel
                // shadow drawn first so the gold copy sits on top.
                Game1.spriteBatch.DrawString(font, "$1.99", new Vector2(bounds.Left + 1, bounds.Top - 39), textShadowColor, 0f, Vector2.Zero, 3, SpriteEffects.None, 0);
                Game1.spriteBatch.DrawString(font, "$1.99", new Vector2(bounds.Left, bounds.Top - 40), Color.Gold, 0f, Vector2.Zero, 3, SpriteEffects.None, 0);

            }
            if (font != null && text != "")
            {
                // Shadow copy is offset 1 pixel right and down and drawn before the main text.
                Game1.spriteBatch.DrawString(font, text, new Vector2(textPosition.X + textOffset.X + 1f, textPosition.Y + textOffset.Y + 1f), textShadowColor, 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                Game1.spriteBatch.DrawString(font, text, new Vector2(textPosition.X + textOffset.X, textPosition.Y + textOffset.Y), textColor, 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
            }
            else
            {
                // The image is used only when there is no text, inset 20 pixels on each side of
                // the button.
                if (textTexture != null)
                    Game1.spriteBatch.Draw(textTexture, new Rectangle(bounds.Left + 20, bounds.Top + 20, bounds.Width - 40, bounds.Height - 40), normalColorTint);

            }
        }
        #endregion

    }
}
