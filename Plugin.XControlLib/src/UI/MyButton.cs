/*
 * Adds four bindable icon settings to a button. Their CLR properties only wrap GetValue and
 * SetValue, so XAML, styles and bindings can set them; this class itself draws nothing with them.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// Button with an icon drawn from an icon font before its text.
    /// </summary>
    public class MyButton : Button
    {
        /// <summary>
        /// The defaults are an empty glyph and an empty family, size 16 and gray.
        /// </summary>
        public static readonly BindableProperty IconStringProperty = BindableProperty.Create("IconString", typeof(string), typeof(MyButton), "");
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create("IconFontFamily", typeof(string), typeof(MyButton), "");
        /// <summary>
        /// The default must be a float (16f); a double literal would not match typeof(float), and
        /// BindableProperty.Create would reject it.
        /// </summary>
        public static readonly BindableProperty IconFontSizeProperty = BindableProperty.Create("IconFontSize", typeof(float), typeof(MyButton), 16f);
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create("IconColor", typeof(Color), typeof(MyButton), Color.Gray);

        public string IconString
        {
            get { return (string)GetValue(IconStringProperty); }
            set { SetValue(IconStringProperty, value); }
        }

        public string IconFontFamily
        {
            get { return (string)GetValue(IconFontFamilyProperty); }
            set { SetValue(IconFontFamilyProperty, value); }
        }

        public float IconFontSize
        {
            get { return (float)GetValue(IconFontSizeProperty); }
            set { SetValue(IconFontSizeProperty, value); }
        }

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }
    }
}
