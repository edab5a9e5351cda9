/*
 * Shows a modal report page in landscape and wires it to its own view model and three tag filters.
 * The constructor creates the view model, binds it, and hands the layout, tag controls and the
 * view model's filters to ReportFilterDialogs. Appearing forces landscape, the close tap switches
 * rotation off and pops the modal page, and disappearing returns iOS to portrait.
 */
using DevExpress.Mobile.DataGrid.Theme;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.XControlLib.Interface;
using LorreNor.ViewModel.Report;
using LorreNor.Resx;

namespace LorreNor.View.Report
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DlgReport2View : ContentPage
	{
        private DlgReport2ViewModel vm;

        public DlgReport2View()
        {
            InitializeComponent();

            this.vm = new DlgReport2ViewModel();
            this.BindingContext = vm;
            // The view model must already exist here, because its filter objects are passed to
            // Attach.
            ReportFilterDialogs.Attach(mainLayout, tagNodes, tagLiquidMedium, tagAddresses, vm.NodeTagFilter, vm.LiquidMediumTagFilter, vm.AddressTagFilter);

            ThemeManager.ThemeName = "Light";
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            #region 界面设置改变
            var orientationService = DependencyService.Get<IOrientationService>();
            orientationService.EnableRotation(false);
            #endregion

            // The pop is not awaited, so the handler returns before the page has closed.
            Navigation.PopModalAsync();
        }

        private void ShowMoreRecognizer_Tapped(object sender, EventArgs e)
        {
            vm.ShowMoreCondition.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            #region 界面设置改变
            // Only iOS is put back to portrait here; other platforms keep the last orientation
            // that was set.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var orientationService = DependencyService.Get<IOrientationService>();
                orientationService.Portrait();
            }
            #endregion
        }

        protected override void OnAppearing()
        {
            GlobalHelperEx.AddOperation("DlgReport2View::OnAppearing()");
            base.OnAppearing();

            #region 界面设置改变
            var orientationService = DependencyService.Get<IOrientationService>();
            orientationService.Landscape();
            #endregion
        }


    }
}
