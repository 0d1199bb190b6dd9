// Stand-in for the phone's Back key: MonoGame's Android build reports it as GamePad's Back button, which
// nothing presses on the desktop build, so the keyboard's Escape key presses Back on a virtual SDL game
// controller (SDL's public virtual joystick API, in the SDL library MonoGame ships).
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Android.Views
{
    public class BackKey : GameComponent
    {
        private const string sdl = "libSDL2-2.0.so.0";
        private const int gameControllerType = 1;   // SDL_JOYSTICK_TYPE_GAMECONTROLLER
        private const int backButton = 4;   // SDL_CONTROLLER_BUTTON_BACK

        [DllImport(sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(sdl)]
        private static extern void SDL_JoystickUpdate();

        private static IntPtr controller;
        private bool escapeWasDown;

        public BackKey(Game game) : base(game)
        {
        }

        /// <summary>
        /// Holds the phone's Back key down, or lets it go. SDL applies a virtual button's state at
        /// its next joystick update.
        /// </summary>
        public static void Hold(bool down)
        {
            SDL_JoystickSetVirtualButton(controller, backButton, (byte)(down ? 1 : 0));
            SDL_JoystickUpdate();
        }

        public override void Initialize()
        {
            // MonoGame adds the controller to GamePad when its event loop sees it arrive.
            controller = SDL_JoystickOpen(SDL_JoystickAttachVirtual(gameControllerType, 6, 15, 0));
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Back is down for as long as Escape is held.
            bool escapeDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (escapeDown != escapeWasDown)
            {
                Hold(escapeDown);
            }
            escapeWasDown = escapeDown;
            base.Update(gameTime);
        }
    }
}
