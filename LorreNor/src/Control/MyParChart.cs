/*
 * Draws a ring-shaped progress chart on a SkiaSharp canvas inside a Xamarin.Forms view, with the
 * count it represents printed in the middle. Changes to the three bindable properties call
 * InvalidateSurface, which raises PaintSurface and reruns MyParChart_PaintSurface. That handler
 * clears the canvas, draws a full background ring, draws an arc whose sweep is Num out of NumBase,
 * then centres the zero-padded Num as text. The colour properties are plain fields and are only
 * read at the next paint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace LorreNor.Control
{
    public class MyParChart : SKCanvasView
    {
        /// <summary>
        /// Denominator of the progress ratio; at 0 or below the arc is drawn as a full circle. Like
        /// the other bindable properties, any change requests a redraw.
        /// </summary>
        public static readonly BindableProperty NumBaseProperty =
            BindableProperty.Create("NumBase", typeof(int), typeof(MyParChart), 0,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var inputView = (MyParChart)bindable;
                    inputView.InvalidateSurface();
                });
        /// <summary>
        /// Numerator of the progress ratio, and also the number printed in the centre of the ring.
        /// </summary>
        public static readonly BindableProperty NumProperty =
            BindableProperty.Create("Num", typeof(int), typeof(MyParChart), 0,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var inputView = (MyParChart)bindable;
                    inputView.InvalidateSurface();
                });
        /// <summary>
        /// Bindable string that defaults to "N/A"; changing it requests a redraw like the other two
        /// properties.
        /// </summary>
        public static readonly BindableProperty NumStringProperty =
            BindableProperty.Create("NumString", typeof(string), typeof(MyParChart), "N/A",
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var inputView = (MyParChart)bindable;
                    inputView.InvalidateSurface();
                });

        /// <summary>
        /// Setting these colour fields through their properties does not request a redraw, so a new
        /// value appears only when something else invalidates the surface.
        /// </summary>
        protected Color _forceColor;
        /// <summary>
        /// When this list holds at least one colour, the arc gets a linear gradient made from it
        /// and ForceColor is not applied to the arc.
        /// </summary>
        protected List<Color> _gradientColors; //颜色集合  
        protected Color _backColor;

        public Color ForceColor
        {
            get { return this._forceColor; }
            set { this._forceColor = value; }
        }
        public List<Color> GradientColors
        {
            get { return this._gradientColors; }
            set { this._gradientColors = value; }
        }
        public Color BackColor
        {
            get { return this._backColor; }
            set { this._backColor = value; }
        }

        public int NumBase
        {
            get { return (int)this.GetValue(NumBaseProperty); }
            set { this.SetValue(NumBaseProperty, value); }
        }
        public int Num
        {
            get { return (int)this.GetValue(NumProperty); }
            set { this.SetValue(NumProperty, value); }
        }
        public string NumString
        {
            get { return (string)this.GetValue(NumStringProperty); }
            set { this.SetValue(NumStringProperty, value); }
        }

        /// <summary>
        /// Starts with an empty gradient list, so the arc uses ForceColor until colours are added;
        /// ForceColor also colours the centre text.
        /// </summary>
        public MyParChart()
        {
            this._gradientColors = new List<Color>();
            this._forceColor = Color.FromHex("ff43b8fe");
            this._backColor = Color.FromHex("ffebf2f1");

            this.PaintSurface += this.MyParChart_PaintSurface;
        }

        ///<summary>   
        /// 从Color获取SKColor  
        ///</summary>   
        ///<param name="color"></param>   
        ///<returns></returns>   
        public static SKColor Color2SKColor(Color color)
        {
            // Scales each 0..1 channel to 0..255 and truncates, so a channel of 0.5 becomes 127
            // rather than 128.
            return new SKColor(
                (byte)(color.R * 255),
                (byte)(color.G * 255),
                (byte)(color.B * 255),
                (byte)(color.A * 255));
        }

        /// <summary>
        /// Works in device pixels taken from args.Info, not in layout units.
        /// </summary>
        private void MyParChart_PaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            int Width = args.Info.Width;
            int Height = args.Info.Height;
            // Ratio of pixel width to the view's layout width, used to scale the text size to the
            // surface.
            float fHDpPx = (float)(Width / this.Width);

            SKPoint centerPoint = new SKPoint(Width / 2, Height / 2);
            SKCanvas canvas = args.Surface.Canvas;//画板  

            ///圆弧位置  
            SKPoint point = new SKPoint(args.Info.Width / 2, args.Info.Height / 2);
            
            float space = 5;
            // Leaves a margin of twice space inside the shorter half-side; for a 200x100 pixel
            // surface the radius is min(100, 50) - 10 = 40.
            float radius = Math.Min(args.Info.Width / 2, args.Info.Height / 2) - space * 2;

            var oval = new SKRect(point.X - radius, point.Y - radius, point.X + radius, point.Y + radius);
            float startAngle = 0;        //开始角度  
            
            float angle = 360;     //扫掠角度  
            // Num 3 over NumBase 4 gives a 270 degree sweep; Num greater than NumBase gives more
            // than 360.
            if (NumBase > 0)
            {
                angle = (float)(360 * Num * 1.0 / NumBase);
            }

            // Wipes the previous frame, since every paint redraws the whole chart.
            canvas.Clear();

            //画笔1  
            using (SKPaint paint1 = new SKPaint())
            using (SKPaint paintTxt = new SKPaint())
            //画笔3  
            using (SKPaint paint3 = new SKPaint())
            {
                // The arc stroke is 19 wide against a 20-wide background ring, so the ring shows
                // as a thin border on either side of the arc.
                paint1.Style = SKPaintStyle.Stroke;
                paint1.StrokeWidth = 19;
                paint3.Style = SKPaintStyle.Stroke;
                paint3.StrokeWidth = 20;
                paint3.Color = Color2SKColor(BackColor);

                paintTxt.Style = SKPaintStyle.Fill;
                paintTxt.Color = Color2SKColor(ForceColor);
                // Text size is 21 layout units converted to pixels with the ratio above.
                paintTxt.TextSize = 21 * fHDpPx;
                paintTxt.IsAntialias = true; //抗锯齿  
                // Picks a typeface from the default font manager that can render the digit
                // character.
                SKTypeface font = SKFontManager.Default.MatchCharacter("1234567890".ToCharArray()[0]);
                paintTxt.Typeface = font;

                // The background ring is drawn first so the progress arc paints over it.
                canvas.DrawOval(oval, paint3);
                using (SKPath path = new SKPath())
                {
                    if (this._gradientColors != null && this._gradientColors.Count > 0)
                    {
                        SKColor[] colors = new SKColor[this._gradientColors.Count];
                        for (int i = 0; i < this._gradientColors.Count; i++)
                        {
                            colors[i] = Color2SKColor(this._gradientColors[i]);
                        }
                        // The gradient runs diagonally from the canvas origin to a point the size
                        // of the oval, and Clamp repeats the edge colours beyond that line.
                        paint1.Shader =
                            SKShader.CreateLinearGradient(
                                new SKPoint(0.0f, 0.0f),
                                new SKPoint(oval.Width, oval.Height),
                                colors,
                                null,
                                SKShaderTileMode.Clamp);

                    }
                    else
                    {
                        paint1.Color = Color2SKColor(this._forceColor);
                    }
                    // In Skia, 0 degrees points to 3 o'clock and positive sweeps go clockwise, so
                    // progress starts at the right of the ring.
                    path.AddArc(oval, startAngle, angle);
                    canvas.DrawPath(path, paint1);

                }
                SKRect bounds = SKRect.Empty;
                // D2 pads to at least two digits: 7 becomes "07", while 123 stays "123".
                string Per = string.Format("{0:D2}", this.Num);
                paintTxt.MeasureText(Per, ref bounds);
                // DrawText takes the baseline as y, so adding half the measured height (plus 2
                // pixels) puts the text roughly on the vertical centre.
                canvas.DrawText(Per, centerPoint.X - bounds.Width / 2, centerPoint.Y + bounds.Height / 2 + 2, paintTxt);
                canvas.Flush();
            }
        }
    }
}
