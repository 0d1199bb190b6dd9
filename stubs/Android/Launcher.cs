// Stand-in for the Android system's start of the app: it launches the activity marked MainLauncher = true,
// as the phone's launcher does, and destroys it once the game window has closed.
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    public static class Launcher
    {
        public static void Main()
        {
            Type launcherType = typeof(Launcher).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity activity = (Activity)Activator.CreateInstance(launcherType);

            // On the desktop the game's Run() returns only when its window closes, so OnCreate
            // returns then too.
            BindingFlags lifecycle = BindingFlags.Instance | BindingFlags.NonPublic;
            launcherType.GetMethod("OnCreate", lifecycle).Invoke(activity, new object[] { null });
            launcherType.GetMethod("OnDestroy", lifecycle).Invoke(activity, null);
        }
    }
}
