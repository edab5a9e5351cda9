/*
 * Modal Xamarin.Forms report page that binds a DlgReport3ViewModel, attaches tag filter dialogs to
 * its layout, and relabels twelve month columns of a DevExpress grid whenever the view model
 * raises InitColumnsAction with a begin and end date. The page switches to landscape while shown
 * and returns to portrait on iOS when hidden.
 */
using System;
using LorreNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.XControlLib.Interface;
using LorreNor.ViewModel.Report;
using Plugin.XControlLib.Helper;
using DevExpress.Mobile.DataGrid;
using LorreNor.Resx;

namespace LorreNor.View.Report
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DlgReport3View : ContentPage
    {
        private DlgReport3ViewModel vm = null;

        public DlgReport3View()
        {
            InitializeComponent();
            DevExpress.Mobile.DataGrid.Theme.ThemeManager.ThemeName = "Light";
            vm = new DlgReport3ViewModel();
            BindingContext = vm;
            // vm must already exist here, since its three tag filters are handed to the filter
            // dialogs.
            ReportFilterDialogs.Attach(mainLayout, tagNodes, tagLiquidMedium, tagAddresses, vm.NodeTagFilter, vm.LiquidMediumTagFilter, vm.AddressTagFilter);

            vm.InitColumnsAction += (begin, end) =>
            {
                if (gridItems == null) return;
                // Whole-month difference that ignores days: a begin in November and an end in the
                // next February give 3.
                var timeDiffCount = (end.Month + end.Year * 12) - (begin.Month + begin.Year * 12);
                int timeColCount = 3;   //前几位是固定列头
                if (timeDiffCount < 1)
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_report3_timediff_less_1month"].Value);
                    return;
                }
                if (timeDiffCount > 12)
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_report3_timediff_more_12month"].Value);
                    return;
                }
                // Expects columns at indices 3 to 14; column i is shown only when i <=
                // timeDiffCount, so a difference of 3 shows four month columns.
                for (int i = 0; i < 12; i++)
                {
                    var col = gridItems.Columns[timeColCount + i];
                    var colTime = begin.AddMonths(i);
                    // Caption is the year minus 2000 and the unpadded month, so year 2024, month 3
                    // becomes "24.3".
                    col.Caption = $"{colTime.Year-2000}.{colTime.Month}";
                    col.FieldName = $"Value{i}";
                    if (i > timeDiffCount)
                    {
                        col.IsVisible = false;
                    }
                    else
                    {
                        col.IsVisible = true;
                    }
                    //动态生成colheader
                }
            };
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Rotation is turned off before the modal is popped.
            DependencyService.Get<IOrientationService>().EnableRotation(false);
            Navigation.PopModalAsync();
        }

        private void ShowMoreRecognizer_Tapped(object sender, EventArgs e)
        {
            vm.ShowMoreCondition.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IOrientationService>().Portrait();
            }
        }

        protected override void OnAppearing()
        {
            // The visit is recorded before the base handler runs.
            GlobalHelperEx.AddOperation($"{nameof(DlgReport3View)}::{nameof(OnAppearing)}()");
            base.OnAppearing();
            DependencyService.Get<IOrientationService>().Landscape();
        }
    }
}
