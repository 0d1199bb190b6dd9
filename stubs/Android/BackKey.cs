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
        private static bool isDown;
        private bool escapeWasDown;

        public BackKey(Game game) : base(game)
        {
        }

        /// <summary>
        /// One press of the phone's Back key: Back is down until the next Update lets it go, so
        /// the game sees it for one frame.
        /// </summary>
        public static void Press()
        {
            SetBack(1);
            isDown = true;
        }

        // SDL applies a virtual button's state at its next joystick update.
        private static void SetBack(byte value)
        {
            SDL_JoystickSetVirtualButton(controller, backButton, value);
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
            if (isDown)
            {
                SetBack(0);
                isDown = false;
            }
            bool escapeDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (escapeDown && !escapeWasDown)
            {
                Press();
            }
            escapeWasDown = escapeDown;
            base.Update(gameTime);
        }
    }
}
