/*
 * Code-behind for the main page; each time it appears it asks the platform orientation service to
 * lock portrait.
 */
using Xamarin.Forms;

namespace LorreNor
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<Plugin.XControlLib.Interface.IOrientationService>().Portrait();
        }
    }
}
