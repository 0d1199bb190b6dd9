// Stand-in for the phone's touch screen: MonoGame's desktop build gives TouchPanel no input, so the left
// mouse button is turned into one touch point. MonoGame keeps its touch injection internal: reached by reflection.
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
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            if (down && !wasDown)
            {
                Touch(TouchLocationState.Pressed, mouse.Position.ToVector2());
            }
            else if (down)
            {
                Touch(TouchLocationState.Moved, mouse.Position.ToVector2());
            }
            else if (wasDown)
            {
                Touch(TouchLocationState.Released, mouse.Position.ToVector2());
            }
            wasDown = down;
            base.Update(gameTime);
        }
    }
}
