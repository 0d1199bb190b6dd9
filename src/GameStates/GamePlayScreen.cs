/*
 * Runs one sliding-tile puzzle screen: it loads fonts, sounds and buttons, then builds a square
 * board of puzzle tiles from either a picture or numbered/lettered blank squares. The board is
 * scrambled by random legal moves of the blank tile. Each frame, Update handles the buttons, the
 * timer and the score, lets the player drag tiles and swaps a released tile with the blank when
 * they are adjacent. Draw renders the board, checks for a win and appends a score record to an XML
 * file named after the grid size. The constructor loads content, and LoadGame must run before
 * Update or Draw because it sets the frame, the image texture and the tiles; all methods share
 * puzzleTiles, blankTileIndex and Game1.theGame.gridSize.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using DorsaRio.Objects;
using DorsaRio.DataClasses;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace DorsaRio.GameStates
{
    public class GamePlayScreen
    {
        Texture2D background; //Background Image 
        /// <summary>
        /// Full-screen backdrop that Draw paints, tinted light yellow.
        /// </summary>
        Texture2D background2;
        MenuButton mbBackButton;
        MenuButton mbReshuffle;
        MenuButton mbShowHint;
        /// <summary>
        /// Source texture that getClipRegion slices into cells; set by LoadGame or
        /// loadLettersNumbersGame and passed to every tile in Draw.
        /// </summary>
        Texture2D imageTexture;
        /// <summary>
        /// Frame picture drawn behind the tiles; LoadGame picks it by category and column count.
        /// </summary>
        Texture2D borderFrame;

        /// <summary>
        /// Picks the blank tile's direction on each shuffle step.
        /// </summary>
        Random rnd = new Random();
        Random rnd2 = new Random();

        /// <summary>
        /// Screen rectangle for borderFrame, computed by setBorderFramePosition from gridPosition
        /// and gridSize.
        /// </summary>
        Rectangle borderFrameRec;

        /// <summary>
        /// Ring of tiles one slot outside the board on every side, used as walls by
        /// collidesWithAnotherObject; Draw never draws them.
        /// </summary>
        List<Tile> borderTiles;
        /// <summary>
        /// Tiles in row-major order of their solved slot, so index = y * columns + x; the list
        /// order never changes, and a tile moves only by changing currentGridSlot and its
        /// positions.
        /// </summary>
        List<Tile> puzzleTiles;

        SoundEffect clickSound;
        SoundEffect cheerSound;

        /// <summary>
        /// Index in puzzleTiles of the blank tile, or -1 before a board is built; it stays fixed
        /// while that tile moves between slots.
        /// </summary>
        int blankTileIndex = -1;

        /// <summary>
        /// Pixel side of the square board in virtual coordinates, set in LoadContent.
        /// </summary>
        int gridSize;
        Vector2 gridPosition;
        /// <summary>
        /// True from the end of a shuffle until the win; it gates the timer, tile input and the win
        /// check.
        /// </summary>
        bool isPlaying;

        /// <summary>
        /// startTime is set when a shuffle ends; while playing, stopTime is the current frame's
        /// time and timeLength is their difference, which stops changing after a win.
        /// </summary>
        DateTime startTime;
        DateTime stopTime;
        TimeSpan timeLength;

        TextLabel labelTimer;

        TextLabel labelMoveCount;
        /// <summary>
        /// Counts only the player's swaps; Reshuffle sets it back to 0, and its own moves do not
        /// count.
        /// </summary>
        int totalMoves;

        /// <summary>
        /// Rounded result of Helpers.calculateScore from elapsed time and moves.
        /// </summary>
        float score;
        TextLabel labelScore;

        //Score Stuff
        ScoreRecord scoreRecord;

        public SpriteFont font { get; set; }

        /// <summary>
        /// Loading in the constructor means Game1.content must be ready before this screen is
        /// created.
        /// </summary>
        public GamePlayScreen()
        {
            LoadContent();
        }

        public void LoadContent()
        {
            // Keeps Update from touching tiles before LoadGame has built a board.
            isPlaying = false;
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");
            background = Game1.content.Load<Texture2D>(@"Backgrounds/Titlescreens/MainMenuBackground");
            background2 = Game1.content.Load<Texture2D>(@"Backgrounds/blur2");
            clickSound = Game1.content.Load<SoundEffect>(@"Sounds/click");
            cheerSound = Game1.content.Load<SoundEffect>("Sounds/cheering1");


            // Create the back button for the game playscreen
            mbBackButton = new MenuButton();
            mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
            // Anchors the back button 20 px from the top and right edges, using whatever size the
            // button reports after its texture is set.
            mbBackButton.position = new Vector2(Game1.VIRTUAL_WIDTH - mbBackButton.size.X - 20f, 20f);

            // Create the Show Hint button
            mbShowHint = new MenuButton();
            mbShowHint.font = font;
            mbShowHint.text = "Hint";
            mbShowHint.textSizeScale = 2.5f;
            mbShowHint.size = new Vector2(260f, 110f);
            // Puts Hint at the right edge, 60 px below the bottom of the back button.
            mbShowHint.position = new Vector2(Game1.VIRTUAL_WIDTH - mbShowHint.size.X - 20f, mbBackButton.position.Y + mbBackButton.size.Y + 60f);

            // Create the Reshuffle button
            mbReshuffle = new MenuButton();
            mbReshuffle.font = font;
            mbReshuffle.text = "Reshuffle";
            mbReshuffle.textSizeScale = 2.5f;
            mbReshuffle.size = new Vector2(260f, 110f);
            // Puts Reshuffle 20 px to the left of Hint, on the same row.
            mbReshuffle.position = new Vector2(mbShowHint.position.X - mbReshuffle.size.X - 20f, mbShowHint.position.Y);

            // Define the grid size and the position of that grid
            gridSize = Game1.VIRTUAL_HEIGHT - 100;
            gridPosition = new Vector2(50f, 50f);

            // Create and initialize our collections
            borderTiles = new List<Tile>();
            borderTiles.Clear();

            puzzleTiles = new List<Tile>();
            puzzleTiles.Clear();

            // Zero times, so the timer label reads 00:00 until a game starts.
            startTime = new DateTime();
            stopTime = new DateTime();
            timeLength = new TimeSpan();

            // Create the timer label
            labelTimer = new TextLabel();
            labelTimer.font = font;
            labelTimer.text = "Time: ";
            labelTimer.sizeScale = 2.5f;
            labelTimer.textColor = new Color(255, 104, 0, 216); // Make the color of the letters orange.
            labelTimer.shadowColor = new Color(126, 0, 128, 182); // Make the letters dark purple.
            // The three labels share the Reshuffle button's X and stack 80 px apart, at 320, 400
            // and 480.
            labelTimer.position = new Vector2(mbReshuffle.position.X, 320);

            // Create the move count label
            labelMoveCount = new TextLabel();
            labelMoveCount.font = font;
            labelMoveCount.text = "Moves Made: " + Convert.ToString(totalMoves);
            labelMoveCount.sizeScale = 2.5f;
            labelMoveCount.textColor = new Color(255, 104, 0, 216); // Make the color of the letters orange.
            labelMoveCount.shadowColor = new Color(126, 0, 128, 182); // Make the letters dark purple.
            labelMoveCount.position = new Vector2(labelTimer.position.X, 400);

            // Create the score label
            labelScore = new TextLabel();
            labelScore.font = font;
            labelScore.text = "Score: 0";
            labelScore.sizeScale = 2.5f;
            labelScore.textColor = new Color(255, 104, 0, 216); // Make the color of the letters orange.
            labelScore.shadowColor = new Color(126, 0, 128, 182); // Make the letters dark purple.
            labelScore.position = new Vector2(labelTimer.position.X, 480);
        }

        /// <summary>
        /// Grows the board rectangle into a frame 20 px wider on the left and right, 30 px taller
        /// above and 25 px taller below; with gridSize 600 and gridPosition (50, 50), it becomes
        /// (30, 20, 640, 655).
        /// </summary>
        public void setBorderFramePosition()
        {
            borderFrameRec = new Rectangle((int)(gridPosition.X) - 20, (int)gridPosition.Y - 30, gridSize + 40, gridSize + 55);
        }

        /// <summary>
        /// Converts a grid slot to a pixel position. The tile side uses the column count for both
        /// axes, so the board is treated as square, and it is truncated to an int. With gridSize
        /// 600 and 3 columns, the tile is 200 and slot (2, 1) maps to (450, 250); the border slot
        /// (-1, 0) maps to (-150, 50).
        /// </summary>
        public Vector2 getTilePosition(Vector2 gridLocation)
        {
            int tileSize = (int)(gridSize / Game1.theGame.gridSize.X);

            int x = (int)gridPosition.X + (int)(gridLocation.X * tileSize);
            int y = (int)gridPosition.Y + (int)(gridLocation.Y * tileSize);

            return new Vector2(x, y);
        }

        /// <summary>
        /// Cuts the image into equal cells, one per slot, with integer division, so leftover pixels
        /// on the right and bottom are never shown; a 1000 px wide image with 3 columns gives 333
        /// px cells, and slot x = 2 starts at 666.
        /// </summary>
        public Rectangle getClipRegion(Vector2 gridLocation)
        {
            int width = (int)(imageTexture.Width / Game1.theGame.gridSize.X);
            int height = (int)(imageTexture.Height / Game1.theGame.gridSize.Y);
            return new Rectangle((int)(width * gridLocation.X), (int)(height * gridLocation.Y), width, height);
        }

        /// <summary>
        /// Builds the same board as LoadGame's picture path, but on a blank square texture with a
        /// label on each tile: numbers 1 upward, or Helpers.convertToLetter of the 0-based index
        /// when loadLetters is true.
        /// </summary>
        private void loadLettersNumbersGame(bool loadLetters = false)
        {
            blankTileIndex = -1;
            isPlaying = true;
            imageTexture = Game1.content.Load<Texture2D>(@"Textures/blankSquare");

            puzzleTiles.Clear();
            borderTiles.Clear();

            // Tile size is kept as a float here, while getTilePosition spaces tiles by the
            // truncated size.
            Vector2 tileSize = new Vector2(gridSize / Game1.theGame.gridSize.X, gridSize / Game1.theGame.gridSize.Y);
            int tileCount, i;

            // Create the border tiles for each row of tiles
            for (int y = 0; y < Game1.theGame.gridSize.Y; y++)
            {
                // Create the tile at the far left side of the row
                Tile tile = new Tile(null);
                tile.currentGridSlot = new Vector2(-1, y);
                tile.position = getTilePosition(tile.currentGridSlot);
                tile.size = tileSize;
                borderTiles.Add(tile);

                // Create the tile at the far right side of the row
                Tile tile2 = new Tile(null);
                tile2.currentGridSlot = new Vector2(Game1.theGame.gridSize.X, y);
                tile2.position = getTilePosition(tile2.currentGridSlot);
                tile2.size = tileSize;
                borderTiles.Add(tile2);
            }

            // Create the border tiles for each column of tiles
            for (int x = 0; x < Game1.theGame.gridSize.X; x++)
            {
                // Create the tile at the top of the grid
                Tile tile = new Tile(null);
                tile.currentGridSlot = new Vector2(x, -1);
                tile.position = getTilePosition(tile.currentGridSlot);
                tile.size = tileSize;
                borderTiles.Add(tile);

                // Create the tile at the bottom of the grid
                Tile tile2 = new Tile(null);
                tile2.currentGridSlot = new Vector2(x, Game1.theGame.gridSize.Y);
                tile2.position = getTilePosition(tile2.currentGridSlot);
                tile2.size = tileSize;
                borderTiles.Add(tile2);
            }

            // i runs across the row-major loop, so the tile at slot (x, y) gets label index y *
            // columns + x.
            i = 0;
            for (int y = 0; y < Game1.theGame.gridSize.Y; y++)
            {
                for (int x = 0; x < Game1.theGame.gridSize.X; x++)
                {
                    Tile tile = new Tile(null);

                    // Each tile shows the image cell of its solved slot; originalGridSlot below is
                    // the slot checkIfWon compares against.
                    tile.clipRegion = getClipRegion(new Vector2(x, y));
                    tile.currentGridSlot = new Vector2(x, y);
                    tile.position = getTilePosition(tile.currentGridSlot);
                    tile.originalPosition = getTilePosition(tile.currentGridSlot);
                    tile.size = tileSize;

                    tile.originalGridSlot = new Vector2(x, y);
                    tile.targetPosition = getTilePosition(tile.originalGridSlot);

                    tile.font = font;
                    tile.text = "";
                    if (loadLetters)
                    {
                        tile.text = Helpers.convertToLetter(i);
                    }
                    else
                    {
                        tile.text = Convert.ToString((i + 1));
                    }
                    i++;

                    // Label scale shrinks as the grid grows; other column counts keep the tile's
                    // own default scale.
                    if (Game1.theGame.gridSize.X == 3f)
                    {
                        tile.textSizeScale = 8.0f;
                    }
                    else if (Game1.theGame.gridSize.X == 4f)
                    {
                        tile.textSizeScale = 6.0f;
                    }
                    else if (Game1.theGame.gridSize.X == 5f)
                    {
                        tile.textSizeScale = 4.5f;
                    }

                    // The tile whose solved slot is bottom-right becomes the blank, so on a 3x3
                    // board the tile labelled 9 is the blank.
                    if (y == Game1.theGame.gridSize.Y - 1 && x == Game1.theGame.gridSize.X - 1)
                    {
                        tile.isTheBlankTile = true;
                    }

                    puzzleTiles.Add(tile);
                }
            }

            // Find out where the blank tile is
            tileCount = puzzleTiles.Count;

            for (int x = 0; x < tileCount; x++)
            {
                if (puzzleTiles[x].isTheBlankTile == true)
                {
                    blankTileIndex = x;
                    break;
                }
            }            
            // Shuffle the tiles
            Reshuffle();

            // Setup the border frame
            setBorderFramePosition();
        }

        /// <summary>
        /// Starts a new game for the current category, image and grid size. The frame texture path
        /// is built from the category and column count. The alphanumeric Numbers and Letters
        /// puzzles are handed off to loadLettersNumbersGame, and every other choice, including
        /// other alphanumeric names, is built from a picture.
        /// </summary>
        public void LoadGame()
        {
            // This default keeps a frame loaded for column counts other than 3, 4 or 5.
            borderFrame = Game1.content.Load<Texture2D>(@"Textures/" + Convert.ToString(Game1.theGame.currentCategory) + "/Frame3x3");
            if (Game1.theGame.gridSize.X == 3f)
            {
                borderFrame = Game1.content.Load<Texture2D>(@"Textures/" + Convert.ToString(Game1.theGame.currentCategory) + "/Frame3x3");
            }
            else if (Game1.theGame.gridSize.X == 4f)
            {
                borderFrame = Game1.content.Load<Texture2D>(@"Textures/" + Convert.ToString(Game1.theGame.currentCategory) + "/Frame4x4");
            }
            else if (Game1.theGame.gridSize.X == 5f)
            {
                borderFrame = Game1.content.Load<Texture2D>(@"Textures/" + Convert.ToString(Game1.theGame.currentCategory) + "/Frame5x5");
            }

            // Compares the category with the enum value through int casts.
            if ((int)Game1.theGame.currentCategory == (int)GameData.imageCategory.Alphanumeric)
            {
                if (Game1.theGame.currentPuzzleImage == "Numbers")
                {
                    loadLettersNumbersGame(false);
                    return;
                }
                else if (Game1.theGame.currentPuzzleImage == "Letters")
                {
                    loadLettersNumbersGame(true);
                    return;
                }
            }

            blankTileIndex = -1;
            isPlaying = true;
            // Loads the picture from PuzzleImages/<category>/<image>.
            imageTexture = Game1.content.Load<Texture2D>(@"PuzzleImages/" + Game1.theGame.currentCategory + "/" + Game1.theGame.currentPuzzleImage);

            puzzleTiles.Clear();
            borderTiles.Clear();

            Vector2 tileSize = new Vector2(gridSize / Game1.theGame.gridSize.X, gridSize / Game1.theGame.gridSize.Y);
            int tileCount;

            // Create the border tiles for each row of tiles
            for (int y = 0; y < Game1.theGame.gridSize.Y; y++)
            {
                // Create the tile at the far left side of the row
                Tile tile = new Tile(null);
                tile.currentGridSlot = new Vector2(-1, y);
                tile.position = getTilePosition(tile.currentGridSlot);
                tile.size = tileSize;
                borderTiles.Add(tile);

                // Create the tile at the far right side of the row
                Tile tile2 = new Tile(null);
                tile2.currentGridSlot = new Vector2(Game1.theGame.gridSize.X, y);
                tile2.position = getTilePosition(tile2.currentGridSlot);
                tile2.size = tileSize;
                borderTiles.Add(tile2);
            } 
            
            // Create the border tiles for each column of tiles
            for (int x = 0; x < Game1.theGame.gridSize.X; x++)
            {
                // Create the tile at the top of the grid
                Tile tile = new Tile(null);
                tile.currentGridSlot = new Vector2(x, -1);
                tile.position = getTilePosition(tile.currentGridSlot);
                tile.size = tileSize;
                borderTiles.Add(tile);

                // Create the tile at the bottom of the grid
                Tile tile2 = new Tile(null);
                tile2.currentGridSlot = new Vector2(x, Game1.theGame.gridSize.Y);
                tile2.position = getTilePosition(tile2.currentGridSlot);
                tile2.size = tileSize;
                borderTiles.Add(tile2);
            }

            // Same row-major build as the letters and numbers board, minus the labels; the
            // bottom-right tile becomes the blank.
            for (int y = 0; y < Game1.theGame.gridSize.Y; y++)
            {
                for (int x = 0; x < Game1.theGame.gridSize.X; x++)
                {
                    Tile tile = new Tile(null);

                    tile.clipRegion = getClipRegion(new Vector2(x, y));
                    tile.currentGridSlot = new Vector2(x, y);
                    tile.position = getTilePosition(tile.currentGridSlot);
                    tile.originalPosition = getTilePosition(tile.currentGridSlot);
                    tile.size = tileSize;

                    tile.originalGridSlot = new Vector2(x, y);
                    tile.targetPosition = getTilePosition(tile.originalGridSlot);

                    if (y == Game1.theGame.gridSize.Y - 1 && x == Game1.theGame.gridSize.X - 1)
                    {
                        tile.isTheBlankTile = true;
                    }

                    puzzleTiles.Add(tile);
                }
            }

            // Find out where the blank tile is
            tileCount = puzzleTiles.Count;

            for (int x = 0; x < tileCount; x++)
            {
                if (puzzleTiles[x].isTheBlankTile == true)
                {
                    blankTileIndex = x;
                    break;
                }
            }

            // Shuffle the tiles
            Reshuffle();

            // Setup the border frame
            setBorderFramePosition();
        }

        /// <summary>
        /// Puts every tile back in its solved slot and clears its press state, so the blank returns
        /// to the bottom-right; Reshuffle relies on this to start from a solved board.
        /// </summary>
        public void Reset()
        {
            int tileCount = puzzleTiles.Count;

            for (int x = 0; x < tileCount; x++)
            {
                puzzleTiles[x].isPressed = false;
                puzzleTiles[x].justReleased = false;
                puzzleTiles[x].drawAsPressed = false;

                // previousGridSlot and previousPosition are set equal to the current values, so no
                // tile records a pending move.
                puzzleTiles[x].currentGridSlot = puzzleTiles[x].originalGridSlot;
                puzzleTiles[x].position = getTilePosition(puzzleTiles[x].currentGridSlot);
                puzzleTiles[x].targetPosition = getTilePosition(puzzleTiles[x].currentGridSlot);
                puzzleTiles[x].previousGridSlot = puzzleTiles[x].currentGridSlot;
                puzzleTiles[x].previousPosition = puzzleTiles[x].position;
            }
        }

        /// <summary>
        /// Scrambles the board by making 500 random moves of the blank tile, starting from the
        /// solved state. Because each applied move is a real swap with a neighbouring tile, the
        /// result can be solved. It also starts a new score record and sets the move count and the
        /// times back to zero.
        /// </summary>
        public void Reshuffle()
        {
            Reset();
            scoreRecord = new ScoreRecord();

            totalMoves = 0;
            startTime = new DateTime();
            stopTime = new DateTime();
            timeLength = new TimeSpan();

            int tileCount = puzzleTiles.Count;

            // Each of the 500 steps tries at most 6 random directions; a step where none hits a
            // tile is skipped.
            for (int i = 0; i < 500; i++)
            {
                bool canMove = false;
                int counter = 0;

                // Get a random grid space near the blank tile 

                do
                {
                    var randDirection = rnd.Next(0, 4);
                    // target starts on the blank's own slot; rnd.Next(0, 4) returns 0 to 3, so one
                    // of the four branches below always replaces it.
                    Vector2 target = new Vector2(puzzleTiles[blankTileIndex].currentGridSlot.X, puzzleTiles[blankTileIndex].currentGridSlot.Y);
                    if (randDirection == 0)
                    {
                        target = new Vector2(puzzleTiles[blankTileIndex].currentGridSlot.X - 1, puzzleTiles[blankTileIndex].currentGridSlot.Y); // Move the blank tile to the left
                    }
                    else if (randDirection == 1)
                    {
                        target = new Vector2(puzzleTiles[blankTileIndex].currentGridSlot.X, puzzleTiles[blankTileIndex].currentGridSlot.Y - 1); // Move the blank tile up
                    }
                    else if (randDirection == 2)
                    {
                        target = new Vector2(puzzleTiles[blankTileIndex].currentGridSlot.X + 1, puzzleTiles[blankTileIndex].currentGridSlot.Y); // Move the blank tile to the right
                    }
                    else if (randDirection == 3)
                    {
                        target = new Vector2(puzzleTiles[blankTileIndex].currentGridSlot.X, puzzleTiles[blankTileIndex].currentGridSlot.Y + 1); // Move the blank tile down
                    }


                    // Looks for the non-blank tile sitting in the target slot; a target off the
                    // board, such as (3, 2) for a blank at (2, 2) on a 3x3 grid, matches no tile,
                    // so canMove stays false and the loop tries again.
                    for (int x = 0; x < tileCount; x++)
                    {
                        if (x != blankTileIndex)
                        {
                            if (puzzleTiles[x].currentGridSlot == target)
                            {
                                canMove = true;
                                setTargetPositionToBlankPosition(x);
                                swapPositionsWithBlankTile(x);
                                break;
                            }
                        }
                    }

                    counter++;

                    // Stops retrying after the sixth try, which matters when the random directions
                    // keep pointing off the board.
                    if (counter > 5)
                    {
                        canMove = true;
                    }
                } while (canMove == false);
            }

            // The clock starts only after the scramble, so shuffle time does not count.
            isPlaying = true;
            startTime = DateTime.Now;
        }

        /// <summary>
        /// Sets at most one of the four flags, naming the direction the tile would slide to reach
        /// the blank when the blank is directly next to it in the same row or column. For a tile at
        /// (1, 0) with the blank at (0, 0), only canMoveLeft is set. The blank tile itself shares
        /// its own slot, so it gets no flag.
        /// </summary>
        private void checkWhereCanMove(int index)
        {
            puzzleTiles[index].canMoveDown = false;
            puzzleTiles[index].canMoveLeft = false;
            puzzleTiles[index].canMoveRight = false;
            puzzleTiles[index].canMoveUp = false;

            if (puzzleTiles[blankTileIndex].currentGridSlot.Y == puzzleTiles[index].currentGridSlot.Y) // Horizontal
            {
                // Check to see if we can move left
                if (puzzleTiles[blankTileIndex].currentGridSlot.X == puzzleTiles[index].currentGridSlot.X - 1)
                {
                    puzzleTiles[index].canMoveLeft = true;
                }
                else if (puzzleTiles[blankTileIndex].currentGridSlot.X == puzzleTiles[index].currentGridSlot.X + 1)
                {
                    puzzleTiles[index].canMoveRight = true;
                }
            }
            else if (puzzleTiles[blankTileIndex].currentGridSlot.X == puzzleTiles[index].currentGridSlot.X) //Vertical
            {
                if (puzzleTiles[blankTileIndex].currentGridSlot.Y == puzzleTiles[index].currentGridSlot.Y - 1)
                {
                    puzzleTiles[index].canMoveUp = true;
                }
                else if (puzzleTiles[blankTileIndex].currentGridSlot.Y == puzzleTiles[index].currentGridSlot.Y + 1)
                {
                    puzzleTiles[index].canMoveDown = true;
                }
            }
        }

        /// <summary>
        /// Reports whether tileNumber's bounds overlap any other non-blank tile or any border tile,
        /// stopping at the first hit. The blank is skipped so a tile can be dragged into the empty
        /// slot, and the border ring stops tiles from leaving the board.
        /// </summary>
        private bool collidesWithAnotherObject(int tileNumber)
        {
            bool hasCollision = false;
            int tileCount = puzzleTiles.Count;

            // Check to be sure all puzzle tiles are not colliding with anything else in the puzzleTiles list
            for (int x = 0; x < tileCount; x++)
            {
                if (x != tileNumber && x != blankTileIndex)
                {
                    if (puzzleTiles[x].bounds.Intersects(puzzleTiles[tileNumber].bounds))
                    {
                        hasCollision = true;
                        break;
                    }
                }
            }

            // Check to be sure all puzzle tiles are not colliding with anything in the borderTiles list
            if (hasCollision == false)
            {
                int borderTileCount = borderTiles.Count;
                for (int x = 0; x < borderTileCount; x++)
                {
                    if (borderTiles[x].bounds.Intersects(puzzleTiles[tileNumber].bounds))
                    {
                        hasCollision = true;
                        break;
                    }
                }
            }

            return hasCollision;
        }

        /// <summary>
        /// Aims the tile at the blank's current pixel position; Reshuffle calls this just before
        /// swapPositionsWithBlankTile.
        /// </summary>
        private void setTargetPositionToBlankPosition(int tileNumber)
        {
            puzzleTiles[tileNumber].targetPosition = puzzleTiles[blankTileIndex].position;
        }

        /// <summary>
        /// Exchanges the grid slots of tileNumber and the blank, and snaps both tiles' position and
        /// targetPosition to their new slots. The moved tile's previous slot and position record
        /// where it was before the swap, while the blank's previous values equal its new ones. The
        /// blank's list index is unchanged, so blankTileIndex stays valid.
        /// </summary>
        private void swapPositionsWithBlankTile(int tileNumber)
        {
            Tile blankTileCopy = new Tile(puzzleTiles[blankTileIndex]); // Store a copy of the blank tile so we don't lose its grid location and real location info
            Tile puzzleCopy = new Tile(puzzleTiles[tileNumber]); // Store a copy of the puzzle tile so we don't lose its grid location and real location info

            // The blank takes the tile's slot from puzzleCopy, and the tile then takes the blank's
            // former slot from blankTileCopy, both read from objects created before either tile
            // was changed.
            puzzleTiles[blankTileIndex].currentGridSlot = puzzleCopy.currentGridSlot;
            puzzleTiles[blankTileIndex].position = getTilePosition(puzzleCopy.currentGridSlot);
            puzzleTiles[blankTileIndex].targetPosition = getTilePosition(puzzleCopy.currentGridSlot);
            puzzleTiles[blankTileIndex].previousGridSlot = puzzleTiles[blankTileIndex].currentGridSlot;
            puzzleTiles[blankTileIndex].previousPosition = puzzleTiles[blankTileIndex].position;
            puzzleTiles[tileNumber].previousGridSlot = puzzleTiles[tileNumber].currentGridSlot;
            puzzleTiles[tileNumber].previousPosition = getTilePosition(puzzleTiles[tileNumber].currentGridSlot);
            puzzleTiles[tileNumber].currentGridSlot = blankTileCopy.currentGridSlot;
            puzzleTiles[tileNumber].position = getTilePosition(blankTileCopy.currentGridSlot);
            puzzleTiles[tileNumber].targetPosition = getTilePosition(blankTileCopy.currentGridSlot);
        }

        /// <summary>
        /// The puzzle counts as solved only when every tile, the blank included, is back in its
        /// original slot; it stops at the first misplaced tile.
        /// </summary>
        bool checkIfWon()
        {
            bool isGood = true;
            int tileCount = puzzleTiles.Count;

            for (int x = 0; x < tileCount; x++)
            {
                if (puzzleTiles[x].currentGridSlot != puzzleTiles[x].originalGridSlot)
                {
                    isGood = false;
                    break;
                }
            }

            return isGood;
        }

        /// <summary>
        /// Runs one frame of input and state. The buttons update first, then the timer and score
        /// while playing, then the labels. Only one of the following runs per frame: Back,
        /// Reshuffle, or tile input. Tile input is skipped while Hint is held.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            TouchCollection touchScreenState = TouchPanel.GetState();

            mbBackButton.Update(gameTime);
            mbBackButton.drawAsPressed = mbBackButton.isPressed;

            mbReshuffle.Update(gameTime);
            mbReshuffle.drawAsPressed = mbReshuffle.isPressed;

            mbShowHint.Update(gameTime);
            mbShowHint.drawAsPressed = mbShowHint.isPressed;

            // timeLength is only recomputed while playing, so after a win the labels keep showing
            // the final time and score.
            if (isPlaying == true)
            {
                stopTime = DateTime.Now;
                timeLength = (stopTime - startTime);
                score = (float)Math.Round(Helpers.calculateScore(timeLength.Days, timeLength.Hours, timeLength.Minutes, timeLength.Seconds, totalMoves));
            }

            // Shows dd:hh:mm:ss once a day has passed, hh:mm:ss once an hour has passed, and mm:ss
            // otherwise; 3725 seconds gives "Time: 01:02:05".
            if (timeLength.Days > 0)
            {
                labelTimer.text = "Time: " + timeLength.Days.ToString().PadLeft(2, '0') + ":" + timeLength.Hours.ToString().PadLeft(2, '0') + ":" + timeLength.Minutes.ToString().PadLeft(2, '0') + ":" + timeLength.Seconds.ToString().PadLeft(2, '0');
            }
            else if (timeLength.Hours > 0)
            {
                labelTimer.text = "Time: " + timeLength.Hours.ToString().PadLeft(2, '0') + ":" + timeLength.Minutes.ToString().PadLeft(2, '0') + ":" + timeLength.Seconds.ToString().PadLeft(2, '0');
            }
            else
            {
                labelTimer.text = "Time: " + timeLength.Minutes.ToString().PadLeft(2, '0') + ":" + timeLength.Seconds.ToString().PadLeft(2, '0');
            }
            labelTimer.Update(gameTime);

            labelMoveCount.text = "Total Moves: " + Convert.ToString(totalMoves);
            labelMoveCount.Update(gameTime);

            labelScore.text = "Score: " + Convert.ToString(score);
            labelScore.Update(gameTime);
            
            if (mbBackButton.justReleased == true)
            {
                // Only switches state back to puzzle selection; the board is left as it is.
                Game1.theGame.currentState = GameData.gameStates.selectPuzzle;
            }
            else if (mbReshuffle.justReleased == true)
            {
                Reshuffle();
            }
            else if (mbShowHint.isPressed == false)
            {
                if (isPlaying == true)
                {
                    int tileCount = puzzleTiles.Count;

                    for (int x = 0; x < tileCount; x++)
                    {
                        // The move flags are refreshed from the blank's current slot before this
                        // tile's Update and before the release check below.
                        checkWhereCanMove(x);

                        Vector2 oldPosition = puzzleTiles[x].position;
                        puzzleTiles[x].Update(gameTime, touchScreenState);
                        puzzleTiles[x].drawAsPressed = puzzleTiles[x].isPressed;

                        // If the drag made the tile overlap another tile or the border, its
                        // position goes back to where it was at the start of the frame.
                        if (collidesWithAnotherObject(x) == true)
                        {
                            puzzleTiles[x].position = oldPosition;
                        }

                        // A release swaps the tile into the blank's slot only if it is next to the
                        // blank; other releases leave the grid slots unchanged.
                        if (puzzleTiles[x].justReleased)
                        {
                            if (puzzleTiles[x].canMoveDown || puzzleTiles[x].canMoveLeft || puzzleTiles[x].canMoveRight || puzzleTiles[x].canMoveUp)
                            {
                                if (Game1.theGame.soundOn == true)
                                {
                                    clickSound.Play();
                                }

                                // Only these player swaps increase totalMoves;
                                // swapPositionsWithBlankTile itself does not count anything.
                                swapPositionsWithBlankTile(x);
                                totalMoves++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the screen in virtual coordinates scaled by Game1.screenRatio through the HUD
        /// camera, with the frame under the tiles. After drawing, it runs the win check once per
        /// drawn frame while playing.
        /// </summary>
        public void Draw()
        {

            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio));
            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.LightYellow);
            mbBackButton.Draw();
            mbReshuffle.Draw();
            mbShowHint.Draw();
            labelTimer.Draw();
            labelMoveCount.Draw();
            labelScore.Draw();
            Game1.spriteBatch.Draw(borderFrame, borderFrameRec, Color.White);

            int tileCount = puzzleTiles.Count;
            for (int x = 0; x < tileCount; x++)
            {
                // Each tile gets the shared image and whether Hint is held.
                puzzleTiles[x].Draw(ref imageTexture, mbShowHint.isPressed);
            }
            Game1.spriteBatch.End();

            
            // The win is checked after the board is drawn, so the final move shows before the
            // message appears.
            if (isPlaying == true)
            {
                if (checkIfWon() == true) // Check to see if the puzzle is completed 
                {
                    // Cleared first so the record is saved and the cheer plays only once per game;
                    // this also freezes the timer and blocks tile input in Update.
                    isPlaying = false;

                    if (Game1.theGame.soundOn == true)
                    {
                        cheerSound.Play();
                    }
                    
                    // Save all the scoring info
                    scoreRecord.Category = Game1.theGame.currentCategory.ToString();
                    // The date is stored as year-month-day text, for example 2024-03-09.
                    scoreRecord.DatePlayed = DateTime.Now.ToString("yyyy-MM-dd");
                    // Produces text such as "3x3", which also names the score file below, so each
                    // grid size keeps its own list.
                    scoreRecord.GridSize = Game1.theGame.gridSize.X.ToString() + "x" + Game1.theGame.gridSize.Y.ToString();
                    scoreRecord.PuzzleName = Game1.theGame.currentPuzzleImage;
                    // Worked out again, so the winning move made in this frame's Update counts.
                    score = (float)Math.Round(Helpers.calculateScore(timeLength.Days, timeLength.Hours, timeLength.Minutes, timeLength.Seconds, totalMoves));
                    scoreRecord.Score = score;
                    scoreRecord.TotalMoves = totalMoves;
                    scoreRecord.TotalDays = timeLength.Days;
                    scoreRecord.TotalHours = timeLength.Hours;
                    scoreRecord.TotalMinutes = timeLength.Minutes;
                    scoreRecord.TotalSeconds = timeLength.Seconds;

                    ScoreXML xml = new ScoreXML();
                    // Loads the existing records from that file, appends this game's record and
                    // writes the file back.
                    xml.fileName = scoreRecord.GridSize + "_scores.xml";
                    xml.loadAndroidFile();
                    xml.Records.Add(scoreRecord);
                    xml.saveAndroidFile();
                        
                    // Shown after the record is saved, with an empty title.
                    Helpers.showMessageBox("", "Congratulations! You Completed The Puzzle!");
                }
            }
        }
    }
}
