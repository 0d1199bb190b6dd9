/*
 * Shows the saved high-score tables for the 3x3, 4x4 and 5x5 puzzle grids, one table at a time.
 * Each grid size has its own ScoreXML store, created in LoadContent and filled from its file by
 * fetchHighScores, which the caller runs before the screen is shown. Update handles the back,
 * clear and grid-size buttons, with currentGridSize deciding which table is drawn and which one
 * Clear wipes. It also keeps the selected grid button highlighted and the underline bar beneath
 * it. Draw lays the chosen table out as a heading row, a divider and one row per record.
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
    public class HighScoreScreen
    {
        private Texture2D background;
        private Texture2D background2;
        private MenuButton mbBackButton;
        private MenuButton mbClear;
        private MenuButton mb3x3;
        private MenuButton mb4x4;
        private MenuButton mb5x5;
        /// <summary>
        /// The bar texture serves twice: as the underline whose rectangle barRec follows the
        /// selected grid button, and stretched as the divider under the column headings.
        /// </summary>
        private Texture2D bar;
        private Rectangle barRec;

        /// <summary>
        /// One score store per grid size, each bound to its own file in fetchHighScores.
        /// </summary>
        public ScoreXML scoreXML3x3;
        public ScoreXML scoreXML4x4;
        public ScoreXML scoreXML5x5;

        /// <summary>
        /// Selected grid size, 3, 4 or 5, which picks the table to draw and to clear; any other
        /// value draws only the headings, highlights no grid button and makes Clear do nothing.
        /// </summary>
        private int currentGridSize = 3;

        public SpriteFont font { get; set; }

        public HighScoreScreen() { LoadContent(); }

        public void LoadContent()
        {
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");

            background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/MainMenuBackground");
            background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");
            mbBackButton = new MenuButton();
            mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
            mbBackButton.position = new Vector2(Game1.VIRTUAL_WIDTH - mbBackButton.size.X - 20, 20);

            mbClear = new MenuButton();
            mbClear.font = font;
            mbClear.text = "Clear";
            // Clear sits level with the back button, its right edge 100 units left of the back
            // button's left edge.
            mbClear.position = new Vector2(mbBackButton.position.X - mbClear.size.X - 100, mbBackButton.position.Y);

            mb3x3 = new MenuButton();
            mb3x3.font = font;
            mb3x3.text = "3x3";
            mb3x3.textSizeScale = 3.5f;
            mb3x3.position = new Vector2(100, 120);
            mb3x3.size = new Vector2(300, 100);
            // mb3x3 is set up fully first and then passed to the MenuButton constructor for the
            // 4x4 and 5x5 buttons, which only get their own text and positions; the three stand
            // 400 units apart at x 100, 500 and 900.
            mb4x4 = new MenuButton(mb3x3);
            mb4x4.text = "4x4";
            mb4x4.position = new Vector2(500, 120);
            mb5x5 = new MenuButton(mb3x3);
            mb5x5.text = "5x5";
            mb5x5.position = new Vector2(900, 120);
            // Starts on the grid size the game currently uses, read from gridSize.X.
            currentGridSize = (int)Game1.theGame.gridSize.X;

            bar = Game1.content.Load<Texture2D>("Buttons/bar");
            // Underline bar: as wide as the grid button and 10 units below its bottom edge. For
            // mb3x3 at (100,120) sized 300x100 that gives x 100, y 230, width 300, with the bar
            // texture's own height.
            barRec = new Rectangle((int)mb3x3.position.X, (int)mb3x3.position.Y + (int)mb3x3.size.Y + 10, (int)mb3x3.size.X, bar.Height);

            // The stores get their file names and contents only when fetchHighScores runs.
            scoreXML3x3 = new ScoreXML();
            scoreXML4x4 = new ScoreXML();
            scoreXML5x5 = new ScoreXML();
        }
        /// <summary>
        /// Reloads all three tables from their files and sorts each from highest score to lowest,
        /// so Draw can show rank as list order. It then resets the selection to the game's current
        /// grid size, so a grid size picked here is dropped each time the screen is reopened.
        /// </summary>
        public void fetchHighScores()
        {
            scoreXML3x3.fileName = "3x3_scores.xml";
            scoreXML3x3.loadAndroidFile();
            scoreXML3x3.sortRecordsHighToLow();

            scoreXML4x4.fileName = "4x4_scores.xml";
            scoreXML4x4.loadAndroidFile();
            scoreXML4x4.sortRecordsHighToLow();

            scoreXML5x5.fileName = "5x5_scores.xml";
            scoreXML5x5.loadAndroidFile();
            scoreXML5x5.sortRecordsHighToLow();

            currentGridSize = (int)Game1.theGame.gridSize.X;
        }
        public void Update(GameTime gameTime)
        {
            // Every button is updated before any is checked, and drawAsPressed first copies
            // isPressed; the selection block at the end of Update then overrides this for the
            // chosen grid button.
            mbBackButton.Update(gameTime);
            mbBackButton.drawAsPressed = mbBackButton.isPressed;
            mbClear.Update(gameTime);
            mbClear.drawAsPressed = mbClear.isPressed;
            mb3x3.Update(gameTime);
            mb3x3.drawAsPressed = mb3x3.isPressed;
            mb4x4.Update(gameTime);
            mb4x4.drawAsPressed = mb4x4.isPressed;
            mb5x5.Update(gameTime);
            mb5x5.drawAsPressed = mb5x5.isPressed;

            // At most one action per frame: the else-if chain checks back, then clear, then the
            // grid buttons in that order.
            if (mbBackButton.justReleased)
            {
                // Leaving saves nothing; within this class only Clear writes a score file.
                Game1.theGame.currentState = GameData.gameStates.mainMenu;
            }
            else 
                if (mbClear.justReleased)
                {
                  // Clear empties only the table of the selected grid size and saves it straight
                  // away, with no confirmation step; the other two tables and their files are left
                  // as they are.
                  if (currentGridSize == 3)
                  {
                        scoreXML3x3.Records.Clear();
                        scoreXML3x3.saveAndroidFile();
                  }
                  else
                        if (currentGridSize == 4)
                        {
                            scoreXML4x4.Records.Clear();
                            scoreXML4x4.saveAndroidFile();
                        }
                        else
                            if (currentGridSize == 5)
                            {
                                scoreXML5x5.Records.Clear();
                                scoreXML5x5.saveAndroidFile();
                            }
                   
                }
                else
                        if (mb3x3.justReleased)
                        {
                            currentGridSize = 3;
                        }
                        else
                        if (mb4x4.justReleased)
                        {
                            currentGridSize = 4;
                        }
                        else
                        if (mb5x5.justReleased)
                        {
                            currentGridSize = 5;
                        }

            // Runs every frame, not just after a tap, so the highlight and bar also follow a
            // currentGridSize set by fetchHighScores. Example: with 4 selected, mb4x4 draws
            // pressed and the bar moves under it at x 500, 10 units below its bottom.
            if (currentGridSize == 3)
            {
                mb3x3.drawAsPressed = true;
                barRec = new Rectangle((int)mb3x3.position.X, (int)mb3x3.position.Y + (int)mb3x3.size.Y + 10, (int)mb3x3.size.X, bar.Height);
            }
            else
            if (currentGridSize == 4)
            {
                mb4x4.drawAsPressed = true;
                barRec = new Rectangle((int)mb4x4.position.X, (int)mb4x4.position.Y + (int)mb4x4.size.Y + 10, (int)mb4x4.size.X, bar.Height);
            }
            else
            if (currentGridSize == 5)
            {
                mb5x5.drawAsPressed = true;
                barRec = new Rectangle((int)mb5x5.position.X, (int)mb5x5.position.Y + (int)mb5x5.size.Y + 10, (int)mb5x5.size.X, bar.Height);
            }
        }
        public void Draw()
        {

            // Same virtual-to-screen transform as the other menu screens.
            Matrix finalMatrix = Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio);
       
            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, finalMatrix);
            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
            Game1.spriteBatch.Draw(background, new Rectangle(0,0,Game1.VIRTUAL_WIDTH,Game1.VIRTUAL_HEIGHT),Color.White);

            mbBackButton.Draw();
            mbClear.Draw();
            mb3x3.Draw();
            mb4x4.Draw();
            mb5x5.Draw();
            // Underline under the selected grid button, at barRec as last set by Update, so Update
            // has to run before the first Draw.
            Game1.spriteBatch.Draw(bar, barRec, Color.White);

            // X coordinate of each column, in the same order as the headings below: Rank 10, Score
            // 100, Date 200, Category 375, Puzzle 600, Moves 775, Time 1000.
            int[] cell = new int[8] { 10, 100, 200, 375, 600, 775, 1000, 0 };
            // Headings are drawn at y 240; the divider goes 40 below them and is 20 tall, and the
            // first record row starts at 240 + 40 + 30 = 310, with each later row 40 further down,
            // so the third row sits at 390.
            int rankPosition = 240;
            int textSpacer = 40;
            float textScale = 1.4f;

            // title bar and bar
            Game1.spriteBatch.DrawString(font, "Rank", new Vector2(cell[0], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Score", new Vector2(cell[1], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Date", new Vector2(cell[2], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Category", new Vector2(cell[3], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Puzzle", new Vector2(cell[4], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Moves", new Vector2(cell[5], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            Game1.spriteBatch.DrawString(font, "Time", new Vector2(cell[6], rankPosition), Color.Orange, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            // The divider spans the virtual width less a 10-unit margin on each side.
            Game1.spriteBatch.Draw(bar, new Rectangle(10, rankPosition + textSpacer, Game1.VIRTUAL_WIDTH-20, 20), Color.White);

            rankPosition += textSpacer + 30;

            // Rank is a running count from 1, so it equals list position plus one and depends on
            // the sort done in fetchHighScores.
            int currentRank = 0;

            if (currentGridSize == 3)
            {
                // Every record in the table gets a row; this method sets no upper limit on how
                // many.
                if (scoreXML3x3.Records.Count > 0)
                {
                    Color textColor = Color.LightGoldenrodYellow;
                    for (int i = 0; i < scoreXML3x3.Records.Count; i++)
                    {
                        // Ranks 1 to 2 get one colour, ranks 3 to 5 a second and the rest a third;
                        // the 3x3 table uses a lighter set than the 4x4 and 5x5 tables.
                        if (i < 2)
                            textColor = Color.LightYellow;
                        else if (i < 5)
                            textColor = Color.LightGoldenrodYellow;
                        else
                            textColor = Color.Orange;

                        currentRank++;
                        Game1.spriteBatch.DrawString(font, currentRank.ToString(), new Vector2(cell[0], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        // Math.Round with no mode rounds halves to the nearest even number, so a
                        // score of 2.5 shows as 2 and 3.5 as 4.
                        Game1.spriteBatch.DrawString(font, Convert.ToString(Math.Round(scoreXML3x3.Records[i].Score)), new Vector2(cell[1], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        // Date, category, puzzle name and time are drawn as the stored strings;
                        // only score and moves are converted here.
                        Game1.spriteBatch.DrawString(font, scoreXML3x3.Records[i].DatePlayed, new Vector2(cell[2], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML3x3.Records[i].Category, new Vector2(cell[3], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML3x3.Records[i].PuzzleName, new Vector2(cell[4], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML3x3.Records[i].TotalMoves.ToString(), new Vector2(cell[5], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML3x3.Records[i].TotalTime, new Vector2(cell[6], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        rankPosition = rankPosition + textSpacer;
                    }
                }
                else
                {
                    // An empty table shows one message where the first row would be.
                    Game1.spriteBatch.DrawString(font, "No Records Found For This Grid Size", new Vector2(cell[0], rankPosition), Color.LightGoldenrodYellow, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                }
            }
            else
            if (currentGridSize == 4)
            {
                // Same layout as the 3x3 branch, reading scoreXML4x4 and using the red and gold
                // colour set.
                if (scoreXML4x4.Records.Count > 0)
                {
                    Color textColor = Color.LightGoldenrodYellow;
                    for (int i = 0; i < scoreXML4x4.Records.Count; i++)
                    {
                        if (i < 2)
                            textColor = Color.IndianRed;
                        else if (i < 5)
                            textColor = Color.Goldenrod;
                        else
                            textColor = Color.LightGoldenrodYellow;

                        currentRank++;
                        Game1.spriteBatch.DrawString(font, currentRank.ToString(), new Vector2(cell[0], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, Convert.ToString(Math.Round(scoreXML4x4.Records[i].Score)), new Vector2(cell[1], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML4x4.Records[i].DatePlayed, new Vector2(cell[2], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML4x4.Records[i].Category, new Vector2(cell[3], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML4x4.Records[i].PuzzleName, new Vector2(cell[4], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML4x4.Records[i].TotalMoves.ToString(), new Vector2(cell[5], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML4x4.Records[i].TotalTime, new Vector2(cell[6], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        rankPosition = rankPosition + textSpacer;
                    }
                }
                else
                {
                    Game1.spriteBatch.DrawString(font, "No Records Found For This Grid Size", new Vector2(cell[0], rankPosition), Color.LightGoldenrodYellow, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                }
            }
            else
            if (currentGridSize == 5)
            {
                // Same as the 4x4 branch apart from the table it reads.
                if (scoreXML5x5.Records.Count > 0)
                {
                    Color textColor = Color.LightGoldenrodYellow;
                    for (int i = 0; i < scoreXML5x5.Records.Count; i++)
                    {
                        if (i < 2)
                            textColor = Color.IndianRed;
                        else if (i < 5)
                            textColor = Color.Goldenrod;
                        else
                            textColor = Color.LightGoldenrodYellow;

                        currentRank++;
                        Game1.spriteBatch.DrawString(font, currentRank.ToString(), new Vector2(cell[0], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, Convert.ToString(Math.Round(scoreXML5x5.Records[i].Score)), new Vector2(cell[1], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML5x5.Records[i].DatePlayed, new Vector2(cell[2], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML5x5.Records[i].Category, new Vector2(cell[3], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML5x5.Records[i].PuzzleName, new Vector2(cell[4], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML5x5.Records[i].TotalMoves.ToString(), new Vector2(cell[5], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, scoreXML5x5.Records[i].TotalTime, new Vector2(cell[6], rankPosition), textColor, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                        rankPosition = rankPosition + textSpacer;
                    }
                }
                else
                {
                    Game1.spriteBatch.DrawString(font, "No Records Found For This Grid Size", new Vector2(cell[0], rankPosition), Color.LightGoldenrodYellow, 0, Vector2.Zero, textScale, SpriteEffects.None, 0);
                }
            }

            // Ends the batch begun at the top of Draw; every branch falls through to here.
            Game1.spriteBatch.End();
        }
    }
}
