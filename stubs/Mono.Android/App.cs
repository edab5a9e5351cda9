// Stand-in for Android (no Android SDK can be had here): android.app. Activities and the
// application get the lifecycle calls the device makes; dialogs and notifications are shown on
// the stand-in's screen (Android.StandIn.Screen).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>The application object of the running app, set when the system creates it.</summary>
        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    public class Activity : ContextWrapper
    {
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public Android.Views.IWindowManager WindowManager { get; } = new Android.Views.WindowManagerImpl();

        public int ThemeResourceId { get; private set; }

        public bool IsFinishing { get; private set; }

        public ScreenOrientation RequestedOrientation
        {
            get { return requestedOrientation; }
            set { requestedOrientation = value; }
        }

        public virtual void SetTheme(int resid)
        {
            ThemeResourceId = resid;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>The default back action finishes the activity; on the launcher's root activity it moves the task behind the home screen, as Android 12 and later do.</summary>
        public virtual void OnBackPressed()
        {
            if (GetType() == Android.StandIn.AndroidSystem.LauncherActivity && Android.StandIn.AndroidSystem.Activities.FirstOrDefault() == this)
                Android.StandIn.AndroidSystem.MoveTaskToBack();
            else
                Finish();
        }

        /// <summary>
        /// The activity leaves the list at once and none of OnPause, OnStop or OnDestroy is called,
        /// whereas Android finishes it later and runs those callbacks.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            Android.StandIn.AndroidSystem.Finished(this);
        }

        /// <summary>
        /// Only OnCreate and OnResume run here, one right after the other; Android calls OnStart
        /// between them, and this stub has no OnStart to override.
        /// </summary>
        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            OnResume();
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
            OnResume();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    /// <summary>A dialog on the screen, with its title, text and buttons.</summary>
    public class Dialog : Java.Lang.Object
    {
        internal readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        public Dialog(Context context)
        {
        }

        public string Title { get; protected set; }

        public string Message { get; protected set; }

        public bool IsShowing { get; private set; }

        /// <summary>The buttons' texts, in the order they stand.</summary>
        public IList<string> ButtonTexts
        {
            get
            {
                var texts = new List<string>();
                foreach (var b in buttons)
                    texts.Add(b.Key);
                return texts;
            }
        }

        public void SetMessage(string message)
        {
            Message = message;
        }

        public void Show()
        {
            IsShowing = true;
            Android.StandIn.Screen.Update(() => Android.StandIn.Screen.Dialogs.Add(this));
        }

        public void Dismiss()
        {
            IsShowing = false;
            Android.StandIn.Screen.Update(() => Android.StandIn.Screen.Dialogs.Remove(this));
        }

        /// <summary>A tap on a button: the dialog closes and the button's handler runs.</summary>
        public void Click(int index)
        {
            var handler = buttons[index].Value;
            Dismiss();
            handler?.Invoke(this, new DialogClickEventArgs(index));
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class AlertDialog : Dialog
    {
        AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            /// <summary>
            /// Each call adds another button, and a click passes that button's index as Which;
            /// Android keeps one positive button, lets a later call replace it, and passes -1 as
            /// Which.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
                return this;
            }

            /// <summary>
            /// The negative button is just another entry here and reports its index, not Android's
            /// constant -2.
            /// </summary>
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(text, handler);
            }

            public AlertDialog Create()
            {
                return dialog;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A dialog with a spinning wheel and a text, and no buttons.</summary>
    public class ProgressDialog : Dialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }

    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int SmallIcon { get; set; }
        public bool AutoCancel { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public IList<NotificationChannel> NotificationChannels => new List<NotificationChannel>(channels.Values);

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            channels[channel.Id] = channel;
        }

        /// <summary>A notification on a channel that was never created is not shown, as on Android 8 and later.</summary>
        public void Notify(int id, Notification notification)
        {
            // A notification with no channel id is still shown here, while Android 8 and later
            // drop it for apps that target those versions.
            if (notification.ChannelId != null && !channels.ContainsKey(notification.ChannelId))
            {
                Console.WriteLine("No channel found for the notification's channel " + notification.ChannelId);
                return;
            }
            Android.StandIn.Screen.Update(() => Android.StandIn.Screen.Notifications[id] = notification);
        }

        /// <summary>A tap on a shown notification: it runs its content intent and closes if it cancels itself.</summary>
        public static void Open(int id)
        {
            Notification n;
            lock (Android.StandIn.Screen.Notifications)
            {
                if (!Android.StandIn.Screen.Notifications.TryGetValue(id, out n))
                    return;
            }
            if (n.AutoCancel)
                Android.StandIn.Screen.Update(() => Android.StandIn.Screen.Notifications.Remove(id));
            n.ContentIntent?.Send();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        None = 0,
        UpdateCurrent = 0x08000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context context;

        PendingIntent(Context context, int requestCode, Intent intent)
        {
            this.context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        public int RequestCode { get; }

        public Intent Intent { get; }

        /// <summary>
        /// Flags are ignored and each call builds a new object. Android reuses a matching
        /// PendingIntent and updates its extras under UpdateCurrent, and for apps targeting Android
        /// 12 or later it throws unless mutability is set.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent);
        }

        public void Send()
        {
            context.StartActivity(Intent);
        }
    }
}
