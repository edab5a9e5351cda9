/*
 * Android renderer registered for FontAwesomeIcon through the assembly attribute. It only defers
 * to LabelRenderer, so the icon draws as a normal label using the glyph and font set on the
 * element.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Plugin.XControlLib.UI;
using Plugin.XControlLib.UI.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FontAwesomeIcon), typeof(FontAwesomeIconRenderer))]
namespace Plugin.XControlLib.UI.Droid
{
    public class FontAwesomeIconRenderer: LabelRenderer
    {
        public FontAwesomeIconRenderer(Context ctx) : base(ctx)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
        }
    }
}
