// Stand-in for the Android system (Android.App): the activity types the game's launcher activity uses, on
// MonoGame's desktop build. Not Android: only the members the project calls, written from its calls.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;

namespace Android.App
{
    /// <summary>
    /// Marks an activity; the launcher starts the one with MainLauncher set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// The game runs on one thread here, so the action runs at once on the caller's thread.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            action();
        }

        /// <summary>
        /// Where Android puts the game's view on the screen: here the phone's touch screen and
        /// Back key are attached to the game that is about to run.
        /// </summary>
        public virtual void SetContentView(View view)
        {
            Game game = TouchScreen.RunningGame();
            game.Components.Add(new TouchScreen(game));
            game.Components.Add(new BackKey(game));
        }
    }
}
