/*
 * Shows a static about page: loads its font, two full-screen background textures and a back button
 * when constructed, draws lines of instructions and credits over the backgrounds each frame, and
 * returns to the main menu once the back button is released. Update only watches the back button
 * and changes Game1.theGame.currentState. Draw opens and closes its own sprite batch, so it must
 * not be called inside another Begin/End pair.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DorsaRio.DataClasses;
using DorsaRio.Objects;

namespace DorsaRio.GameStates
{
    public class AboutScreen
    {
        private Texture2D background;
        private Texture2D background2;
        private MenuButton mbBackButton;

        public SpriteFont font { get; set; }

        /// <summary>
        /// Content is loaded at construction, so Game1.content must already be set up before an
        /// instance is created.
        /// </summary>
        public AboutScreen() { LoadContent(); }

        public void LoadContent()
        {
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");

            background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/AboutBackground");
            background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");
            mbBackButton = new MenuButton();
            mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
            // Right-aligns the back button: its left edge sits its own width plus 20 units in from
            // the right edge of the virtual screen, 20 units below the top.
            mbBackButton.position = new Vector2(Game1.VIRTUAL_WIDTH - mbBackButton.size.X - 20, 20);
        }

        public void Update(GameTime gameTime)
        {
            mbBackButton.Update(gameTime);
            // Copies the pressed state into the drawing state each frame, so the button looks
            // pressed only while isPressed holds.
            mbBackButton.drawAsPressed = mbBackButton.isPressed;

            if (mbBackButton.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.mainMenu;
            }

        }
        public void Draw()
        {

            // Positions are in virtual-screen units; the HUD camera transform followed by scaling
            // by screenRatio maps them onto the real screen.
            Matrix finalMatrix = Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio);

            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, finalMatrix);
            // The blur texture goes down first and the about background is drawn over it, both
            // stretched across the whole virtual screen.
            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
            Game1.spriteBatch.Draw(background, new Rectangle(0,0,Game1.VIRTUAL_WIDTH,Game1.VIRTUAL_HEIGHT),Color.White);

            mbBackButton.Draw();

            drawText("A sliding tiles puzzle game! Family friendly! Ad free! Fun for everyone!", new Vector2(20,150));
            drawText("Choose either 3x3, 4x4, or 5x5 puzzle grid size in the Options screen.", new Vector2(20, 250));
            drawText("Select desired puzzle category.", new Vector2(20, 300));
            drawText("Touch and slide a tile into the empty tile slot, to rearrange the tiles back into", new Vector2(20, 350));
            drawText("their original unscrambled position to complete the puzzle!", new Vector2(20, 400));
            drawText("We hope you enjoy this game! Thank you for playing!", new Vector2(20,480));

            drawText("Designed And Developed By Sam Rivers", new Vector2(20, 580),1.5f);
            // The year is read from the device clock every time the screen is drawn.
            drawText("Copyright " + DateTime.Now.Year.ToString() + " Example Studio, LLC", new Vector2(20, 610), 1.5f);
            drawText("All Rights Reserved", new Vector2(20, 640), 1.5f);
            drawText("www.studio.example", new Vector2(20, 670), 1.5f);

            Game1.spriteBatch.End();

           
        }
        /// <summary>
        /// Draws the text twice at the given scale, 2 unless passed: first an orange copy shifted
        /// one unit right and down, then a light-yellow copy at the position, which leaves an
        /// orange edge as a shadow.
        /// </summary>
        private void drawText(string theText, Vector2 textPosition, float textScale = 2f)
        {
            Game1.spriteBatch.DrawString(font, theText, new Vector2(textPosition.X + 1, textPosition.Y + 1), Color.Orange, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, theText, textPosition, Color.LightYellow, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
        }
    }
}
