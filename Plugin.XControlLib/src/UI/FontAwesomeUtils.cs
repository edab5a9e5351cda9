/*
 * Holds glyph strings for the icon font and picks the font family name per platform. iOS gets the
 * font's registered name, Android gets a file#family reference, and any other platform gets an
 * empty string.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    public static class FontAwesomeUtils
    {
        public const string Alert = "\uf848";
        public const string Ok = "\uf00c";
        public const string Cancel = "\uf00d";
        public static string GetFontFamily()
        {
            var fontFamily = string.Empty;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    fontFamily = "FontAwesome5Pro-Light";
                    break;
                case Device.Android:
                    fontFamily = "Font Awesome 5 Pro-Light-300.otf#Font Awesome 5 Pro Light";
                    break;
            }
            return fontFamily;
        }
    }
}
