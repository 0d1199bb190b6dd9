/*
 * Builds and runs the options menu, where the player picks a square grid size of 3, 4 or 5, turns
 * sound effects on or off, and goes back to the main menu. The constructor loads all textures and
 * lays out the widgets once, and after that Update and Draw run every frame. Update first sets the
 * option and toggle textures from the shared settings on Game1.theGame, then polls each widget. It
 * then acts on at most one released button, writes the new setting back and calls saveAndroidFile.
 * Draw paints both backgrounds and every widget inside a single sprite batch in virtual-screen
 * coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using DorsaRio.Objects;
using Microsoft.Xna.Framework.Input;
using DorsaRio.DataClasses;
using Microsoft.Xna.Framework.Media;

namespace DorsaRio.GameStates
{
    public class OptionScreen
    {
        public SpriteFont font { get; set; }

        Texture2D background;
        Texture2D background2;

        Texture2D toggleOnTexture;
        Texture2D toggleOffTexture;
        Texture2D optionOnTexture;
        Texture2D optionOffTexture;

        MenuButton mbBackButton;
        TextLabel labelGridSize;
        MenuButton mbGridSize3x3;
        MenuButton mbGridSize4x4;
        MenuButton mbGridSize5x5;
        MenuButton labelSoundEffects;
        MenuButton mbSoundEffects;

        /// <summary>
        /// Content is loaded right away, so Game1.content must already be usable when an
        /// OptionScreen is created.
        /// </summary>
        public OptionScreen()
        {
            LoadContent();
        }

        public void LoadContent()
        {
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");

            background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/MainMenuBackground");
            background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");
            toggleOffTexture = Game1.content.Load<Texture2D>("Buttons/toggleOff");
            toggleOnTexture = Game1.content.Load<Texture2D>("Buttons/toggleOn");
            optionOffTexture = Game1.content.Load<Texture2D>("Buttons/optionOff");
            optionOnTexture = Game1.content.Load<Texture2D>("Buttons/optionOn");

            mbBackButton = new MenuButton();
            mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
            // Places the back button 20 units from the right and top edges, using whatever size
            // the button has at this point, since none is assigned here.
            mbBackButton.position = new Vector2(Game1.VIRTUAL_WIDTH - mbBackButton.size.X - 20, 20);

            labelGridSize = new TextLabel();
            labelGridSize.font = font;
            labelGridSize.text = "Grid Size:";
            labelGridSize.sizeScale = 3.5f;
            labelGridSize.size = new Vector2(400, 100);
            labelGridSize.position = new Vector2(100, 150);
            labelGridSize.textColor = new Color(255, 104, 0, 216);
            labelGridSize.shadowColor = new Color(126, 0, 128, 182);

            mbGridSize3x3 = new MenuButton();
            mbGridSize3x3.font = font;
            mbGridSize3x3.text = "3 x 3";
            mbGridSize3x3.textSizeScale = 3.25f;
            mbGridSize3x3.size = new Vector2(264, 64);
            // Every grid button starts with the off texture, and Update swaps in the on texture
            // each frame for the current size.
            mbGridSize3x3.normalTexture = optionOffTexture;
            mbGridSize3x3.pressedTexture = optionOffTexture;
            mbGridSize3x3.position = new Vector2(150, 250);

            // Built from the 3x3 button, so only the text and position are set afterwards; the
            // three buttons are spaced 125 units apart vertically (250, 375, 500).
            mbGridSize4x4 = new MenuButton(mbGridSize3x3);
            mbGridSize4x4.text = "4 x 4";
            mbGridSize4x4.position = new Vector2(150, 375);

            mbGridSize5x5 = new MenuButton(mbGridSize4x4);
            mbGridSize5x5.text = "5 x 5";
            mbGridSize5x5.position = new Vector2(150, 500);

            // The sound label is a MenuButton on a blank texture rather than a TextLabel, so
            // tapping the words also toggles sound, as handled at the end of Update.
            labelSoundEffects = new MenuButton();
            labelSoundEffects.font = font;
            labelSoundEffects.text = "Sound Effects:";
            labelSoundEffects.textSizeScale = 3.5f;
            labelSoundEffects.normalTexture = Game1.content.Load<Texture2D>("Textures/blankSquare");
            labelSoundEffects.pressedTexture = Game1.content.Load<Texture2D>("Textures/blankSquare");
            labelSoundEffects.size = new Vector2(400, 100);
            labelSoundEffects.position = new Vector2(600, 150);

            mbSoundEffects = new MenuButton();
            mbSoundEffects.normalTexture = toggleOffTexture;
            mbSoundEffects.pressedTexture = toggleOffTexture;
            mbSoundEffects.font = font;
            mbSoundEffects.text = "Off";
            mbSoundEffects.textOffset = new Vector2(30, 0);
            mbSoundEffects.size = new Vector2(170, 80);
            // Places the toggle 10 units right of the label's right edge, so its X is 600 + 400 +
            // 10 = 1010.
            mbSoundEffects.position = new Vector2(labelSoundEffects.position.X + labelSoundEffects.size.X + 10, 165);
        }

        public void Update(GameTime gameTime)
        {
            mbBackButton.Update(gameTime);
            mbBackButton.drawAsPressed = mbBackButton.isPressed;

            // Only gridSize.X is checked. If it holds anything other than 3, 4 or 5, no branch
            // runs and the buttons keep the textures from the previous frame.
            if (Game1.theGame.gridSize.X == 3)
            {
                mbGridSize3x3.normalTexture = optionOnTexture;
                mbGridSize3x3.pressedTexture = optionOnTexture;
                mbGridSize4x4.normalTexture = optionOffTexture;
                mbGridSize4x4.pressedTexture = optionOffTexture;
                mbGridSize5x5.normalTexture = optionOffTexture;
                mbGridSize5x5.pressedTexture = optionOffTexture;
            }
            else if (Game1.theGame.gridSize.X == 4)
            {
                mbGridSize3x3.normalTexture = optionOffTexture;
                mbGridSize3x3.pressedTexture = optionOffTexture;
                mbGridSize4x4.normalTexture = optionOnTexture;
                mbGridSize4x4.pressedTexture = optionOnTexture;
                mbGridSize5x5.normalTexture = optionOffTexture;
                mbGridSize5x5.pressedTexture = optionOffTexture;
            }
            else if (Game1.theGame.gridSize.X == 5)
            {
                mbGridSize3x3.normalTexture = optionOffTexture;
                mbGridSize3x3.pressedTexture = optionOffTexture;
                mbGridSize4x4.normalTexture = optionOffTexture;
                mbGridSize4x4.pressedTexture = optionOffTexture;
                mbGridSize5x5.normalTexture = optionOnTexture;
                mbGridSize5x5.pressedTexture = optionOnTexture;
            }

            labelGridSize.Update(gameTime);

            mbGridSize3x3.Update(gameTime);
            // Pressed state is copied into drawAsPressed after Update, so the button shows pressed
            // only while isPressed holds this frame.
            mbGridSize3x3.drawAsPressed = mbGridSize3x3.isPressed;

            mbGridSize4x4.Update(gameTime);

            mbGridSize4x4.drawAsPressed = mbGridSize4x4.isPressed;

            mbGridSize5x5.Update(gameTime);

            mbGridSize5x5.drawAsPressed = mbGridSize5x5.isPressed;

            labelSoundEffects.Update(gameTime);

            // Text and offset flip with the setting: "On" at -30 and "Off" at +30, the latter
            // matching the initial state from LoadContent.
            if (Game1.theGame.soundOn)
            {
                mbSoundEffects.normalTexture = toggleOnTexture;
                mbSoundEffects.pressedTexture = toggleOnTexture;
                mbSoundEffects.text = "On";
                mbSoundEffects.textOffset = new Vector2(-30, 0);
            }
            else
            {
                mbSoundEffects.normalTexture = toggleOffTexture;
                mbSoundEffects.pressedTexture = toggleOffTexture;
                mbSoundEffects.text = "Off";
                mbSoundEffects.textOffset = new Vector2(30, 0);
            }
            mbSoundEffects.Update(gameTime);

            // Reset every frame and then set if either the label or the toggle is held, so
            // pressing the label also makes the toggle look pressed.
            mbSoundEffects.drawAsPressed = false;
            if (labelSoundEffects.isPressed || mbSoundEffects.isPressed)
            {
                mbSoundEffects.drawAsPressed = true;
            }

            // Because this is an else-if chain, only one action runs per frame, with the back
            // button taking precedence over the grid and sound buttons.
            if (mbBackButton.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.mainMenu;
            }
            else if (mbGridSize3x3.justReleased)
            {
                Game1.theGame.gridSize = new Vector2(3, 3);
                // Each grid change is saved right away, so leaving the screen needs no extra save
                // step.
                Game1.theGame.saveAndroidFile();
            }
            else if (mbGridSize4x4.justReleased)
            {
                Game1.theGame.gridSize = new Vector2(4, 4);
                Game1.theGame.saveAndroidFile();
            }
            else if (mbGridSize5x5.justReleased)
            {
                Game1.theGame.gridSize = new Vector2(5, 5);
                Game1.theGame.saveAndroidFile();
            }
            else if (labelSoundEffects.justReleased || mbSoundEffects.justReleased)
            {
                // Inverts the shared flag. The toggle's look follows from soundOn at the start of
                // the next Update, not in this frame.
                Game1.theGame.soundOn = !Game1.theGame.soundOn;
                Game1.theGame.saveAndroidFile();
            }
        }

        public void Draw()
        {
            // The HUD camera transform is multiplied by a scale of screenRatio, so all drawing
            // below uses virtual coordinates that are scaled to the real screen.
            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio));

            // background2 is drawn first and background over it, both stretched to the virtual
            // size. With NonPremultiplied blending, transparent parts of background let
            // background2 show through.
            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
            Game1.spriteBatch.Draw(background, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);

            // Widgets are drawn after the backgrounds so they appear on top; with Deferred
            // sorting, calls are drawn in this order.
            mbBackButton.Draw();
            labelGridSize.Draw();
            mbGridSize3x3.Draw();
            mbGridSize4x4.Draw();
            mbGridSize5x5.Draw();
            labelSoundEffects.Draw();
            mbSoundEffects.Draw();

            Game1.spriteBatch.End();
        }
    }
}
