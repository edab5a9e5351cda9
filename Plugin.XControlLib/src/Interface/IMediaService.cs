/*
 * Contract for measuring the rendered size of text in a given font.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.Interface
{
	public interface IMediaService
	{
		Size MeasureStringSize(string text, string fontName, double fontSize);
	}
}
