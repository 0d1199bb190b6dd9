using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;

using DorsaRio.DataClasses;
using DorsaRio.Objects;
using DorsaRio.GameStates;

namespace DorsaRio.GameStates
{
	/// <summary>
	/// Shows the category row, which scrolls sideways by drag, plus a back button. A tap opens the
	/// puzzle list for an unlocked category or starts a purchase for a locked one.
	/// </summary>
	public class SelectCategoryScreen
	{
		public SpriteFont font { get; set; }

		Texture2D background;
		Texture2D background2;
		TextLabel tlTitle;
		MenuButton mbBackButton;
		List<MenuButton> categoryButtons;
		Vector2 lastPosition = new Vector2();
		bool isPressed;
		bool isMoving;
		float scrollOffset;

		public SelectCategoryScreen()
		{
			LoadContent();
		}

		public void LoadContent()
		{
			// load the game font
			font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");
			
			background = Game1.content.Load<Texture2D>("Backgrounds/Titlescreens/MainMenuBackground");
			background2 = Game1.content.Load<Texture2D>("Backgrounds/blur3");
			
			// back button
			mbBackButton = new MenuButton();
			mbBackButton.textTexture = Game1.content.Load<Texture2D>("Buttons/back");
			// Right-aligned with a 20-unit margin from the right and top edges. This assumes size
			// is already set by MenuButton, because no texture size is read here.
			mbBackButton.position = new Vector2((Game1.VIRTUAL_WIDTH - mbBackButton.size.X) - 20, 20);

			//by default we start on the General category
			Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.General; 

			// screen title
			tlTitle = new TextLabel();
			tlTitle.text = "Select A Category";
			tlTitle.sizeScale = 4f;
			// The label's size is the measured text times the scale factor, so a 4x title reserves
			// four times the raw font width.
			tlTitle.size = font.MeasureString(tlTitle.text) * tlTitle.sizeScale;
			tlTitle.position = new Vector2(40, 150);
			tlTitle.textColor = new Color(255, 104, 000, 216);
			tlTitle.shadowColor = new Color(126, 000, 128, 182);

		}

		public void loadCategoryButtons()
		{
			// The store's reply arrives later on another thread, so the lock states built below
			// may miss it; Update re-reads them each frame.
			DorsaRio.Activity1.myself.GetPurchases(); //make sure we have updated the purchases

			// Zero offset means the buttons start at their laid-out positions each time the screen
			// is entered.
			scrollOffset = 0;

			//create the category buttons
			categoryButtons = new List<MenuButton>();
			//reset the buttons every time we enter the screen
			categoryButtons.Clear();

			// Buttons are 200 wide and 240 apart, which leaves a 40-unit gap. The left edges fall
			// at 10, 250, 490, 730 and 970.
			float spacingX = 240;
			float buttonY = 300;
			float buttonX = 10;

			Vector2 tempPosition = new Vector2(buttonX, buttonY);
			categoryButtons.Add(makeButton("General", tempPosition));
			
			tempPosition = new Vector2(tempPosition.X + spacingX, buttonY);
			categoryButtons.Add(makeButton("Animals", tempPosition));

			tempPosition = new Vector2(tempPosition.X + spacingX, buttonY);
			categoryButtons.Add(makeButton("Food", tempPosition));

			tempPosition = new Vector2(tempPosition.X + spacingX, buttonY);
			categoryButtons.Add(makeButton("Nature", tempPosition));

			tempPosition = new Vector2(tempPosition.X + spacingX, buttonY);
			categoryButtons.Add(makeButton("Seasonal", tempPosition));

			//set up the first visible item
			float newX = 10;
			int total = categoryButtons.Count;
			// scrollOffset is zero here, so this pass leaves every button where it was placed.
			for (int i = 0; i < total; i++)
			{
				newX = categoryButtons[i].position.X + scrollOffset;
				categoryButtons[i].position = new Vector2(newX, categoryButtons[i].position.Y);
			}

		}

		private MenuButton makeButton(string categoryName, Vector2 _position)
		{
			//this class is used to create new category buttons

			MenuButton btn = new MenuButton();
			// The category name does four jobs: it is the image asset name, the button label, the
			// store item id, and the string Update matches to pick a category. All four must stay
			// identical.
			string path = "PuzzleImages/" + categoryName;
			btn.font = Game1.content.Load<SpriteFont>("Fonts/simpleFont");

			btn.normalTexture = Game1.content.Load<Texture2D>(path);
			btn.pressedTexture = Game1.content.Load<Texture2D>(path);

			btn.pressedColorTint = Color.Orange;
			btn.position = _position;
			btn.size = new Vector2(200, 200);

			btn.text = categoryName;
			btn.textSizeScale = 2.5f;
			btn.textShadowColor = Color.Purple;
			btn.textOffset = new Vector2(0, 130);

			//automatically unlocked
			if (categoryName == "General")
			{
				btn.isLocked = false;
			}
			else
			{
				// Every category except General stays locked until the store reports it as
				// purchased.
				btn.isLocked = !Activity1.myself.IsPurchased(categoryName);
			}

			return btn;
		}

		/// <summary>
		/// Re-reads the purchase state for the existing buttons, so the row does not have to be
		/// rebuilt after a purchase.
		/// </summary>
		private void updateLocks()
		{
			//updates which lock the player has after they make a purchase
			int total = categoryButtons.Count;
			for (int i = 0; i < total; i++)
			{
				//automatically unlocked
				if (categoryButtons[i].text == "General")
				{
					categoryButtons[i].isLocked = false;
				}
				else
				{
					categoryButtons[i].isLocked = !Activity1.myself.IsPurchased(categoryButtons[i].text);
				}
			}
		}

		//---------------------------------------------------------------------------------------------
		public void Update(GameTime gameTime)
		{
			// the purchases may have arrived since the buttons were made
			updateLocks();

			// update title
			tlTitle.Update(gameTime);

			//update back button
			mbBackButton.Update(gameTime);
			mbBackButton.drawAsPressed = mbBackButton.isPressed;
			// Leaving this screen puts the category back to General before switching to the main
			// menu.
			if (mbBackButton.justReleased)
			{
				//reset data
				Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.General;

				Game1.theGame.currentState = DataClasses.GameData.gameStates.mainMenu;
				return;
			}

			// if the back button button is already pressed during the back-pressing update,
			// we don't want to process anything else
			if (mbBackButton.isPressed == true)
			{
				// While the back button is held, dragging and category taps are ignored.
				return;
			}

			// otherwise, continue to other updates
			TouchCollection touches = TouchPanel.GetState();
			if (touches.Count > 0)
			{
				foreach (TouchLocation location in touches)
				{
					if (location.State == TouchLocationState.Pressed ||
						location.State == TouchLocationState.Moved)
					{
						//make sure this is within the range to move the buttons
						if (location.Position.Y > categoryButtons[0].position.Y - 150 && location.Position.Y < categoryButtons[0].position.Y + categoryButtons[0].size.Y + 50)
						{
							// The first contact only records the start point. No scrolling happens
							// until a later frame shows movement.
							if (!isPressed)
							{
								// store position so we can move
								lastPosition = location.Position;
								isPressed = true;
								isMoving = false;
								scrollOffset = 0;
							}
							else
							{
								//check for left/right movement
								if (location.Position.X < lastPosition.X - 3)
								{
									isMoving = true;
									scrollOffset = -30;
								}
								else if (location.Position.X > lastPosition.X + 3)
								{
									isMoving = true;
									scrollOffset = 30;
								}
								else
								{
									scrollOffset = 0;
								}

								lastPosition = location.Position;
							}

							// Only the first touch inside the band drives scrolling.
							break;
						}
						else
						{
							scrollOffset = 0;
						}
					}
				}
			}
			else
			{
				// isPressed is cleared on lift, so the next touch starts a fresh drag. isMoving
				// stays set until that next press, so the release at the end of a drag is not
				// taken as a tap.
				isPressed = false;
				scrollOffset = 0;
			}

			int total = categoryButtons.Count;

			// These checks run after the drag and override it. When the first button is past the
			// left margin, the row creeps left 1 unit per frame. When the first button is left of
			// that margin and the last has left the right edge, it creeps right, until the row is
			// back in bounds. A row narrower than the screen settles with its first button at 10.
			if (categoryButtons[0].position.X > 10)
			{
				scrollOffset = -1;
			}
			else if (categoryButtons[0].position.X < 10 && categoryButtons[total - 1].position.X < Game1.VIRTUAL_WIDTH - (categoryButtons[total - 1].size.X + 10))
			{
				scrollOffset = 1;
			}

			float newX = 10;
			for (int i = 0; i < total; i++)
			{
				// Positions move before each button's Update, so press detection uses the position
				// being drawn this frame.
				newX = categoryButtons[i].position.X + scrollOffset;
				categoryButtons[i].position = new Vector2(newX, categoryButtons[i].position.Y);

				categoryButtons[i].Update(gameTime);
				categoryButtons[i].drawAsPressed = categoryButtons[i].isPressed;


			}

			// Taps are only honoured when the current gesture has not scrolled.
			if (!isMoving)
			{
				// check for collisions
				for (int i = 0; i < total; i++)
				{
					if (categoryButtons[i].justReleased)
					{
						// The category is set even for a locked button, so currentCategory can
						// name a category the player cannot open.
						if (categoryButtons[i].text == "General")
						{
							Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.General;
						}
						else if (categoryButtons[i].text == "Animals")
						{
							Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.Animals;
						}
						else if (categoryButtons[i].text == "Food")
						{
							Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.Food;
						}
						else if (categoryButtons[i].text == "Nature")
						{
							Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.Nature;
						}
						else if (categoryButtons[i].text == "Seasonal")
						{
							Game1.theGame.currentCategory = DataClasses.GameData.gameCategories.Seasonal;
						}

						//only go to the puzzle screen if we are not locked
						if (!categoryButtons[i].isLocked)
						{
							Game1.theGame.currentState = DataClasses.GameData.gameStates.selectPuzzle;

							// The puzzle buttons are built and updated right away, so the next
							// screen is valid on its first drawn frame.
							Game1.selectPuzzleScreen.loadPuzzleButtons();
							Game1.selectPuzzleScreen.Update(gameTime);
							break;
						}
						else
						{
							//purchase this thing
							if (DorsaRio.Activity1.myself.BuyItem(categoryButtons[i].text))
							{
								updateLocks(); //something was purchase so update the lock buttons
							}
							
						}

					}
				}


			}
			else
			{
				// During a drag, any press or release picked up by the buttons is wiped, so
				// scrolling never selects or buys anything.
				for (int i = 0; i < total; i++)
				{
					categoryButtons[i].justReleased = false;
					categoryButtons[i].isPressed = false;
					categoryButtons[i].drawAsPressed = false;
				}
			}


		}

		//---------------------------------------------------------------------------------------------
		public void Draw()
		{
			// draw game

			// start spriteBatch with our scaleMatrix
			Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null,
				Game1.hudCamera.GetTransform() * Matrix.CreateScale(Game1.screenRatio));


			// background2 is drawn first and background is drawn on top of it, both stretched to
			// the full virtual screen.
			Game1.spriteBatch.Draw(background2, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);
			Game1.spriteBatch.Draw(background, new Rectangle(0, 0, Game1.VIRTUAL_WIDTH, Game1.VIRTUAL_HEIGHT), Color.White);


			// label
			tlTitle.Draw();

			mbBackButton.Draw();

			int total = categoryButtons.Count;
			for (int i = 0; i < total; i++)
			{
				categoryButtons[i].Draw();
			}




			Game1.spriteBatch.End();

		}

	}
}
