// Stand-in for the Android support libraries (no Android SDK can be had here): the compat
// activity and notification builder, and the bottom-navigation views as plain objects.
using Android.App;
using Android.Content;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification;

            public Builder(Context context, string channelId)
            {
                notification = new Notification { ChannelId = channelId };
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            public Notification Build()
            {
                // Each call returns the same Notification, and the setters above change it in
                // place, so a setter called later also alters a notification already built; the
                // support library's Build makes a new Notification on every call.
                return notification;
            }
        }
    }
}

namespace Android.Support.V4.View
{
    /// <summary>Stands for the support v4 view package; nothing in it is called.</summary>
    public class ViewCompat : Java.Lang.Object
    {
    }
}

namespace Android.Support.V7.View.Menu
{
    public interface IMenuItemImpl
    {
        bool IsChecked { get; }
    }

    public class MenuItemImpl : Java.Lang.Object, IMenuItemImpl
    {
        public bool IsChecked { get; set; }
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>Stands for the support v7 widget package; nothing in it is called.</summary>
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.Design.BottomNavigation
{
    public enum LabelVisibilityMode
    {
        LabelVisibilityAuto = -1,
        LabelVisibilitySelected = 0,
        LabelVisibilityLabeled = 1,
        LabelVisibilityUnlabeled = 2,
    }
}

namespace Android.Support.Design.Internal
{
    /// <summary>The bar of tab items; it holds one item view per menu item.</summary>
    public class BottomNavigationMenuView : Android.Views.ViewGroup
    {
        public BottomNavigationMenuView(Context context) : base(context)
        {
        }

        public Android.Support.Design.BottomNavigation.LabelVisibilityMode LabelVisibilityMode { get; set; } = Android.Support.Design.BottomNavigation.LabelVisibilityMode.LabelVisibilityAuto;

        /// <summary>
        /// Empty in this stub, so no item views are ever added, unlike the support library, which
        /// builds one item view per menu item.
        /// </summary>
        public void BuildMenuView()
        {
        }

        public void UpdateMenuView()
        {
        }
    }

    public class BottomNavigationItemView : Android.Views.ViewGroup
    {
        public BottomNavigationItemView(Context context) : base(context)
        {
        }

        public Android.Support.V7.View.Menu.IMenuItemImpl ItemData { get; set; } = new Android.Support.V7.View.Menu.MenuItemImpl();

        public bool Shifting { get; private set; } = true;

        public bool Checked { get; private set; }

        public void SetShifting(bool shifting)
        {
            Shifting = shifting;
        }

        public void SetChecked(bool isChecked)
        {
            Checked = isChecked;
        }
    }
}
