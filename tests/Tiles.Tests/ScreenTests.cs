/*
 * Drives the running game through its screens as a player would, with taps, drags and Back-key
 * presses at window points, then checks the current state, the screens' private fields and the
 * files they write. Every test shares one GameFixture and the static Game1 and Activity1 objects.
 * So each test first shows the screen it needs, and tests that change shared state, such as store
 * purchases, clean up after themselves. Game-play tests start on a solved board and move tiles
 * through Update alone, so only a chosen tap may draw and end a round. Store replies arrive later,
 * so the purchase tests wait for them with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Views;
using DorsaRio;
using DorsaRio.DataClasses;
using DorsaRio.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using play.billing.v3;
using Xunit;
using static Tiles.Tests.GameFixture;

namespace Tiles.Tests
{
    /// <summary>
    /// What a player does, one test each, through the game's own screens, taps at window points.
    /// </summary>
    [Collection("game")]
    public class ScreenTests
    {
        /// <summary>
        /// A collection fixture: xUnit hands the same instance to every test class in the "game"
        /// collection.
        /// </summary>
        private readonly GameFixture game;

        public ScreenTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartComesUpAtTheMainMenuWithTheSavedOptions()
        {
            Assert.Equal(GameData.gameStates.mainMenu, game.AtStart.currentState);
            // The saved options start the game on a 4 by 4 grid with sound off.
            Assert.Equal(new Vector2(4, 4), game.AtStart.gridSize);
            Assert.False(game.AtStart.soundOn);
        }

        [Fact]
        public void MainMenuButtonsOpenTheirScreens()
        {
            // Window points of the four main-menu buttons. The left column opens the category list
            // and high scores; the right column opens options and about.
            var buttons = new[] {
                (415, 245, GameData.gameStates.selectCategory),
                (415, 520, GameData.gameStates.highScore),
                (865, 245, GameData.gameStates.options),
                (865, 520, GameData.gameStates.about) };
            foreach (var (x, y, screen) in buttons)
            {
                // The game returns to the main menu before each tap, so one button's screen cannot
                // catch the next tap.
                game.ShowScreen(GameData.gameStates.mainMenu);
                game.Tap(x, y);
                Assert.Equal(screen, Game1.theGame.currentState);
            }
        }

        [Fact]
        public void OptionsStoreGridSizeAndSoundAtOnce()
        {
            game.ShowScreen(GameData.gameStates.options);
            // Sizes are tapped at x 282 on rows 282, 532 and 407. The loop ends on 4, so the
            // starting 4 by 4 is left saved.
            foreach (var (y, size) in new[] { (282, 3), (532, 5), (407, 4) })
            {
                game.Tap(282, y);
                // A fresh GameData loaded from storage shows that each tap wrote the option out at
                // once, not just set it on the game.
                GameData saved = new GameData();
                saved.loadAndroidFile();
                Assert.Equal(new Vector2(size, size), Game1.theGame.gridSize);
                Assert.Equal(new Vector2(size, size), saved.gridSize);
            }

            bool sound = Game1.theGame.soundOn;
            foreach (int x in new[] { 1095, 800 })   // the toggle, then its label
            {
                // Both points flip sound, so after the pair it is back where it started.
                game.Tap(x, 205);
                sound = !sound;
                GameData saved = new GameData();
                saved.loadAndroidFile();
                Assert.Equal(sound, Game1.theGame.soundOn);
                Assert.Equal(sound, saved.soundOn);
            }
        }

        [Fact]
        public void AboutBackReturnsToTheMainMenu()
        {
            game.ShowScreen(GameData.gameStates.about);
            // The top-right back button; later tests use the same point during game play.
            game.Tap(1160, 52);
            Assert.Equal(GameData.gameStates.mainMenu, Game1.theGame.currentState);
        }

        [Fact]
        public void BackKeyStepsBackOneScreenAPress()
        {
            Game1.theGame.currentCategory = GameData.gameCategories.General;
            // The puzzle buttons are built for General before the screen is shown, so the tap at
            // 110,400 lands on Numbers.
            Game1.selectPuzzleScreen.loadPuzzleButtons();
            game.ShowScreen(GameData.gameStates.selectPuzzle);
            game.Tap(110, 400);   // Numbers
            Assert.Equal(GameData.gameStates.gamePlay, Game1.theGame.currentState);

            // Held for three frames, Back steps back once.
            BackKey.Hold(true);
            // Back acts only on the press. Three frames held leave the game one screen back, on
            // the puzzle list, and no further.
            for (int frame = 0; frame < 3; frame++)
            {
                game.Frame();
                Assert.Equal(GameData.gameStates.selectPuzzle, Game1.theGame.currentState);
            }
            BackKey.Hold(false);
            // A frame with the key up ends the hold, so the next press counts as a new one.
            game.Frame();

            game.ShowScreen(GameData.gameStates.about);
            BackKey.Hold(true);
            game.Frame();
            BackKey.Hold(false);
            // From about, one press returns to the main menu.
            Assert.Equal(GameData.gameStates.mainMenu, Game1.theGame.currentState);
        }

        [Fact]
        public void CategoryListOpensGeneralKeepsLockedOnesAndIgnoresDrags()
        {
            game.ShowScreen(GameData.gameStates.mainMenu);
            game.Tap(415, 245);
            List<MenuButton> categories = Field<List<MenuButton>>(Game1.selectCategoryScreen, "categoryButtons");
            // Only the first category, General, is open; the other four start locked.
            Assert.Equal(new[] { false, true, true, true, true }, categories.Select(b => b.isLocked));

            // A copy of a button, locked, draws its lock too.
            MenuButton copy = new MenuButton(categories[0]) { isLocked = true };
            // Draw is called between Begin and End on the game's sprite batch, as in a draw pass.
            Game1.spriteBatch.Begin();
            copy.Draw();
            Game1.spriteBatch.End();

            game.ClearOutput();
            // Tapping the locked second category starts a purchase. The store's failure reply
            // reaches the output later, and both the screen and the lock stay as they were.
            game.Tap(350, 400);
            WaitFor(() => game.Output.Contains("Purchase failure. Error:"));
            Assert.Equal(GameData.gameStates.selectCategory, Game1.theGame.currentState);
            Assert.True(categories[1].isLocked);

            // The five buttons fit the screen, so the edge clamp takes over the row; a drag that
            // ends on a locked category neither opens nor buys it.
            game.ClearOutput();
            game.Drag(830, 400, 730);
            Assert.Equal(GameData.gameStates.selectCategory, Game1.theGame.currentState);
            Assert.DoesNotContain("Purchase", game.Output);

            // A plain tap on the open first category goes to the puzzle list for General.
            game.Tap(110, 400);
            Assert.Equal(GameData.gameStates.selectPuzzle, Game1.theGame.currentState);
            Assert.Equal(GameData.gameCategories.General, Game1.theGame.currentCategory);
        }

        [Fact]
        public void BoughtCategoryOpensOnEveryEntryOnceTheStoreReplies()
        {
            // With the Animals item in the store's inventory, the second category button unlocks
            // once the store replies.
            Activity1.m_service.CurrentInventory.Purchases.Add(new Purchase { Sku = "dorsario_dlc_animals" });
            try
            {
                // The check runs twice, so a second entry to the category screen must unlock it
                // too.
                for (int entry = 0; entry < 2; entry++)
                {
                    game.ShowScreen(GameData.gameStates.mainMenu);
                    game.Tap(415, 245);
                    List<MenuButton> categories = Field<List<MenuButton>>(Game1.selectCategoryScreen, "categoryButtons");
                    // Frames keep running during the wait, until the second button unlocks.
                    WaitFor(() => { game.Frame(); return !categories[1].isLocked; });
                    Assert.Equal(new[] { false, false, true, true, true }, categories.Select(b => b.isLocked));

                    game.Tap(350, 400);
                    Assert.Equal(GameData.gameStates.selectPuzzle, Game1.theGame.currentState);
                    // Bear as the first button shows the puzzle list was built for Animals.
                    Assert.Equal("Bear", Field<List<MenuButton>>(Game1.selectPuzzleScreen, "puzzleButtons")[0].text);
                }
            }
            finally
            {
                // Emptying the inventory and querying the store again relocks Animals for the
                // other tests. The wait covers the reply, which comes later.
                Activity1.m_service.CurrentInventory.Purchases.Clear();
                Activity1.myself.GetPurchases();
                WaitFor(() => !Activity1.myself.IsPurchased("Animals"));
            }
        }

        [Fact]
        public void PuzzleListBuildsEachCategoryRowScrollsAndOpensAPuzzle()
        {
            // Each category paired with the name of its first puzzle button.
            var firstPuzzles = new[] {
                (GameData.gameCategories.Food, "Apples"), (GameData.gameCategories.Nature, "Beach"),
                (GameData.gameCategories.Seasonal, "AmericanFlag"), (GameData.gameCategories.Animals, "Bear") };
            foreach (var (category, first) in firstPuzzles)
            {
                Game1.theGame.currentCategory = category;
                Game1.selectPuzzleScreen.loadPuzzleButtons();
                Assert.Equal(first, Field<List<MenuButton>>(Game1.selectPuzzleScreen, "puzzleButtons")[0].text);
            }
            game.ShowScreen(GameData.gameStates.selectPuzzle);
            // A drag 100 pixels left scrolls the row until the first button sits left of x 10, and
            // no puzzle opens.
            game.Drag(830, 400, 730);
            Assert.True(Field<List<MenuButton>>(Game1.selectPuzzleScreen, "puzzleButtons")[0].position.X < 10);
            Assert.Equal(GameData.gameStates.selectPuzzle, Game1.theGame.currentState);

            Game1.theGame.currentCategory = GameData.gameCategories.General;
            Game1.selectPuzzleScreen.loadPuzzleButtons();
            Assert.Equal(new[] { "Numbers", "Letters", "USA", "World" },
                Field<List<MenuButton>>(Game1.selectPuzzleScreen, "puzzleButtons").Select(b => b.text));

            game.ShowScreen(GameData.gameStates.selectPuzzle);
            // x 550 falls on the third button, USA.
            game.Tap(550, 400);
            Assert.Equal(GameData.gameStates.gamePlay, Game1.theGame.currentState);
            Assert.Equal("USA", Game1.theGame.currentPuzzleImage);

            // Back from play returns to the puzzle list.
            game.Tap(1160, 52);
            Assert.Equal(GameData.gameStates.selectPuzzle, Game1.theGame.currentState);
            Game1.theGame.currentCategory = GameData.gameCategories.Nature;
            // Back from the puzzle list goes to the categories. It resets the category to General
            // even though Nature was just set, and it clears the puzzle image.
            game.Tap(1160, 52);
            Assert.Equal(GameData.gameStates.selectCategory, Game1.theGame.currentState);
            Assert.Equal(GameData.gameCategories.General, Game1.theGame.currentCategory);
            Assert.Equal("", Game1.theGame.currentPuzzleImage);
        }

        /// <summary>
        /// Starts a text puzzle on a solved board. Taps on it go through Update only: a Draw would
        /// see the solved board and end the round.
        /// </summary>
        private static List<Tile> SolvedBoard(int size, string puzzle)
        {
            Game1.theGame.gridSize = new Vector2(size, size);
            Game1.theGame.currentCategory = GameData.gameCategories.General;
            Game1.theGame.currentPuzzleImage = puzzle;
            Game1.theGame.currentState = GameData.gameStates.gamePlay;
            Game1.gamePlayScreen.LoadGame();
            Game1.gamePlayScreen.Reset();
            // The tiles are read from the screen's own list by reflection, so later moves show up
            // in this same list.
            return Field<List<Tile>>(Game1.gamePlayScreen, "puzzleTiles");
        }

        private static void TapWithoutDraw(float x, float y)
        {
            // A press, then a release, each followed by its own Update, make one tap, with no Draw
            // in between.
            TouchScreen.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            Game1.gamePlayScreen.Update(new GameTime());
            TouchScreen.Touch(TouchLocationState.Released, new Vector2(x, y));
            Game1.gamePlayScreen.Update(new GameTime());
        }

        private static Vector2[] Slots(List<Tile> tiles)
        {
            return tiles.Select(t => t.currentGridSlot).ToArray();
        }

        [Fact]
        public void PlayMovesATileBesideTheGapOnly()
        {
            List<Tile> tiles = SolvedBoard(3, "Numbers");   // 206-pixel cells from 50,50; gap at 2,2
            // With 206-pixel cells, x 359 is column 1 and y 565 is row 2, so slot 1,2 sits beside
            // the gap. Tile 7 moves into 2,2, and tile 8, the gap, takes 1,2.
            TapWithoutDraw(359, 565);
            Assert.Equal(new Vector2(2, 2), tiles[7].currentGridSlot);
            Assert.Equal(new Vector2(1, 2), tiles[8].currentGridSlot);
            Assert.Equal(1, Field<int>(Game1.gamePlayScreen, "totalMoves"));

            Vector2[] before = Slots(tiles);
            // 153,153 is slot 0,0, not beside the gap now at 1,2, so nothing moves. A full tap
            // with a draw is fine here because the board is no longer solved.
            game.Tap(153, 153);
            Assert.Equal(before, Slots(tiles));
            Assert.Equal(1, Field<int>(Game1.gamePlayScreen, "totalMoves"));

            // Reshuffle zeroes the move count, keeps the round playing and leaves at least one
            // tile out of place.
            game.Tap(850, 200);   // Reshuffle
            Assert.Equal(0, Field<int>(Game1.gamePlayScreen, "totalMoves"));
            Assert.True(Field<bool>(Game1.gamePlayScreen, "isPlaying"));
            Assert.Contains(tiles, t => t.currentGridSlot != t.originalGridSlot);
        }

        [Fact]
        public void WinSavesOneScoreRecordInItsGridSizeTable()
        {
            List<Tile> tiles = SolvedBoard(4, "Letters");   // 155-pixel cells; gap at 3,3
            // Tapping 437,592 moves the tile at slot 2,3 into the gap at 3,3 as the first move.
            // Then 592,592, slot 3,3, moves it back, which solves the board in two moves.
            TapWithoutDraw(437, 592);
            Thread.Sleep(1100);   // a round of a second or more, so its score is not 0
            game.Tap(592, 592);
            Assert.Equal(tiles.Select(t => t.originalGridSlot), Slots(tiles));
            // These taps and this frame include a Draw, which sees the solved board, ends the
            // round and stores the record.
            game.Frame();

            ScoreXML table = new ScoreXML();
            table.fileName = "4x4_scores.xml";
            table.loadAndroidFile();
            ScoreRecord record = Assert.Single(table.Records);
            Assert.Equal(("General", "Letters", "4x4", 2), (record.Category, record.PuzzleName, record.GridSize, record.TotalMoves));
            // The stored score is the formula for the stored time and two moves, rounded to a
            // whole number.
            Assert.Equal(Math.Round(Helpers.calculateScore(record.TotalDays, record.TotalHours, record.TotalMinutes, record.TotalSeconds, 2)), record.Score);
        }

        private static void SaveTable(string fileName, params float[] scores)
        {
            // Scores are saved in the order given, not sorted.
            ScoreXML table = Table(scores);
            table.fileName = fileName;
            table.saveAndroidFile();
        }

        [Fact]
        public void HighScoresShowSortedTablesSwitchSizesAndClear()
        {
            SaveTable("3x3_scores.xml", 10, 30, 20);
            SaveTable("5x5_scores.xml", 5);
            // With a 5 by 5 game grid, the screen opens on the 5 by 5 table.
            Game1.theGame.gridSize = new Vector2(5, 5);
            game.ShowScreen(GameData.gameStates.mainMenu);
            game.Tap(415, 520);
            // The 3x3 table was saved unsorted but shows sorted and ranked once the screen opens.
            Assert.Equal(new float[] { 30, 20, 10 }, Game1.highScoreScreen.scoreXML3x3.Records.Select(r => r.Score));
            Assert.Equal(new[] { 1, 2, 3 }, Game1.highScoreScreen.scoreXML3x3.Records.Select(r => r.Rank));
            Assert.Equal(5, Field<int>(Game1.highScoreScreen, "currentGridSize"));

            foreach (var (x, size) in new[] { (650, 4), (250, 3) })
            {
                // The size tabs lie along y 170: x 650 selects 4 by 4 and x 250 selects 3 by 3.
                game.Tap(x, 170);
                Assert.Equal(size, Field<int>(Game1.highScoreScreen, "currentGridSize"));
            }

            // Clear empties only the table on show, both in memory and in its file; the 5x5 file
            // keeps its record.
            game.Tap(860, 52);   // Clear, on the 3x3 table
            ScoreXML cleared = new ScoreXML();
            cleared.fileName = "3x3_scores.xml";
            cleared.loadAndroidFile();
            ScoreXML kept = new ScoreXML();
            kept.fileName = "5x5_scores.xml";
            kept.loadAndroidFile();
            Assert.Empty(Game1.highScoreScreen.scoreXML3x3.Records);
            Assert.Empty(cleared.Records);
            Assert.Single(kept.Records);
        }

        [Fact]
        public void PurchasesGoThroughTheStoreWhichTakesNoPayment()
        {
            Activity1 activity = Activity1.myself;
            game.ClearOutput();
            // Buying returns false at once, and the store's failure reply reaches the output
            // later.
            Assert.False(activity.BuyItem("Food"));
            WaitFor(() => game.Output.Contains("Purchase failure. Error:"));

            // Only the unavailable item's name reaches the output; the canceled one's never does.
            activity.CancelItem();
            activity.ItemUnavailable();
            WaitFor(() => game.Output.Contains("android.test.item_unavailable"));
            Assert.DoesNotContain("android.test.canceled", game.Output);

            // With an empty inventory, Consume writes its message at once, so there is no wait.
            activity.Consume(2);
            Assert.Contains("There are no purchases to consume.", game.Output);

            // With a Nature item in the inventory, querying the store again marks Nature as bought
            // and no other category.
            Activity1.m_service.CurrentInventory.Purchases.Add(new Purchase { Sku = "dorsario_dlc_nature" });
            activity.GetPurchases();
            WaitFor(() => activity.IsPurchased("Nature"));
            Assert.False(activity.IsPurchased("Animals") || activity.IsPurchased("Food") || activity.IsPurchased("Seasonal"));

            // Consume empties the inventory, and querying again then drops Nature, leaving the
            // store as the other tests expect.
            activity.Consume(2);
            WaitFor(() => Activity1.m_service.CurrentInventory.Purchases.Count == 0);
            activity.GetPurchases();
            WaitFor(() => !activity.IsPurchased("Nature"));
        }
    }
}
