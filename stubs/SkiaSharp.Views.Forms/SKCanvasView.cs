// Stand-in for the SkiaSharp.Views.Forms package (not served here): a view whose drawing is done by
// its PaintSurface handlers on a real SkiaSharp raster surface of the view's size; the phone
// played here has no screen to show the picture on.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>Draws the view again: its PaintSurface handlers paint a new surface of its size.</summary>
        public void InvalidateSurface()
        {
            int width = (int)Math.Max(1, Width > 0 ? Width : WidthRequest);
            int height = (int)Math.Max(1, Height > 0 ? Height : HeightRequest);
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
            }
        }
    }
}
