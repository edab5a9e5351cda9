using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorreNor.ViewModel.Report;

namespace LorreNor.View.Report
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DlgReport1View : ContentPage
    {
        /// <summary>
        /// The view model is created in the constructor and used as the page's binding context. The
        /// tag filters and the show-more command are read from it.
        /// </summary>
        DlgReport1ViewModel vm;

        public DlgReport1View()
        {
            InitializeComponent();

            vm = new DlgReport1ViewModel();
            BindingContext = vm;
            // Each tag control is paired with the view model filter in the matching argument
            // position, under the page's main layout.
            ReportFilterDialogs.Attach(mainLayout, tagNodes, tagLiquidMedium, tagAddresses, vm.NodeTagFilter, vm.LiquidMediumTagFilter, vm.AddressTagFilter);

            DevExpress.Mobile.DataGrid.Theme.ThemeManager.ThemeName = "Light";
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Rotation is turned off before the modal page closes, after OnAppearing forced
            // landscape.
            Xamarin.Forms.DependencyService.Get<Plugin.XControlLib.Interface.IOrientationService>().EnableRotation(false);
            Navigation.PopModalAsync();
        }
        void ShowMoreRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Null is passed because this command is invoked without a parameter.
            vm.ShowMoreCondition.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            // The appearance is recorded as an operation before the orientation service switches
            // the screen to landscape.
            GlobalHelperEx.AddOperation("DlgReport1View::OnAppearing()");
            base.OnAppearing();
            //display landscape
            Xamarin.Forms.DependencyService.Get<Plugin.XControlLib.Interface.IOrientationService>().Landscape();
        }
    }
}
