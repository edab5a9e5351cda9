/*
 * Android renderer for MyEntryNormal that replaces the native entry's background with a drawable
 * resource and centers the text vertically with a small left inset.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Plugin.XControlLib.UI;
using Plugin.XControlLib.UI.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MyEntryNormal), typeof(MyEntryNormalRenderer))]

namespace Plugin.XControlLib.UI.Droid
{
    public class MyEntryNormalRenderer : EntryRenderer
    {
        public MyEntryNormalRenderer(Context ctx):base(ctx)
        { }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            
            if (Control != null)
            {
                Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.RoundCornerEntry);
                Control.Gravity = GravityFlags.CenterVertical;
                // SetPadding takes raw pixels, so this inset of 10 is not scaled by screen
                // density; the top, right and bottom padding become zero.
                Control.SetPadding(10, 0, 0, 0);
            }
        }
    }
}
