using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using DorsaRio.DataClasses;
using DorsaRio.Objects;
using DorsaRio.GameStates;


namespace DorsaRio
{
    /// <summary>
    /// Everything is laid out in a fixed 1280x720 virtual space. The screens and shared state are
    /// static so that each screen can reach the others.
    /// </summary>
    public class Game1 : Game
    {
        public static int VIRTUAL_WIDTH = 1280;
        public static int VIRTUAL_HEIGHT = 720;

        public static GraphicsDeviceManager graphics { get; set; }
        public static SpriteBatch spriteBatch { get; set; }
        public static ContentManager content { get; set; }  // used for both global and game-screens sprites

        public static Camera2D camera { get; set; }  // used for game-screens sprites
        public static Camera2D hudCamera { get; set; }  // used for global sprites
        public static Vector3 screenRatio { get; set; }
        public static Matrix globalTransformation { get; set; }  // used for move and scale for GAME-SCREENS ONLY

        public static GameData theGame { get; set; }

        public static MainMenuScreen mainMenuScreen {get; set;}
        public static HighScoreScreen highScoreScreen { get; set; }
        public static OptionScreen optionScreen { get; set; }
        public static AboutScreen aboutScreen { get; set; }

        public static SelectCategoryScreen selectCategoryScreen { get; set; }
        public static SelectPuzzleScreen selectPuzzleScreen { get; set; }
        public static GamePlayScreen gamePlayScreen { get; set; }

        ButtonState lastBackState;  // the Back button as the last Update saw it
        
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Iniitialize values
            content = Content;
            // Touch positions are reported in virtual 1280x720 coordinates, whatever the physical
            // resolution.
            TouchPanel.DisplayWidth = VIRTUAL_WIDTH;
            TouchPanel.DisplayHeight = VIRTUAL_HEIGHT;
            graphics.IsFullScreen = true;
#if __ANDROID__
            graphics.PreferMultiSampling = true;
#endif
            graphics.PreferredBackBufferWidth = VIRTUAL_WIDTH;
            graphics.PreferredBackBufferHeight = VIRTUAL_HEIGHT;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
#if __ANDROID__
            graphics.ApplyChanges();
#endif
            
        }

        protected override void Initialize()
        {
            // These need GraphicsDevice.Viewport, so they are computed here and not in the
            // constructor.
            screenRatio = GetScreenScale();
            // This is the inverse of the screen scale. A 1920x1080 viewport gives a scale of 1.5,
            // so this matrix scales by 1/1.5.
            globalTransformation = GetGlobalTransformation();

            // INSTANTIATE STATIC THEGAME VARIABLE
            theGame = new GameData();
            theGame.loadAndroidFile();
            // The game always starts at the main menu.
            theGame.currentState = GameData.gameStates.mainMenu;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            camera = new Camera2D();
            // Centre of the virtual screen, (640, 360).
            camera.Origin = new Vector2(VIRTUAL_WIDTH / 2, VIRTUAL_HEIGHT / 2);
            hudCamera = new Camera2D();
            
            mainMenuScreen = new MainMenuScreen();
            highScoreScreen = new HighScoreScreen();
            optionScreen = new OptionScreen();
            aboutScreen = new AboutScreen();

            selectCategoryScreen = new SelectCategoryScreen();
            selectPuzzleScreen = new SelectPuzzleScreen();
            gamePlayScreen = new GamePlayScreen();
        }

        protected override void UnloadContent()
        {
        }

        public Vector3 GetScreenScale()
        {
            float scaleX = (float)GraphicsDevice.Viewport.Width / Game1.VIRTUAL_WIDTH;
            float scaleY = (float)GraphicsDevice.Viewport.Height / Game1.VIRTUAL_HEIGHT;
            return new Vector3(scaleX, scaleY, 1.0f);

        }

        public Matrix GetGlobalTransformation()
        {
            return Matrix.Invert(Matrix.CreateScale(GetScreenScale()));
        }

        protected override void Update(GameTime gameTime)
        {
            // For Mobile devices, the Back button steps back to the previous screen, once a press
            ButtonState backState = GamePad.GetState(PlayerIndex.One).Buttons.Back;
            if (backState == ButtonState.Pressed && lastBackState == ButtonState.Released)
            {
                // Back goes from gamePlay to selectPuzzle to selectCategory. From every other
                // state it goes to mainMenu.
                if ( theGame.currentState == GameData.gameStates.gamePlay)
                {
                    theGame.currentState = GameData.gameStates.selectPuzzle;
                }
                else if ( theGame.currentState == GameData.gameStates.selectPuzzle)
                {
                    theGame.currentState = GameData.gameStates.selectCategory;
                }
                else
                {
                    theGame.currentState = GameData.gameStates.mainMenu;
                }
            }
            lastBackState = backState;
            
            // Any state not matched here falls through to gamePlayScreen. A new state needs its
            // own branch here and in Draw.
            if (theGame.currentState == GameData.gameStates.mainMenu)
            {
                mainMenuScreen.Update(gameTime);
            }
            else if (theGame.currentState == GameData.gameStates.highScore)
            {
                highScoreScreen.Update(gameTime);
            }
            else if (theGame.currentState == GameData.gameStates.options)
            {
                optionScreen.Update(gameTime);
            }
            else if (theGame.currentState == GameData.gameStates.about)
            {
                aboutScreen.Update(gameTime);
            }
            else if ( theGame.currentState == GameData.gameStates.selectCategory )
            {
                selectCategoryScreen.Update(gameTime);
            }
            else if ( theGame.currentState == GameData.gameStates.selectPuzzle )
            {
                selectPuzzleScreen.Update(gameTime);
            }
            else
            {
                gamePlayScreen.Update(gameTime);
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The whole back buffer is cleared each frame before the active screen draws.
            GraphicsDevice.Clear(new Color(50, 50, 60, 255));
            if (theGame.currentState == GameData.gameStates.mainMenu)
            {
                mainMenuScreen.Draw();
            }
            else if (theGame.currentState == GameData.gameStates.highScore)
            {
                highScoreScreen.Draw();
            }
            else if (theGame.currentState == GameData.gameStates.options)
            {
                optionScreen.Draw();
            }
            else if (theGame.currentState == GameData.gameStates.about)
            {
                aboutScreen.Draw();
            }
            else if (theGame.currentState == GameData.gameStates.selectCategory)
            {
                selectCategoryScreen.Draw();
            }
            else if (theGame.currentState == GameData.gameStates.selectPuzzle)
            {
                selectPuzzleScreen.Draw();
            }
            else
            {
                gamePlayScreen.Draw();
            }

            base.Draw(gameTime);
        }

    }
}
