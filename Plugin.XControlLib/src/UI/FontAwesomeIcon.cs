using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// A label that shows one glyph of the FontAwesome font; its own renderer draws it.
    /// </summary>
    public class FontAwesomeIcon : Label
    {
    }
}
