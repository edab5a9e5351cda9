using Plugin.XControlLib.Interface;
using Xamarin.Forms;

[assembly: Dependency(typeof(Plugin.XControlLib.Droid.Implement.MediaService))]
namespace Plugin.XControlLib.Droid.Implement
{
    /// <summary>
    /// Measures text with the Android paint of the given size.
    /// </summary>
    public class MediaService : IMediaService
    {
        public Size MeasureStringSize(string text, string fontName, double fontSize)
        {
            var paint = new global::Android.Graphics.Paint { TextSize = (float)fontSize };
            return new Size(paint.MeasureText(text), paint.Descent() - paint.Ascent());
        }
    }
}
