// Stand-in for the phone's touch screen: MonoGame's desktop build gives TouchPanel no input, so the left
// mouse button is turned into one touch point. MonoGame keeps its touch injection internal: reached by reflection.
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.Views
{
    public class TouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        // Mouse.GetState() reads the pointer's global position, which under X does not follow a
        // drag while the button is held; SDL's own mouse state for the window does.
        private static readonly Delegate windowMouseState = (Delegate)typeof(Game).Assembly.GetType("Sdl+Mouse")
            .GetField("GetState", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);

        private bool wasDown;

        public TouchScreen(Game game) : base(game)
        {
        }

        /// <summary>
        /// The game that is running, which MonoGame keeps in the internal Game.Instance.
        /// </summary>
        public static Game RunningGame()
        {
            return (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>
        /// Hands one touch event to TouchPanel, at a position in window pixels.
        /// </summary>
        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 1, state, position, false });
        }

        public override void Initialize()
        {
            // The game sets the display size while the window is still at its first size, and
            // MonoGame fixes the touch scale then; set again now that the window is sized.
            TouchPanel.DisplayWidth = TouchPanel.DisplayWidth;
            TouchPanel.DisplayHeight = TouchPanel.DisplayHeight;
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            bool down = Mouse.GetState().LeftButton == ButtonState.Pressed;
            object[] position = { 0, 0 };
            windowMouseState.DynamicInvoke(position);
            Vector2 at = new Vector2((int)position[0], (int)position[1]);
            if (down && !wasDown)
            {
                Touch(TouchLocationState.Pressed, at);
            }
            else if (down)
            {
                Touch(TouchLocationState.Moved, at);
            }
            else if (wasDown)
            {
                Touch(TouchLocationState.Released, at);
            }
            wasDown = down;
            base.Update(gameTime);
        }
    }
}
