/*
 * Shows a horizontally scrolling row of puzzle thumbnails for the category held in
 * Game1.theGame.currentCategory, and turns a tap on one into the start of a game. Construction
 * loads textures and builds the title, the back button and the row. loadPuzzleButtons rebuilds
 * only the row: it picks one builder per category, and each builder lays its buttons out through
 * makeButton. Each frame Update reads the touch panel and keeps a small drag state in fields that
 * persist across frames. It shifts every button by one scroll step, then either commits a released
 * button or cancels presses while a drag is under way. Draw renders the backgrounds, title, back
 * button and every row button inside a single sprite batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Input.Touch;

using System.Collections.Generic;

using DorsaRio.Objects;
using DorsaRio.DataClasses;


namespace DorsaRio.GameStates
{
    /// <summary>
    /// Screen for choosing a puzzle. Its state lives in the fields below and persists between
    /// frames, so swipe tracking carries from one Update call to the next.
    /// </summary>
    public class SelectPuzzleScreen
    {




        /// <summary>
        /// Loaded once in LoadContent and handed to the title label; puzzle buttons load the same
        /// font asset separately in makeButton.
        /// </summary>
        public SpriteFont font { get; set; }
        /// <summary>
        /// Both are stretched to the full virtual resolution in Draw, background2 first so that
        /// background is layered over it.
        /// </summary>
        Texture2D background, background2;






        /// <summary>
        /// Update replaces this title's text every frame with the current category name, so it
        /// follows category changes even when the button row does not.
        /// </summary>
        TextLabel tlTitle;
        /// <summary>
        /// Placed at the top right; a release on it returns to category selection.
        /// </summary>
        MenuButton mbBackButton;



        /// <summary>
        /// Puzzle row in left-to-right order: index 0 is the leftmost button and the last index the
        /// rightmost, which the edge clamp in Update relies on. Update reads index 0
        /// unconditionally, so the list is expected to hold at least one button.
        /// </summary>
        List<MenuButton> puzzleButtons;


        /// <summary>
        /// Touch position from the previous frame, used to tell whether the finger moved more than
        /// 3 units horizontally since then.
        /// </summary>
        Vector2 lastPosition;
        /// <summary>
        /// True from the first frame a touch lands inside the row's vertical band until a frame
        /// with no touches at all.
        /// </summary>
        bool isPressed = false;
        /// <summary>
        /// Set once a drag exceeds 3 units and cleared only on the next fresh press, so the release
        /// that ends a drag still sees it true and does not select a button.
        /// </summary>
        bool isMoving = false;
        /// <summary>
        /// Horizontal shift applied to every button this frame: 0 at rest, plus or minus 30 while
        /// swiping, and plus or minus 1 from the edge clamp.
        /// </summary>
        float scrollOffset = 0;
        float diffAmount = 0f;



        /// <summary>
        /// Creating the screen immediately loads content and builds the row for whatever category
        /// is current at that moment.
        /// </summary>
        public SelectPuzzleScreen()
        {
            LoadContent();
        }




        public void LoadContent()
        {
            font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");
            background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/MainMenuBackground");
            background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");



            // Clearing the drag state means a reloaded screen starts with no touch in progress.
            lastPosition = new Vector2();
            isPressed = false;
            isMoving = false;



            tlTitle = new TextLabel();
            tlTitle.font = this.font;
            tlTitle.position = new Vector2(40, 150);
            tlTitle.sizeScale = 4f;
            // These colors are RGBA with alpha below 255, and Draw uses NonPremultiplied blending,
            // so the title and its shadow are drawn partly transparent.
            tlTitle.textColor = new Color(255, 104, 0, 216);
            tlTitle.shadowColor = new Color(126, 0, 128, 182);


            mbBackButton = new MenuButton();
            mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
            // Right-aligns the button with a 20 unit margin from the right edge and 20 from the
            // top, using the button's size as it stands at this point.
            mbBackButton.position = new Vector2(Game1.VIRTUAL_WIDTH - mbBackButton.size.X - 20, 20);



            loadPuzzleButtons();
        }






        /// <summary>
        /// Rebuilds the row for the current category. Zeroing the scroll fields first makes the new
        /// row start at rest; the matching builder then appends its buttons and the method returns.
        /// A category that matches none of the five checks leaves the list empty. Call this again
        /// whenever currentCategory changes, since Update only refreshes the title.
        /// </summary>
        public void loadPuzzleButtons()
        {
            scrollOffset = 0;
            diffAmount = 0f;
            puzzleButtons = new List<MenuButton>();

            puzzleButtons.Clear();






            if (Game1.theGame.currentCategory == GameData.gameCategories.General)
            {
                makeButtons_General();
                return;
            }

            if (Game1.theGame.currentCategory == GameData.gameCategories.Animals)
            {
                makeButtons_Animals();
                return;
            }

            if (Game1.theGame.currentCategory == GameData.gameCategories.Food)
            {
                makeButtons_Food();
                return;
            }

            if (Game1.theGame.currentCategory == GameData.gameCategories.Nature)
            {
                makeButtons_Nature();
                return;
            }
            if (Game1.theGame.currentCategory == GameData.gameCategories.Seasonal)
            {
                makeButtons_Seasonal();
                return;
            }
        }




        /// <summary>
        /// Builds one 200 by 200 thumbnail button. The texture path joins the category enum's name
        /// and textureName, so Animals and "Bear" give "PuzzleImages/Animals/Bear". The same
        /// texture serves both states, and pressing is shown by the orange tint. The label text is
        /// textureName, and Update later copies that text into currentPuzzleImage, so the label
        /// doubles as the puzzle key.
        /// </summary>
        MenuButton makeButton(string textureName, Vector2 _position)
        {
           MenuButton tempButton = new MenuButton();

            string path = "PuzzleImages/" + Convert.ToString(Game1.theGame.currentCategory) + "/" + textureName;

            tempButton.normalTexture = Game1.content.Load<Texture2D>(path);
            tempButton.pressedTexture = Game1.content.Load<Texture2D>(path);
            tempButton.pressedColorTint = Color.Orange;

            tempButton.position = _position;
            tempButton.size = new Vector2(200, 200);
            tempButton.font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");
            tempButton.text = textureName;
            tempButton.textSizeScale = 2.5f;
            tempButton.textShadowColor = Color.Purple;
            // Pushes the label 130 units down from the button's origin so it sits in the lower
            // part of the thumbnail.
            tempButton.textOffset = new Vector2(0, 130);

            return tempButton;
        }




        /// <summary>
        /// Lays buttons out on one row at y 300, starting at x 10 and stepping 220 units: the 200
        /// unit button width plus a 20 unit gap. Here the four buttons land at x 10, 230, 450 and
        /// 670.
        /// </summary>
        void makeButtons_General()
        {
            int spacingX = 220;
            int buttonY = 300;
            Vector2 tempPos = new Vector2(10, buttonY);


            puzzleButtons.Add(makeButton("Numbers", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Letters", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("USA", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("World", tempPos));
        }








        /// <summary>
        /// Same layout as makeButtons_General with twenty buttons. The last one starts at x 10 + 19
        /// × 220 = 4190, so the row extends past the screen until scrolled. The order of the Add
        /// calls is the on-screen left-to-right order.
        /// </summary>
        void makeButtons_Animals()
        {
            int spacingX = 220;
            int buttonY = 300;
            Vector2 tempPos = new Vector2(10, buttonY);


            puzzleButtons.Add(makeButton("Bear", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Cat", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Cow", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Crab", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Deer", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Dolphin", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Duck", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Elephant", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Fish", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Giraffe", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("GuineaPig", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Horse", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Iguana", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Koala", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Lizard", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Owl", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Parakeet", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Parrot", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Peacock", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Penguins", tempPos));
        }








        /// <summary>
        /// Twenty buttons in the same row layout; their textures come from the Food folder chosen
        /// in makeButton.
        /// </summary>
        void makeButtons_Food()
        {
            int spacingX = 220;
            int buttonY = 300;
            Vector2 tempPos = new Vector2(10, buttonY);




            puzzleButtons.Add(makeButton("Apples", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Avacados", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Bagel", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Bananas", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Berries", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Cabbage", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Cinnamon", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Citrus", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Coffee", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Cookies", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("CornCob", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Fries", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Garlic", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Grapes", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Grapevine", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Lemon", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Mint", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Papaya", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Parmigian", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Peanuts", tempPos));
        }










        /// <summary>
        /// Twenty buttons in the same row layout. A name shared with another category, such as
        /// Beach, still loads a separate image because makeButton prefixes the current category
        /// folder.
        /// </summary>
        void makeButtons_Nature()
        {
            int spacingX = 220;
            int buttonY = 300;
            Vector2 tempPos = new Vector2(10, buttonY);




            puzzleButtons.Add(makeButton("Beach", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Bee", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Butterfly", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Dahlia", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Daisy", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Dragonfly", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Evergreen", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Forest", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("GreenLeaf", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Grevillea", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Housefly", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Ladybug", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Mountain", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Pansy", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("PinkRose", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("SagoPalm", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Snail", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Spider", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Succulent", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Sunset", tempPos));
        }









        /// <summary>
        /// Twenty buttons in the same row layout, loaded from the Seasonal folder.
        /// </summary>
        void makeButtons_Seasonal()
        {
            int spacingX = 220;
            int buttonY = 300;
            Vector2 tempPos = new Vector2(10, buttonY);




            puzzleButtons.Add(makeButton("AmericanFlag", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Beach", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Bell", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Bunny", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);





            puzzleButtons.Add(makeButton("Candle", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Candy", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Chick", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Cocoa", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("Cookies", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("EggBasket", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Evergreen", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Fireworks", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);




            puzzleButtons.Add(makeButton("JackOLantern", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Light", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Leaves", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Lollipop", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);





            puzzleButtons.Add(makeButton("Nuts", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);


            puzzleButtons.Add(makeButton("Pumpkins", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);



            puzzleButtons.Add(makeButton("Ribbon", tempPos));
            tempPos = new Vector2(tempPos.X + spacingX, buttonY);

            puzzleButtons.Add(makeButton("Star", tempPos));
        }



























        /// <summary>
        /// Per-frame input and layout step. The back button is handled first. The puzzle row is
        /// processed only while the back button is not held, so holding it freezes the row and its
        /// buttons skip their own Update.
        /// </summary>
        public void Update(GameTime gameTime)
        {

            // Refreshed every frame because the category can change without this screen being
            // rebuilt.
            tlTitle.text = Game1.theGame.currentCategory.ToString();
            tlTitle.Update(gameTime);






            mbBackButton.Update(gameTime);
            // drawAsPressed mirrors isPressed each frame, so the button shows its pressed look
            // only while held.
            mbBackButton.drawAsPressed = mbBackButton.isPressed;
            if (mbBackButton.justReleased)
            {
                // Resets to General and clears the chosen image, so the next visit starts from a
                // known category with no puzzle selected.
                Game1.theGame.currentCategory = GameData.gameCategories.General;
                Game1.theGame.currentState = GameData.gameStates.selectCategory;
                Game1.theGame.currentPuzzleImage = "";
            }
            else
            {
                if (mbBackButton.isPressed == false)
                {
                    // Only the first touch whose position falls in the row's vertical band is
                    // acted on; the break statements stop the loop there.
                    TouchCollection touches = TouchPanel.GetState();
                    if (touches.Count > 0)
                    {
                        foreach (TouchLocation location in touches)
                        {
                            if (location.State == TouchLocationState.Pressed || location.State == TouchLocationState.Moved)
                            {
                                // The band runs from 150 units above the top of the first button
                                // to its bottom edge. With the row at y 300 and height 200, that
                                // is y 150 to 500. Touches outside it neither scroll nor start a
                                // drag.
                                if (location.Position.Y > (puzzleButtons[0].position.Y - 150) && location.Position.Y < (puzzleButtons[0].position.Y + puzzleButtons[0].size.Y))
                                {
                                    // First frame of a touch in the band: record where it is and
                                    // start with no movement, so a plain tap can still select a
                                    // button.
                                    if (isPressed == false)
                                    {
                                        lastPosition = location.Position;
                                        isPressed = true;
                                        isMoving = false;
                                        scrollOffset = 0f;
                                        break;
                                    }
                                    else
                                    {
                                        // A 3 unit dead zone absorbs jitter. Beyond it the offset
                                        // is a fixed 30 per frame in the drag direction, however
                                        // far the finger moved; for example, moving from x 400 to
                                        // 390 shifts the whole row 30 units left.
                                        if (location.Position.X < (lastPosition.X - 3))
                                        {
                                            isMoving = true;
                                            scrollOffset = -30;
                                        }
                                        else if (location.Position.X > (lastPosition.X + 3))
                                        {
                                            isMoving = true;
                                            scrollOffset = 30;
                                        }
                                        else
                                        {
                                            scrollOffset = 0f;
                                        }
                                        // Updating lastPosition every frame makes each comparison
                                        // frame-to-frame, not against where the touch began.
                                        lastPosition = location.Position;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Reached for touch states other than Pressed or Moved, such as a
                                // release, so the row stops on the frame the finger lifts.
                                scrollOffset = 0f;
                            }
                        }
                    }
                    else
                    {
                        // No touches at all ends the press, letting the next touch register as a
                        // fresh press; isMoving keeps its value until then.
                        isPressed = false;
                        scrollOffset = 0f;
                    }




                    // Edge clamp, applied after the touch step so it overrides any swipe offset.
                    // If the first button has moved right of its start at x 10, the whole row
                    // creeps back left 1 unit per frame. If the first button is left of x 10 and
                    // the last button's left edge is left of VIRTUAL_WIDTH - 200 - 10, the row
                    // creeps right. A row narrower than the screen settles with its first button
                    // at x 10.
                    int numButtons = puzzleButtons.Count;
                    if (puzzleButtons[0].position.X > 10)
                    {
                        scrollOffset = -1;
                    }
                    else if (puzzleButtons[0].position.X < 10 && puzzleButtons[numButtons - 1].position.X < Game1.VIRTUAL_WIDTH - puzzleButtons[numButtons - 1].size.X - 10f)
                    {
                        scrollOffset = 1;
                    }


                    // Moves each button before updating it, so the button's own press detection
                    // runs against its new position this frame.
                    float newX = 10f;
                    for (int i = 0; i < numButtons; i++)
                    {
                        newX = puzzleButtons[i].position.X + scrollOffset;
                        puzzleButtons[i].position = new Vector2(newX, puzzleButtons[i].position.Y);
                        puzzleButtons[i].Update(gameTime);

                        puzzleButtons[i].drawAsPressed = puzzleButtons[i].isPressed;
                    }

                    // Selection happens only when the current press has not become a drag. The
                    // first button reporting justReleased wins: its text becomes
                    // currentPuzzleImage, the state switches to gamePlay, and the game screen is
                    // loaded and updated in the same frame. The loop then stops, so only one
                    // puzzle is chosen.
                    if (isMoving == false)
                    {
                        for (int i = 0; i < numButtons; i++)
                        {
                            if (puzzleButtons[i].justReleased == true)
                            {
                                Game1.theGame.currentPuzzleImage = puzzleButtons[i].text;


                                Game1.theGame.currentState = GameData.gameStates.gamePlay;
                                Game1.gamePlayScreen.LoadGame();
                                Game1.gamePlayScreen.Update(gameTime);


                                break;
                            }
                        }
                    }
                    else
                    {
                        // During a drag, press state is wiped on every button each frame, so a
                        // swipe that starts or ends on a thumbnail neither highlights nor selects
                        // it.
                        for (int i = 0; i < numButtons; i++)
                        {
                            puzzleButtons[i].justReleased = false;
                            puzzleButtons[i].isPressed = false;
                            puzzleButtons[i].drawAsPressed = false;

                        }
                    }









                }
            }
        }









        /// <summary>
        /// Renders in virtual coordinates: the HUD camera transform, combined with a scale by
        /// Game1.screenRatio, maps the virtual layout onto the real screen.
        /// </summary>
        public void Draw()
        {
            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null,
            Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio));

            // Drawn in this order within a Deferred batch, so background2 is underneath and the
            // title, back button and row are painted over both.
            Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
            Game1.spriteBatch.Draw(background, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);

            tlTitle.Draw();
            mbBackButton.Draw();

            int numButtons = puzzleButtons.Count;
            // Every button is drawn, including those scrolled off screen.
            for (int i = 0; i < numButtons; i++)
            {
                puzzleButtons[i].Draw();
            }

            // The child Draw calls run between Begin and End, so they render within this batch and
            // its transform.
            Game1.spriteBatch.End();
        }



    }
}
