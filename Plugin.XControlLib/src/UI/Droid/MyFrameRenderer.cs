/*
 * Android renderer for MyFrame that, on first attachment only, replaces the background with a
 * drawable resource and fills it with a fixed color.
 */
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Runtime;
using Android.Renderscripts;
using Android.Graphics;

[assembly: ExportRenderer(typeof(Plugin.XControlLib.UI.MyFrame), typeof(Plugin.XControlLib.UI.Droid.MyFrameRenderer))]
namespace Plugin.XControlLib.UI.Droid	
{
	class MyFrameRenderer : FrameRenderer
	{

		public MyFrameRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null && e.OldElement == null)
			{
				this.SetBackgroundResource(Resource.Drawable.FrameRenderValue);
				// The cast requires the resource to inflate to a GradientDrawable; any other
				// drawable type throws here.
				GradientDrawable background = (GradientDrawable)this.Background;
				background.SetColor(Android.Graphics.Color.ParseColor("#F0F0F0"));
			}
		}

	}
}
