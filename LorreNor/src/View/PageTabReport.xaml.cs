/*
 * Tab page that opens one of three report dialogs modally when its matching button is clicked.
 * Each time the page appears, it logs the visit and switches the device to portrait through a
 * platform service.
 */
using Plugin.XControlLib.Interface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTabReport : ContentPage
    {
        public PageTabReport()
        {
            InitializeComponent();

            // Each click builds a new dialog, so nothing is kept between openings of the same
            // report.
            btnReport1.Clicked += async (s, e) =>
            {
                Report.DlgReport1View view = new Report.DlgReport1View();
                await Navigation.PushModalAsync(view);
            };

            btnReport2.Clicked += async (s, e) =>
            {
                Report.DlgReport2View view = new Report.DlgReport2View();
                await Navigation.PushModalAsync(view);
            };

            btnReport3.Clicked += async (s, e) =>
            {
                Report.DlgReport3View view = new Report.DlgReport3View();
                await Navigation.PushModalAsync(view);
            };
        }

        protected override void OnAppearing()
        {
            GlobalHelperEx.AddOperation($"PageTabReportView::OnAppearing()");

            base.OnAppearing();

            // Relies on an IOrientationService implementation being registered for the running
            // platform.
            DependencyService.Get<IOrientationService>().Portrait();
        }
    }
}
