/*
 * Adds five bindable colours to the Forms check box, as thin wrappers over GetValue and SetValue,
 * so XAML, styles and bindings can set them; the class itself draws nothing with them. The
 * unchecked and checked states have separate outline and fill colours, while the check mark has a
 * single colour.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// Check box whose outline, fill and check colours differ between the checked and unchecked
    /// states.
    /// </summary>
    public class MyCheckbox : CheckBox
    {
        public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create("OutlineColor", typeof(Color), typeof(MyCheckbox), Color.Gray);
        public static readonly BindableProperty InnerColorProperty = BindableProperty.Create("InnerColor", typeof(Color), typeof(MyCheckbox), Color.White);
        /// <summary>
        /// CheckColor has no separate checked or unchecked variant.
        /// </summary>
        public static readonly BindableProperty CheckColorProperty = BindableProperty.Create("CheckColor", typeof(Color), typeof(MyCheckbox), Color.White);
        /// <summary>
        /// By default the checked outline and fill are both gray, against a gray outline and a
        /// white fill when unchecked.
        /// </summary>
        public static readonly BindableProperty CheckedOutlineColorProperty = BindableProperty.Create("CheckedOutlineColor", typeof(Color), typeof(MyCheckbox), Color.Gray);
        public static readonly BindableProperty CheckedInnerColorProperty = BindableProperty.Create("CheckedInnerColor", typeof(Color), typeof(MyCheckbox), Color.Gray);

        public Color OutlineColor
        {
            get { return (Color)GetValue(OutlineColorProperty); }
            set { SetValue(OutlineColorProperty, value); }
        }

        public Color InnerColor
        {
            get { return (Color)GetValue(InnerColorProperty); }
            set { SetValue(InnerColorProperty, value); }
        }

        public Color CheckColor
        {
            get { return (Color)GetValue(CheckColorProperty); }
            set { SetValue(CheckColorProperty, value); }
        }

        public Color CheckedOutlineColor
        {
            get { return (Color)GetValue(CheckedOutlineColorProperty); }
            set { SetValue(CheckedOutlineColorProperty, value); }
        }

        public Color CheckedInnerColor
        {
            get { return (Color)GetValue(CheckedInnerColorProperty); }
            set { SetValue(CheckedInnerColorProperty, value); }
        }
    }
}
