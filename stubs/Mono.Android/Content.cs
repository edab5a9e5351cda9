// Stand-in for Android (no Android SDK can be had here): android.content and its PM and Res
// packages. The package manager reads the app's AndroidManifest.xml beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string PowerService = "power";

        public abstract Resources Resources { get; }

        public virtual PackageManager PackageManager => PackageManager.Current;

        public virtual string PackageName => PackageManager.Current.Manifest.PackageName;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual Looper MainLooper => Looper.MainLooper;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return Android.App.NotificationManager.Instance;
                case PowerService:
                    return PowerManager.FromContext(this);
                default:
                    return null;
            }
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual void StartActivity(Intent intent)
        {
            Android.StandIn.AndroidSystem.StartActivity(intent);
        }

        /// <summary>Every drawable of the app is a blank placeholder here.</summary>
        public Drawable GetDrawable(int id)
        {
            return new GradientDrawable { ResourceId = id };
        }
    }

    public class ContextWrapper : Context
    {
        Context baseContext;

        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            this.baseContext = baseContext;
        }

        public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// A missing base context is made on first use here, while Android's BaseContext stays null
        /// until one is attached.
        /// </summary>
        public virtual Context BaseContext => baseContext ?? (baseContext = new ContextImpl());

        public override Resources Resources => BaseContext.Resources;
    }

    sealed class ContextImpl : Context
    {
        readonly Resources resources = new Resources();

        public override Resources Resources => resources;
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public Type Component { get; set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; private set; }

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out var value) ? value : null;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>Answers from the app's AndroidManifest.xml, which the app's build puts beside the program.</summary>
    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static PackageManager current;

        internal static PackageManager Current => current ?? (current = new PackageManager());

        internal PackageInfo Manifest { get; }

        PackageManager()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            var root = XDocument.Load(path).Root;
            Manifest = new PackageInfo
            {
                PackageName = (string)root.Attribute("package"),
                VersionName = (string)root.Attribute(android + "versionName"),
                VersionCode = (int?)root.Attribute(android + "versionCode") ?? 0,
            };
        }

        /// <summary>
        /// Only the app's own package is known here; Android also finds any other installed
        /// package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Manifest.PackageName)
                throw new NameNotFoundException(packageName);
            return Manifest;
        }

        /// <summary>
        /// The intent carries no launcher category and no NewTask flag, though Android's launch
        /// intent has both.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName != Manifest.PackageName)
                return null;
            return new Intent(Intent.ActionMain) { Component = Android.StandIn.AndroidSystem.LauncherActivity }.SetPackage(packageName);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Font scale starts at 1.3 here, where Android's own default is 1.0.
    /// </summary>
    public class Configuration : Java.Lang.Object
    {
        /// <summary>The phone's user has chosen larger text.</summary>
        public float FontScale { get; set; } = 1.3f;
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; private set; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; private set; } = new Android.Util.DisplayMetrics();

        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            Configuration = config;
            DisplayMetrics = metrics;
        }
    }
}
