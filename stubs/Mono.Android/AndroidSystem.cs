// Stand-in for Android (no Android SDK can be had here): the part of the system that starts an
// app. It creates the class marked [Application] and calls OnCreate, then starts the activity
// marked MainLauncher, and keeps the started activities with the top one last; the task of them
// can go behind the home screen and come back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.StandIn
{
    public static class AndroidSystem
    {
        static readonly List<Activity> activities = new List<Activity>();
        static bool behindHome;

        public static Application Application { get; private set; }

        public static Type LauncherActivity { get; private set; }

        /// <summary>The started activities that are not finished, the one in front last.</summary>
        public static IList<Activity> Activities
        {
            get
            {
                lock (activities)
                {
                    return activities.ToList();
                }
            }
        }

        /// <summary>The activity in front, null while the home screen is.</summary>
        public static Activity TopActivity => behindHome ? null : Activities.LastOrDefault();

        /// <summary>The phone's own folder: $ANDROID_DATA, else ~/.android-data, so that what is kept there outlives a restart.</summary>
        public static string DataDirectory => Environment.GetEnvironmentVariable("ANDROID_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".android-data");

        /// <summary>The app's own folder, /data/data/&lt;package&gt; on a phone, in the phone's folder.</summary>
        public static string AppDataDirectory => Path.Combine(DataDirectory, "data", PackageManager.Current.Manifest.PackageName);

        /// <summary>Starts the app in the given assembly; runs on the main looper's thread.</summary>
        public static void Launch(Assembly app)
        {
            lock (activities)
            {
                activities.Clear();
            }
            behindHome = false;
            var types = app.GetTypes();
            var appType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false) && typeof(Application).IsAssignableFrom(t));
            Application = appType == null
                ? new Application()
                : (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
            Application.Context = Application;
            Application.OnCreate();

            LauncherActivity = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (LauncherActivity == null)
                throw new InvalidOperationException("The app has no activity marked MainLauncher");
            OpenLauncherActivity();
        }

        /// <summary>What the launcher's icon does: the app's MainLauncher activity comes to the front.</summary>
        public static void OpenLauncherActivity()
        {
            StartActivity(new Intent(Application, LauncherActivity) { Action = Intent.ActionMain });
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView && intent.Data != null)
            {
                Screen.Update(() => Screen.OpenedUris.Add(intent.Data.ToString()));
                return;
            }
            var type = intent.Component;
            if (type == null)
                return;
            new Handler(Looper.MainLooper).Post(() =>
            {
                var attr = type.GetCustomAttribute<ActivityAttribute>();
                behindHome = false;
                Activity existing;
                lock (activities)
                {
                    existing = activities.LastOrDefault(a => a.GetType() == type);
                }
                bool reuse = existing != null && (attr?.LaunchMode == LaunchMode.SingleInstance || attr?.LaunchMode == LaunchMode.SingleTask);
                if (reuse)
                {
                    lock (activities)
                    {
                        activities.Remove(existing);
                        activities.Add(existing);
                    }
                    existing.PerformNewIntent(intent);
                }
                else
                {
                    var activity = (Activity)Activator.CreateInstance(type, true);
                    if (attr != null)
                        activity.RequestedOrientation = attr.ScreenOrientation;
                    lock (activities)
                    {
                        activities.Add(activity);
                    }
                    activity.PerformCreate(null);
                }
                Screen.Update(() => { });
            });
        }

        /// <summary>The task goes behind the home screen, its activities kept as they are.</summary>
        internal static void MoveTaskToBack()
        {
            behindHome = true;
            Screen.Update(() => { });
        }

        internal static void Finished(Activity activity)
        {
            lock (activities)
            {
                activities.Remove(activity);
            }
            Screen.Update(() => { });
        }
    }
}
