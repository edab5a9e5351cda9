using Xamarin.Forms;
using Plugin.XControlLib.UI;
using Plugin.XControlLib.UI.Droid;

using Xamarin.Forms.Platform.Android;
#if __ANDROID__
using Android.Util;
using Android.Graphics;
#endif

#if __ANDROID__

[assembly: ExportRenderer(typeof(FontAwesomeButton), typeof(FontAwesomeButtonRenderer))]
namespace Plugin.XControlLib.UI.Droid
{
    public class FontAwesomeButtonRenderer: ButtonRenderer
    {
        public FontAwesomeButtonRenderer(Android.Content.Context ctx): 
            base(ctx)
        { }

        protected override void OnElementChanged(
            ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
        }
    }
}
#endif
