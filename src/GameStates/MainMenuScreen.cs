/*
 * Main menu with four buttons that move the game to category selection, high scores, options or
 * the about page. LoadContent places the buttons in a two-by-two grid. Update watches for a
 * release, sets Game1.theGame.currentState, prepares the target screen through its static Game1
 * instance and runs that screen's Update once in the same frame. Draw renders the backgrounds and
 * buttons inside its own sprite batch.
 */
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
    public class MainMenuScreen
    {
        private Texture2D background;
        private Texture2D background2;
        private MenuButton mbNewGame;
        private MenuButton mbHighScore;
        private MenuButton mbOptions;
        private MenuButton mbAbout;

        public SpriteFont Font { get; set; }

        public MainMenuScreen() { LoadContent(); }

        public void LoadContent()
        {
            Font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");

            background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/MainMenuBackground");
            background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");
            // All four buttons are 350x140. The left column starts 400 left of centre and so ends
            // 50 left of it; the right column starts 50 right of centre, leaving a 100-unit gap
            // split evenly about the middle. Rows sit at y 175 and 450.
            int centerScreen = Game1.VIRTUAL_WIDTH / 2;

            mbNewGame = new MenuButton();
            mbNewGame.textTexture = Game1.content.Load<Texture2D>("Buttons/newgame");
            mbNewGame.position = new Vector2(centerScreen - 400, 175);
            mbNewGame.size = new Vector2(350, 140);
            mbNewGame.hasBorderShadow = true;
            mbHighScore = new MenuButton();
            mbHighScore.textTexture = Game1.content.Load<Texture2D>("Buttons/highscore");
            mbHighScore.position = new Vector2(centerScreen - 400, 450);
            mbHighScore.size = new Vector2(350, 140);
            mbHighScore.hasBorderShadow = true;
            mbOptions = new MenuButton();
            mbOptions.textTexture = Game1.content.Load<Texture2D>("Buttons/options");
            mbOptions.position = new Vector2(centerScreen + 50, 175);
            mbOptions.size = new Vector2(350, 140);
            mbOptions.hasBorderShadow = true;
            mbAbout = new MenuButton();
            mbAbout.textTexture = Game1.content.Load<Texture2D>("Buttons/about");
            mbAbout.position = new Vector2(centerScreen + 50, 450);
            mbAbout.size = new Vector2(350, 140);
            mbAbout.hasBorderShadow = true;

        }

        public void Update(GameTime gameTime)
        {
            mbNewGame.Update(gameTime);
            mbNewGame.drawAsPressed = mbNewGame.isPressed;
            mbHighScore.Update(gameTime);
            mbHighScore.drawAsPressed = mbHighScore.isPressed;
            mbOptions.Update(gameTime);
            mbOptions.drawAsPressed = mbOptions.isPressed;
            mbAbout.Update(gameTime);
            mbAbout.drawAsPressed = mbAbout.isPressed;

            // Checked in the order new game, high scores, options, about; the first released
            // button wins and return skips the rest of Update.
            if (mbNewGame.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.selectCategory;
                // The target screen is prepared before its Update runs: category buttons are
                // built, or the score files are read, so that first update works on current data;
                // for the high-score screen this places the grid highlight and underline bar
                // before its first Draw.
                Game1.selectCategoryScreen.loadCategoryButtons();
                Game1.selectCategoryScreen.Update(gameTime);
                return;
            }
            else if (mbHighScore.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.highScore;
                Game1.highScoreScreen.fetchHighScores();
                Game1.highScoreScreen.Update(gameTime);
                return;
            }
            else if (mbOptions.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.options;
                Game1.optionScreen.Update(gameTime);
                return;
            }
            else if (mbAbout.justReleased)
            {
                Game1.theGame.currentState = GameData.gameStates.about;
                Game1.aboutScreen.Update(gameTime);
                return;
            }
        }

        public void Draw()
        {
            // Same virtual-to-screen transform as the other menu screens.
            Matrix finalMatrix = Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio);

            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, finalMatrix);

            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
            Game1.spriteBatch.Draw(background, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);

            mbNewGame.Draw();
            mbHighScore.Draw();
            mbOptions.Draw();
            mbAbout.Draw();

            Game1.spriteBatch.End();
        }

    }

}
