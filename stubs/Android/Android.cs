// Stand-in for the rest of the Android system the game names (Android.Content, .OS, .Util, .Views, .Widget,
// .Runtime, .Graphics), MonoGame's Android activity and the gone XNA GamerServices, on MonoGame's desktop
// build. Not Android: only the members the project calls, written from its calls.
using System;

namespace Android.Content
{
    public class Context
    {
    }

    public class Intent
    {
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        UserLandscape = 11
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// The phone's debug log: here tag and message go to standard output.
        /// </summary>
        public static void Debug(string tag, string msg)
        {
            Console.WriteLine("D/" + tag + ": " + msg);
        }
    }
}

namespace Android.Views
{
    public class View
    {
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short
    }

    /// <summary>
    /// The phone's short screen message: here its text goes to standard output.
    /// </summary>
    public class Toast
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Console.WriteLine(text);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Graphics
{
}

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// MonoGame's Android activity; the game's view is put on the screen through SetContentView.
    /// </summary>
    public class AndroidGameActivity : Android.App.Activity
    {
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
}
