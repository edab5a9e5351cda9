using Acr.UserDialogs;
using NorvaTra.Utility;
using LorreNor.ViewModel;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.BaiduMaps;
using Xamarin.Forms.Xaml;

namespace LorreNor.View.Tank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TankInfoView : ContentPage
    {
        private TankInfoViewModel vm;
        private int curTankId;
        bool isModalMode;
        bool ShowMapLocation = false;
        // The tank's running data is refreshed this often (ms) while the page is shown.
        int doAjaxTimeOut = 30000;
        bool doAjaxRunning = false;

        /// <summary>
        /// The navigation bar colors are changed on the app's main page before the page is built.
        /// This cast assumes MainPage is a NavigationPage.
        /// </summary>
        public TankInfoView(int tankId, bool modalMode = false)
        {
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#0251c0");
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).BarTextColor = Color.White;

            InitializeComponent();

            curTankId = tankId;
            layoutLLJTitle.IsVisible = false;
            layoutLLJContent.IsVisible = false;

            vm = new TankInfoViewModel(tankId);
            vm.initLineChart();

            isModalMode = modalMode;
            // A height of 0 as well as hiding keeps the title bar from taking up any space in the
            // layout.
            if (isModalMode)
            {
                layoutModelTitleBar.IsVisible = true;
                layoutModelTitleBar.HeightRequest = 40;
            }
            else
            {
                layoutModelTitleBar.IsVisible = false;
                layoutModelTitleBar.HeightRequest = 0;
            }

            // Loading runs off the UI thread so the constructor returns at once. Only the
            // marshalled block below may touch controls or set BindingContext, so bindings see the
            // data only after RefreshData has finished.
            Task.Run(async () =>
            {
                UserDialogs.Instance.ShowLoading(App.ResLoader["app_tankview_quering"].Value);
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                await vm.RefreshData(curTankId);
                sw.Stop();

                System.Diagnostics.Trace.WriteLine($"Load tank detail cost: {sw.ElapsedMilliseconds}ms");
                //Use a small delay here because let UI have some time to refresh
                await Task.Delay(1);
                // BindingContext is assigned after the dialog is hidden, so the page shows nothing
                // bound until data has arrived.
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                    BindingContext = vm;
                    //Execute the first time map loaded method manually.
                    if (!ShowMapLocation)
                        MapLoaded(null, null);
                });
            });
        }

        protected override void OnAppearing()
        {
            GlobalHelperEx.AddOperation($"TankInfoView::OnAppearing(), tankId:{curTankId}");

            base.OnAppearing();

            // The chart URL is rebuilt on each appearance, so a changed token or language is
            // picked up when the page returns.
            webChart.Source = $"{GlobalContent.webUri}/ZGGL/StatusChart?userToken={GlobalContent.Current.Token}&tankId={curTankId}&lang={App.ResLoader.GetCultureInfo().Name}";
            // A new handler is added on every OnAppearing, so a page shown several times runs the
            // resize several times per size change. The width follows the page and the height
            // stays fixed at 200.
            this.SizeChanged += (sender, e) =>
            {
                webChart.WidthRequest = this.Width;
                webChart.HeightRequest = 200;
            };

            // Start the loop only when it is not already running, so repeated appearances never
            // stack a second poll chain.
            if (doAjaxRunning == false)
            {
                doAjax();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing the flag stops the loop; a poll in progress still finishes its delay,
            // then sees the flag and does not reschedule.
            doAjaxRunning = false;
        }

        //doAjax
        void doAjax()
        {
            doAjaxRunning = true;

            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    await vm.RefreshData(curTankId);
                    MapLnglat(chgMapLnglat());
                }
                catch (System.Exception someErr)
                {
                    Console.WriteLine(string.Concat("异地车辆信息:出现通讯错误: ", someErr.Message));
                    // A failed poll clears the flag, so polling stops until the page appears
                    // again.
                    doAjaxRunning = false;
                }

                // Wait before the next poll; doAjax calls itself here, so the loop continues only
                // through this step.
                await System.Threading.Tasks.Task.Delay(doAjaxTimeOut);

                //这个要在正常时候调用,异常的时候需要知名原因
                if ((doAjaxRunning) && (doAjaxTimeOut != System.Threading.Timeout.Infinite))
                {
                    doAjax();
                }
            });
        }

        void MapLnglat(Tuple<double, double> coord)
        {
            if (coord == null)
                return;
            // Each call resets the mini-map: zoom 20, centered on coord, with the pins cleared
            // before the single marker is added.
            mapView.Pins.Clear();
            mapView.Pins.Add(new Pin()
            {
                Title = vm.TankName,
                Coordinate = new Coordinate(coord.Item1, coord.Item2),
                NormalImage = "LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png",
                SelectedImage = "LorreNor.Images.MapResource.btn_guanxiang_pressed@2x.png",
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly,
                Anchor = new Tuple<float, float>(.5f, .5f)
            });
            mapView.ZoomLevel = 20;
            mapView.Center = new Coordinate(coord.Item1, coord.Item2);
        }

        /// <summary>
        /// The tank's place as latitude then longitude, converted like the pin of MapLoaded, or
        /// null when its GPS text does not parse.
        /// </summary>
        Tuple<double, double> chgMapLnglat()
        {
            double lng = 0;
            double lat = 0;
            double speed = 0;
            if (!Earth.GetLngLatFromString(vm.GPSLocation, ref lng, ref lat, ref speed))
                return null;
            double[] gcj = NorvaTra.Utility.GPS2BaiduCoord.bd2gcj(lat, lng);
            return new Tuple<double, double>(gcj[0], gcj[1]);
        }

        public void SetModalMode()
        {
            isModalMode = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void ShowLocation()
        {
        }

        private void btnLocate_Clicked(object sender, EventArgs e)
        {
            // show minimap
            if (layoutForMiniMap.HeightRequest == 0)
            {
                layoutForMiniMap.IsVisible = true;
                layoutForMiniMap.HeightRequest = 150;
                btnLocate.Text = App.ResLoader["app_tankview_hidelocation"].Value;

                // make this tank at map center
                // parse the tank's GPS location
                double lng = 0;
                double lat = 0;
                double speed = 0;
                // As for the pin, the parsed values go through the bd2gcj conversion. On a failed
                // parse the center is left where it was.
                bool isSuccess = Earth.GetLngLatFromString(vm.GPSLocation, ref lng, ref lat, ref speed);
                if (isSuccess)
                {
                    double[] gcj = NorvaTra.Utility.GPS2BaiduCoord.bd2gcj(lat, lng);
                    mapView.Center = new Coordinate(gcj[0], gcj[1]);
                }
            }
            else
            {
                layoutForMiniMap.IsVisible = false;
                layoutForMiniMap.HeightRequest = 0;
                btnLocate.Text = App.ResLoader["app_tankview_showlocation"].Value;
            }
        }

        void Map_StatusChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Method executed when map has been loaded.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event parameters.</param>
        void MapLoaded(object sender, EventArgs e)
        {
            // Runs once from the constructor after data loads; if no GPS string is set, no pin is
            // added and the map keeps its default view.
            if (string.IsNullOrEmpty(vm.GPSLocation))
                return;

            // parse the tank's GPS location
            double lng = 0;
            double lat = 0;
            double speed = 0;
            bool isSuccess = Earth.GetLngLatFromString(vm.GPSLocation, ref lng, ref lat, ref speed);
            if (isSuccess)
            {
                ShowMapLocation = true;
            }

            var normalImageAddress = "LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png";
            var selectedImageAddress = "LorreNor.Images.MapResource.btn_guanxiang_pressed@2x.png";

            // The pin and the center both use the converted pair, latitude then longitude, as the
            // Coordinate arguments below take them. If parsing failed, no pin is added and the
            // center is left alone.
            double[] gcj = NorvaTra.Utility.GPS2BaiduCoord.bd2gcj(lat, lng);

            // set map center before adding the pin on iOS only because Android will crash
            if (Device.RuntimePlatform == Device.iOS && ShowMapLocation)
                mapView.Center = new Coordinate(gcj[0], gcj[1]);

            // add marker pin to indicate center position
            if (isSuccess) mapView.Pins.Add(new Pin()
            {
                Title = vm.TankName,
                Coordinate = new Coordinate(gcj[0], gcj[1]),
                Animate = false,
                Draggable = false,
                Enabled3D = false,
                NormalImage = normalImageAddress,
                SelectedImage = selectedImageAddress,
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly,
                Anchor = new Tuple<float, float>(.5f, .5f)
            });

            // enable some controls
            mapView.ShowZoomControl = true;
            mapView.ZoomLevel = 10;

            // set map center after adding the pin on Android only because Android will crash otherwise
            if (Device.RuntimePlatform == Device.Android && ShowMapLocation)
                mapView.Center = new Coordinate(gcj[0], gcj[1]);
        }
    }
}
