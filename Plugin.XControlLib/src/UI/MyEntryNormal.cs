/*
 * Entry subclass drawn by MyEntryNormalRenderer on Android. ConerRadius is bindable with a default
 * of 0, while BorderWidth and CornerRadius are plain auto-properties that raise no change
 * notification.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    public class MyEntryNormal : Entry
    { 
        public static readonly BindableProperty ConerRadiusProperty = BindableProperty.Create("ConerRadius", typeof(float), typeof(MyEntryNormal), 0f);
        public float ConerRadius
        {
            get { return (float)GetValue(ConerRadiusProperty); }
            set { SetValue(ConerRadiusProperty, value); }
        }
        public float BorderWidth{
            get;
            set;
        }
        public float CornerRadius{
            get;set;
        }
       
         
    }
}
