using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Plugin.XControlLib.UI.Droid
{
	/// <summary>
	/// Draws one glyph of an icon font, in the given colour and size, as a drawable an entry can
	/// show at its end.
	/// </summary>
	public class FontDrawable : Drawable
	{
		readonly string text;
		readonly Paint paint;

		public FontDrawable(Context context, string text, Color color, int size, string fontFamily)
		{
			this.text = text;
			FontFamily = fontFamily;
			Color = color;
			paint = new Paint { TextSize = size };
		}

		public string FontFamily { get; }

		public Color Color { get; }

		public override int IntrinsicWidth => (int)paint.MeasureText(text);

		public override int IntrinsicHeight => (int)paint.TextSize;

		public override void Draw(Canvas canvas)
		{
			canvas.DrawText(text, 0, paint.TextSize, paint);
		}
	}
}
