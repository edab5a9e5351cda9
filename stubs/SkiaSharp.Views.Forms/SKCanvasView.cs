// Stand-in for the SkiaSharp.Views.Forms package (not served here): a view whose drawing is done by
// its PaintSurface handlers on a real SkiaSharp raster surface of the view's size; the view keeps
// the picture drawn last, which the phone played here writes to a file, having no screen.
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

        /// <summary>The picture the PaintSurface handlers drew last, null before the first drawing.</summary>
        public SKImage Picture { get; private set; }

        /// <summary>Draws the view again: its PaintSurface handlers paint a new surface of its size.</summary>
        public void InvalidateSurface()
        {
            int width = (int)Math.Max(1, Width > 0 ? Width : WidthRequest);
            int height = (int)Math.Max(1, Height > 0 ? Height : HeightRequest);
            // Not laid out yet, the view takes its requested size, as the platform's layout gives it at one pixel a unit.
            if (Width <= 0)
                Layout(new Rectangle(X, Y, width, height));
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                Picture = surface.Snapshot();
            }
        }
    }
}
