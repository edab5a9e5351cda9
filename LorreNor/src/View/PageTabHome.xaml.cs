/*
 * Shows the home tab for a report view model. The constructor first restores a cached report from
 * the "RunningData" setting. It then installs App.UpdateHomeUIModelAction, which swaps in
 * App.vmHomeViewModel on the main thread and hands its report to the map tab in the parent
 * TabbedPage. A message-counter label inside sharpCircle follows whichever view model is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OxyPlot;
using LorreNor.ViewModel;
using LorreNor.Resx;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.BaiduMaps;
using Plugin.Settings;

namespace LorreNor.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageTabHome : ContentPage
	{
		private Label lblMessageCounter;
		bool isInited = false;
		public PageTabHomeViewModel ViewModel
		{
			// Null when the binding context is not a PageTabHomeViewModel, for example before any
			// report is cached or loaded.
			get { return this.BindingContext as PageTabHomeViewModel; }
		}
		protected override void OnAppearing()
		{
			GlobalHelperEx.AddOperation("Enter PageTagHome()");
			if (!isInited)
			{
				isInited = true;

			}
		}
		public PageTabHome()
		{
			InitializeComponent();

			// An empty default means nothing is cached. The cached view model is bound only if
			// SetReportJson leaves a non-null Report; otherwise the binding context is left as it
			// was.
			string runningJson = CrossSettings.Current.GetValueOrDefault("RunningData", string.Empty);
			if(!string.IsNullOrEmpty(runningJson))
            {
				PageTabHomeViewModel cachedVM = new PageTabHomeViewModel();
				cachedVM.SetReportJson(runningJson);
				if (cachedVM.Report != null)
				{
					this.BindingContext = cachedVM;
				}
			}

			App.ShowUpdateMessageAction = (mm) =>
			{
			};
			App.UpdateHomeUIModelAction = () =>
			{
				// The callback is invoked from the background loop below, so the binding context
				// and map update are moved to the main thread. If the page has no TabbedPage
				// parent, or it has no PageTabMapView child, drawing is skipped.
				Device.BeginInvokeOnMainThread(() =>
				{
					if (App.vmHomeViewModel != null && App.vmHomeViewModel.Report != null)
					{
						this.BindingContext = App.vmHomeViewModel;
						(Parent as TabbedPage)?.Children.OfType<PageTabMapView>().FirstOrDefault()?.DrawReport(App.vmHomeViewModel.Report);
					}
				});
			};
			// Polls every 500 ms on a background thread until login reaches IndexReportLoaded, then asks for
			// the UI refresh exactly once. It never stops if login stays below IndexReportLoaded.
			Task.Run(() =>
			{
				while (true)
				{
					if (App.loginState >= LoginState.IndexReportLoaded)
					{
						App.UpdateHomeUIModelAction?.Invoke();
						break;
					}
					else
					{
						Thread.Sleep(500);
					}
				}
			});

			this.par1.GradientColors = new List<Color> { Color.FromHex("4facfe"), Color.FromHex("00f2fe") };
			this.par2.GradientColors = new List<Color> { Color.FromHex("fa709a"), Color.FromHex("fee140") };
			this.par3.GradientColors = new List<Color> { Color.FromHex("4fac12"), Color.FromHex("00f2ff") };

			lblMessageCounter = new Label
			{
				Text = "",
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			sharpCircle.Content = lblMessageCounter;
			// These bindings resolve against the current BindingContext, so they follow the swap
			// from the cached to the live view model.
			lblMessageCounter.SetBinding(Label.TextProperty, "MessageCounter");
			lblMessageCounter.SetBinding(IsVisibleProperty, "ShowMessageCounter");

			sharpCircle.SetBinding(IsVisibleProperty, "ShowMessageCounter");

			this.btnAlerts.Clicked += async (sender, e) =>
			{
				PageTabMessageView vpage = new PageTabMessageView();
				// Each tap builds a new message page and shows it modally.
				await Navigation.PushModalAsync(vpage);
			};
		}
		public string IconFontName { get; set; }="";
		public string SelectedIcon { get; set; } = "";
		public string NormalIcon { get; set; } = "";
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			PageSetting page = new PageSetting();
			// Pushes onto the navigation of the application's main page rather than this page's,
			// and the push is not awaited.
			Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
		}
	}
}
