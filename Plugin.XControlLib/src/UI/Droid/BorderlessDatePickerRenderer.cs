/*
 * Android renderer that draws the date picker without its usual frame. When first attached, it
 * drops the native background drawable and zeroes the margins and padding on both the native
 * control and the renderer's own view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Plugin.XControlLib.UI.BorderlessDatePicker), typeof(Plugin.XControlLib.UI.Droid.BorderlessDatePickerRenderer))]
namespace Plugin.XControlLib.UI.Droid
{
    public class BorderlessDatePickerRenderer : DatePickerRenderer
    {
        public static void Init()
        {
           
        }
        
        public BorderlessDatePickerRenderer(Android.Content.Context ctx):base(ctx)
        { }


        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // This runs only when no element was attached before, so if the element is swapped
            // later, the native control keeps the adjustments it already has.
            if (e.OldElement == null)
            {
                
                Control.Background = null;
                Android.Views.ViewGroup.MarginLayoutParams marginParams = new Android.Views.ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                marginParams.SetMargins(0, 0, 0, 0);
                LayoutParameters = marginParams;
                Control.LayoutParameters = marginParams;
                Control.SetPadding(0, 0, 0, 0);
                SetPadding(0,0,0,0);
            }
        }
    }
    
}
