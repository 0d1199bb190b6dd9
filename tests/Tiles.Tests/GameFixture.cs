using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Threading;
using Android.Views;
using DorsaRio;
using DorsaRio.DataClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Tiles.Tests
{
    /// <summary>
    /// The one game of the test process, launched through Activity1 as the Android system launches
    /// it, with options saved beforehand; then driven frame by frame.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public static readonly string[] StoredFiles = { "DorsaRioOptionsData.xml", "3x3_scores.xml", "4x4_scores.xml", "5x5_scores.xml" };

        public Game Game { get; }
        public GameData AtStart { get; }
        private readonly StringWriter output = new StringWriter();

        public GameFixture()
        {
            DeleteStoredFiles();
            GameData saved = new GameData();
            saved.gridSize = new Vector2(4, 4);
            saved.soundOn = false;
            saved.saveAndroidFile();

            Console.SetOut(TextWriter.Synchronized(output));
            new LaunchedActivity().Launch();
            Game = TouchScreen.RunningGame();
            AtStart = new GameData(Game1.theGame);
        }

        public void Dispose()
        {
            DeleteStoredFiles();
            Game.Dispose();
        }

        private static void DeleteStoredFiles()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string name in StoredFiles)
            {
                if (store.FileExists(name))
                {
                    store.DeleteFile(name);
                }
            }
        }

        /// <summary>
        /// What the phone's screen messages (toasts) have shown so far; Clear starts afresh.
        /// </summary>
        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        public void ClearOutput()
        {
            lock (output) { output.GetStringBuilder().Clear(); }
        }

        public void Frame()
        {
            Game.RunOneFrame();
        }

        public void ShowScreen(GameData.gameStates state)
        {
            Game1.theGame.currentState = state;
            Frame();
        }

        /// <summary>
        /// A finger down and up at a point of the 1280x720 window, through the touch screen.
        /// </summary>
        public void Tap(float x, float y)
        {
            TouchScreen.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            Frame();
            TouchScreen.Touch(TouchLocationState.Released, new Vector2(x, y));
            Frame();
        }

        public void Drag(float x, float y, float toX)
        {
            TouchScreen.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            Frame();
            for (float at = x - 20; at >= toX; at -= 20)
            {
                TouchScreen.Touch(TouchLocationState.Moved, new Vector2(at, y));
                Frame();
            }
            TouchScreen.Touch(TouchLocationState.Released, new Vector2(toX, y));
            Frame();
        }

        /// <summary>
        /// A score table with one record a score, each of one move.
        /// </summary>
        public static ScoreXML Table(params float[] scores)
        {
            ScoreXML table = new ScoreXML();
            foreach (float score in scores)
            {
                table.Records.Add(new ScoreRecord { Score = score, TotalMoves = 1 });
            }
            return table;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Billing replies arrive on other threads.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// On Android Run() returns at once; here the game is asked to stop after its first frame,
        /// so OnCreate returns and the tests run the frames.
        /// </summary>
        private class LaunchedActivity : Activity1
        {
            public override void SetContentView(View view)
            {
                base.SetContentView(view);
                TouchScreen.RunningGame().Exit();
            }

            public void Launch()
            {
                OnCreate(null);
            }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
