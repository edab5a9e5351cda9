/*
 * Tabbed container page compiled from XAML; on Android it turns off smooth scrolling, so switching
 * tabs jumps straight to the chosen page.
 */
using LorreNor.View;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace LorreNor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTabContainer : Xamarin.Forms.TabbedPage
    {
        public PageTabContainer()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSmoothScrollEnabled(false);
        }
    }
}
