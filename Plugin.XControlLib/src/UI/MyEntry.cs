/*
 * Entry subclass that carries icon and corner settings for a renderer to read. Icon text, color,
 * size, font family and corner radius are bindable properties with defaults, while HideCleanButton
 * and HideSubline are plain fields.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    public class MyEntry : Entry
    { 
        /// <summary>
        /// The first argument of each Create call must match its CLR property name for XAML and
        /// bindings to resolve it. Defaults are an empty icon string and font family, gray color,
        /// size 16 and radius 2.
        /// </summary>
        public static readonly BindableProperty IconStringProperty = BindableProperty.Create("IconString", typeof(string), typeof(MyEntry), "");
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create("IconColor", typeof(Color), typeof(MyEntry), Color.Gray);
        public static readonly BindableProperty IconFontSizeProperty = BindableProperty.Create("IconFontSize", typeof(int), typeof(MyEntry), 16);
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create("IconFontFamily", typeof(string), typeof(MyEntry), "");
        public static readonly BindableProperty RadiusCornerProperty = BindableProperty.Create("RadiusCorner", typeof(int), typeof(MyEntry), 2);
        
        /// <summary>
        /// These are plain fields, so setting them raises no change notification and they cannot be
        /// binding targets; a reader sees only the value present when it reads them.
        /// </summary>
        private bool _hideCleanButton = false;
        public bool HideCleanButton { get { return _hideCleanButton; } set { _hideCleanButton = value; } }
        private bool _hideSubline = false;
        public bool HideSubline { get { return _hideSubline; } set { _hideSubline = value; } }

        public string IconString
        {
            get { return (string)GetValue(IconStringProperty); }
            set { SetValue(IconStringProperty, value); }
        }

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }

        public int IconFontSize
        {
            get { return (int)GetValue(IconFontSizeProperty); }
            set { SetValue(IconFontSizeProperty, value); }
        }

        public string IconFontFamily
        {
            get { return (string)GetValue(IconFontFamilyProperty); }
            set { SetValue(IconFontFamilyProperty, value); }
        }

        public int RadiusCorner
        {
            get { return (int)GetValue(RadiusCornerProperty); }
            set { SetValue(RadiusCornerProperty, value); }
        }
        public MyEntry()
        {
            
        }
    }
}
