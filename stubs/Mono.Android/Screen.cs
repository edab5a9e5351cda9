// Stand-in for Android (no Android SDK can be had here): what the phone's screen shows beside the
// app's own views. Toasts, dialogs, notifications and opened addresses are kept here so that the
// device stand-in (stubs/AndroidDevice) can show them and a user or a test can answer them.
using System;
using System.Collections.Generic;

namespace Android.StandIn
{
    public static class Screen
    {
        static readonly object gate = new object();

        /// <summary>Every toast shown, oldest first.</summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>Dialogs now showing, the top one last.</summary>
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>Notifications posted and not yet opened, by id.</summary>
        public static SortedDictionary<int, Android.App.Notification> Notifications { get; } = new SortedDictionary<int, Android.App.Notification>();

        /// <summary>Addresses opened in the phone's browser, oldest first.</summary>
        public static List<string> OpenedUris { get; } = new List<string>();

        /// <summary>Raised after anything above changes.</summary>
        public static event Action Changed;

        internal static void Update(Action change)
        {
            lock (gate)
            {
                change();
            }
            Changed?.Invoke();
        }

        /// <summary>Empties the screen, as a new start of the phone does.</summary>
        public static void Reset()
        {
            Update(() =>
            {
                Toasts.Clear();
                Dialogs.Clear();
                Notifications.Clear();
                OpenedUris.Clear();
            });
        }
    }
}
