/*
 * Models one tile of a grid with a single blank tile: it can be dragged along one allowed axis by
 * touch, glides toward targetPosition, and draws a frame plus a clipped region of a shared image.
 * initFrom resets all state and sets a border width from Game1.theGame.gridSize, and the
 * constructor then picks the frame texture from the current category. Update takes the caller's
 * touch collection so all tiles can be tested against the same frame's input, and it moves the
 * tile, sets isPressed and the one-frame justReleased, and keeps any tileAnimation following the
 * tile. Draw either renders the tile where it is now or, with showHint, at originalPosition, so
 * the solved layout can be shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using DorsaRio.DataClasses;


namespace DorsaRio.Objects
{
    public class Tile
    {
        #region Properties

        /// <summary>
        /// Pixels of frame left around the image on each side; imageBounds and imageSize subtract
        /// it twice.
        /// </summary>
        public int borderThickness { get; set; }

        /// <summary>
        /// Current on-screen rectangle, rebuilt from position and size on each read and truncated
        /// to whole pixels.
        /// </summary>
        public Rectangle bounds
        {
            get
            {
                return new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);
            }
        }

        public Texture2D boundryTexture { get; set; }
        public bool canMoveLeft { get; set; }
        public bool canMoveRight { get; set; }
        public bool canMoveUp { get; set; }
        public bool canMoveDown { get; set; }

        public Rectangle clipRegion { get; set; }
        public Vector2 currentGridSlot { get; set; }
        public bool drawAsPressed { get; set; }
        public SpriteFont font { get; set; }

        /// <summary>
        /// The tile rectangle shrunk by borderThickness on every side: a 100 by 100 tile at 0,0
        /// with border 10 gives 10,10,80,80.
        /// </summary>
        public Rectangle imageBounds
        {
            get
            {
                return new Rectangle((int)position.X + borderThickness, (int)position.Y + borderThickness, (int)size.X - (borderThickness * 2), (int)size.Y - (borderThickness * 2));
            }
        }

        public Vector2 imageSize
        {
            get
            {
                return new Vector2(size.X - (borderThickness * 2), size.Y - (borderThickness * 2));
            }
        }

        public bool isPressed { get; set; }
        public bool isTheBlankTile { get; set; }
        public bool justReleased { get; set; }

        public Color normalColorTint { get; set; }
        public Vector2 originalGridSlot { get; set; }
        public Vector2 originalPosition { get; set; }
        /// <summary>
        /// Same size as bounds but anchored at originalPosition, used by the hint drawing.
        /// </summary>
        public Rectangle originalBounds
        {
            get
            {
                return new Rectangle((int)originalPosition.X, (int)originalPosition.Y, (int)size.X, (int)size.Y);
            }
        }
        public Rectangle originalImageBounds
        {
            get
            {
                return new Rectangle((int)originalPosition.X + borderThickness, (int)originalPosition.Y + borderThickness, (int)size.X - (borderThickness * 2), (int)size.Y - (borderThickness * 2));
            }
        }

        /// <summary>
        /// Text centred in originalBounds the same way textLocation centres it in bounds; without a
        /// font or with empty text it returns the origin.
        /// </summary>
        public Vector2 originalTextLocation
        {
            get
            {
                if(font != null && text != "")
                {
                    float xPos = originalBounds.X + originalBounds.Width / 2 - ((font.MeasureString(text).X * textSizeScale) / 2);

                    float yPos = originalBounds.Y + originalBounds.Height / 2 - ((font.MeasureString(text).Y * textSizeScale) / 2);
                    
                    
                    return new Vector2(xPos, yPos);
                }
                return new Vector2(0f,0f);
            }
        }

        public Color pressedColorTint { get; set; }
        public Vector2 previousGridSlot { get; set; }
        public Vector2 previousPosition { get; set; }
        public Vector2 position { get; set; }
        public float rotation { get; set; }
        public Vector2 size { get; set; }
        public Vector2 targetPosition { get; set; }
        public string text { get; set; }

        /// <summary>
        /// Centres the scaled text in bounds: for a 100 by 100 tile at 0,0 and text measuring 30 by
        /// 20 at scale 1, x = 50 - 15 = 35 and y = 50 - 10 = 40.
        /// </summary>
        public Vector2 textLocation
        {
            get
            {
                if(font != null && text != "")
                {
                    float xPos = bounds.X + bounds.Width / 2 - ((font.MeasureString(text).X * textSizeScale) / 2);

                    float yPos = bounds.Y + bounds.Height / 2 - ((font.MeasureString(text).Y * textSizeScale) / 2);
                    
                    
                    return new Vector2(xPos, yPos);
                }
                return new Vector2(0f,0f);
            }
        }

        public float textSizeScale { get; set; }

        /// <summary>
        /// Optional; when set it is repositioned to the tile in Update and drawn beneath the tile
        /// in Draw(ref, bool).
        /// </summary>
        public Animation tileAnimation { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// The frame texture is chosen after initFrom because initFrom neither sets nor copies it;
        /// both the Food case and the fallback load the same general tile texture.
        /// </summary>
        public Tile(Tile copy = null)
        {
            initFrom(copy);
            if(Game1.theGame.currentCategory == GameData.gameCategories.Food)
                boundryTexture = Game1.content.Load<Texture2D>("Textures/General/Tile");
            else
                if(Game1.theGame.currentCategory == GameData.gameCategories.Animals)
                boundryTexture = Game1.content.Load<Texture2D>("Textures/Animals/Tile");
            else
                //Defaults to generic
                boundryTexture = Game1.content.Load<Texture2D>("Textures/General/Tile");

            
        }

        #endregion

        #region XNA Methods

        /// <summary>
        /// Copies every state field from copy but not font, boundryTexture or tileAnimation, so a
        /// copied tile draws no text until font is set again.
        /// </summary>
        public void initFrom(Tile copy = null)
        {
            // Grid widths of 3, 4 and 5 get borders of 12, 10 and 8; any other width leaves
            // borderThickness unchanged, which is 0 on a newly built tile.
            if(Game1.theGame.gridSize.X == 3)
            {
                borderThickness = 12;
            }else
                if(Game1.theGame.gridSize.X == 4)
            {
                borderThickness = 10;
            }else
                if(Game1.theGame.gridSize.X == 5)
                {
                borderThickness = 8;
            }

            canMoveDown = false;
            canMoveLeft = false;
            canMoveRight = false;
            canMoveUp = false;
            clipRegion = new Rectangle();
            currentGridSlot = new Vector2(0, 0);
            drawAsPressed = false;
            isPressed = false;
            isTheBlankTile = false;
            justReleased = false;
            normalColorTint = Color.White;
            originalGridSlot = new Vector2(0, 0);
            pressedColorTint = Color.Gold;
            previousGridSlot = new Vector2(0, 0);
            previousPosition = new Vector2(0, 0);
            originalPosition = new Vector2(0, 0);
            position = new Vector2(0, 0);
            rotation = 0f;
            // Default tile is 100 by 100 pixels with no text and unit text scale.
            size = new Vector2(100, 100);
            targetPosition = new Vector2(0, 0);
            text = "";
            textSizeScale = 1f;

            if (copy != null)
            {
                // Overrides the grid-based border so a copy keeps its source's frame width.
                borderThickness = copy.borderThickness;
                canMoveDown = copy.canMoveDown;
                canMoveLeft = copy.canMoveLeft;
                canMoveRight = copy.canMoveRight;
                canMoveUp = copy.canMoveUp;
                clipRegion = copy.clipRegion;
                currentGridSlot = copy.currentGridSlot;
                drawAsPressed = copy.drawAsPressed;
                isPressed = copy.isPressed;
                isTheBlankTile = copy.isTheBlankTile;
                justReleased = copy.justReleased;
                normalColorTint = copy.normalColorTint;
                originalPosition = copy.originalPosition;
                originalGridSlot = copy.originalGridSlot;
                pressedColorTint = copy.pressedColorTint;
                previousGridSlot = copy.previousGridSlot;
                previousPosition = copy.previousPosition;
                position = copy.position;
                rotation = copy.rotation;
                size = copy.size;
                targetPosition = copy.targetPosition;
                text = copy.text;
                textSizeScale = copy.textSizeScale;
            }
        }

        /// <summary>
        /// The blank tile skips all input, movement and animation updates.
        /// </summary>
        public void Update(GameTime gameTime, TouchCollection touchCollection)
        {
            if (isTheBlankTile == false)
            {
                bool wasPressed = isPressed;
                // Cleared first so a frame with no touch on the tile ends unpressed.
                isPressed = false;
                foreach (TouchLocation tl in touchCollection)
                {
                    if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                    {
                        //Convert to game2d coords
                        Vector2 tvPos = Vector2.Transform(tl.Position, Game1.globalTransformation);

                        isPressed = false;
                        // A 1 by 1 rectangle at the transformed touch point turns the point test
                        // into a rectangle intersection.
                        Rectangle touchRect = new Rectangle((int)tvPos.X, (int)tvPos.Y, 1, 1);
                        if (touchRect.Intersects(bounds))
                        {
                            isPressed = true;


                            //Can Move Down
                            if (canMoveDown)
                            {
                                // Only the first allowed direction in the order down, up, left,
                                // right is used; vertical moves centre the tile on the touch's Y
                                // and keep X.
                                position = new Vector2(position.X, tvPos.Y - (size.Y / 2));
                                break;
                            }

                            //Can Move Up
                            if (canMoveUp)
                            {
                                position = new Vector2(position.X, tvPos.Y - (size.Y / 2));
                                break;
                            }

                            //Can Move Left
                            if (canMoveLeft)
                            {
                                    // Horizontal moves centre the tile on the touch's X and keep
                                    // Y.
                                    position = new Vector2(tvPos.X - (size.X / 2), position.Y);
                                break;
                            }

                            //Can Move Right
                            if (canMoveRight)
                            {
                                    position = new Vector2(tvPos.X - (size.X / 2), position.Y);
                            }
                            // Every hit ends the loop, so later touches cannot clear isPressed or
                            // move the tile again.
                            break;
                        }
                    }



                }

                // Cleared each call so justReleased is true only on the first frame after the
                // press ends.
                justReleased = false;
                if (isPressed == false)
                    if (wasPressed == true)
                        justReleased = true;

                // The glide toward targetPosition runs after any drag in the same call, so a
                // dragged tile is also pulled up to 10 pixels back toward targetPosition unless
                // the caller has moved targetPosition.
                int tileSpeed = 10;
                if (this.position.X != this.targetPosition.X)
                {
                    // Within one step the tile snaps to the whole targetPosition, both axes: X 95
                    // toward 100 snaps, while X 50 toward 100 steps to 60.
                    if (Math.Abs(targetPosition.X - position.X) <= tileSpeed)
                    {
                        position = targetPosition;
                    }
                    else if (targetPosition.X < position.X)
                    {
                        position = new Vector2(position.X - tileSpeed, position.Y);
                    }
                    else
                    {
                        position = new Vector2(position.X + tileSpeed, position.Y);
                    }
                }
                if (this.position.Y != this.targetPosition.Y)
                {
                    // The Y axis steps the same way after X, so a tile can move on both axes in
                    // one call.
                    if (Math.Abs(targetPosition.Y - position.Y) <= tileSpeed)
                    {
                        position = targetPosition;
                    }
                    else if (targetPosition.Y < position.Y)
                    {
                        position = new Vector2(position.X, position.Y - tileSpeed);
                    }
                    else
                    {
                        position = new Vector2(position.X, position.Y + tileSpeed);
                    }
                }
                if (tileAnimation != null)
                {
                    // Keeps the animation anchored to the tile's latest position before advancing
                    // it.
                    tileAnimation.position = position;
                    tileAnimation.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draws only the frame texture at the current bounds, with no image or text.
        /// </summary>
        public void Draw()
        {
            Game1.spriteBatch.Draw(boundryTexture, bounds, normalColorTint);
        }



        /// <summary>
        /// The animation is drawn first so the tile draws over it; for the blank tile only the
        /// animation is drawn.
        /// </summary>
        public void Draw(ref Texture2D imageTexture, bool showHint)
        {
            if(this.tileAnimation != null)
            {
                this.tileAnimation.Draw();
            }

            if (showHint)
            {
                // The hint mode draws at originalBounds and originalImageBounds, showing where the
                // tile belongs rather than where it is.
                if (isTheBlankTile == false)
                {
                    if (drawAsPressed)
                    {
                        Game1.spriteBatch.Draw(boundryTexture, originalBounds, pressedColorTint);

                        // clipRegion selects this tile's part of the shared image, drawn at alpha
                        // 180 over the frame.
                        Game1.spriteBatch.Draw(imageTexture, originalImageBounds, clipRegion, new Color(pressedColorTint, 180));
                    }
                    else
                    {
                        Game1.spriteBatch.Draw(boundryTexture, originalBounds, normalColorTint);

                        Game1.spriteBatch.Draw(imageTexture, originalImageBounds, clipRegion, new Color(normalColorTint, 180));
                    }

                    if (font != null && text != "")
                    {
                        // The shadow is drawn as four copies shifted 1 pixel up, left, down and
                        // right, giving an outline before the main text goes on top.
                        Vector2 pos = originalTextLocation;

                        //Shadow
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X, pos.Y - 1), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X - 1, pos.Y), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X, pos.Y + 1), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X + 1, pos.Y), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        //Regular
                        Game1.spriteBatch.DrawString(font, text, pos, new Color(255, 184, 0, 150), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                    }
                }
            }
            else
            {
                if (isTheBlankTile == false)
                {
                    if (drawAsPressed)
                    {
                        Game1.spriteBatch.Draw(boundryTexture, bounds, pressedColorTint);
                        // The normal mode uses the current bounds, otherwise matching the hint
                        // branch.
                        Game1.spriteBatch.Draw(imageTexture, imageBounds, clipRegion, new Color(pressedColorTint, 180));
                    }
                    else
                    {
                        Game1.spriteBatch.Draw(boundryTexture, bounds, normalColorTint);
                        Game1.spriteBatch.Draw(imageTexture, imageBounds, clipRegion, new Color(normalColorTint, 180));
                    }

                    if (font != null && text != "")
                    {
                        // Same four-way shadow then main text as the hint branch, centred on the
                        // current bounds.
                        Vector2 pos = textLocation;

                        //Shadow
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X, pos.Y - 1), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X - 1, pos.Y), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X, pos.Y + 1), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        Game1.spriteBatch.DrawString(font, text, new Vector2(pos.X + 1, pos.Y), new Color(126, 0, 128, 182), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                        //Regular
                        Game1.spriteBatch.DrawString(font, text, pos, new Color(255, 184, 0, 150), 0f, Vector2.Zero, textSizeScale, SpriteEffects.None, 0);
                    }
                }
            }
        }

        #endregion
    }
}
