using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// A button whose text is a FontAwesome glyph; its own renderer draws it.
    /// </summary>
    public class FontAwesomeButton : Button
    {
        public FontAwesomeButton(string text)
        {
            if (text != null)
            {
                Text = text;
            }
        }
    }
}
