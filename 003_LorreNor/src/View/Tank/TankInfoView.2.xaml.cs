using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorreNor.Model;
using System.Net.Http.Headers;
using Xamarin.Forms.BaiduMaps;
using OxyPlot;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using GeoWGS84ToMars;
using Acr.UserDialogs;

namespace LorreNor.View.Tank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TankInfoView : ContentPage
    {
        public TankInfoView()
        {
            InitializeComponent();
            // Map center or zoom changes wake any thread waiting on locker, so a waiter can react
            // to the new view.
            mapView.CenterChanged += (sender, args) => { lock (locker) { Monitor.Pulse(locker); } };
            mapView.ZoomChanged += (sender, args) => { lock (locker) { Monitor.Pulse(locker); } };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            modelData.Refresh();
            RefreshPage();

            //doajax的响应超时提供一个忽短的时间
             Device.StartTimer(new TimeSpan(0, 0, System.Convert.ToInt32(doAjaxTimeOut * 1.5)), () => true);

            // Start each loop only when it is not already running, so repeated appearances never
            // stack a second poll chain.
            if (doAjaxRunning == false)
            {
                doAjax();
            }

            if (chartAjaxRunning == false)
            {
                chartAjax();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing the flags stops both loops; a poll in progress still finishes its delay,
            // then sees the flag and does not reschedule.
            doAjaxRunning = false;
            chartAjaxRunning = false;
        }


        //auto refresh
        void RefreshPage()
        {
            // Refresh again only when paused data holds entries; otherwise the refresh from
            // OnAppearing stands.
            if(modelData.PausedData.Keys.Count>0)
             {                
                modelData.Refresh();
            }
            MapLnglat(chgMapLnglat());
        }

        //doAjax
        void doAjax()
        {
            doAjaxRunning = true;

            var http = new HttpClient();
            http.BaseAddress = constant.webapi_baseAddress;
            http.DefaultRequestHeaders.Clear();
            http.DefaultRequestHeaders.Add("Accept", "application/json");
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", ConfigSetting.LoginAccessToken);
            http.Timeout = TimeSpan.FromSeconds(doAjaxTimeOut);


            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    // The tick value makes every URL unique, so no cached response is reused.
                    string url = "/api/Tanks/RunningData?t=" + DateTime.Now.Ticks.ToString();
                    url = string.Concat(url, "&id=", modelData.Tank.ID, "&no=", modelData.Tank.TankNo);
                    HttpResponseMessage message = await http.GetAsync(url).ConfigureAwait(continueOnCapturedContext: false);
                    dynamic response = apiUtils.GetResponseResult(message);
                    if (response == null)
                    {
                        return;
                    }

                    var jsonResp = Newtonsoft.Json.Linq.JObject.Parse(response.ToString());
                    var runningData = Newtonsoft.Json.JsonConvert.DeserializeObject<TankRunningData>(jsonResp.ToString());

                    modelData.Tank.runningData = runningData;
                    modelData.Tank.MED_PRESS_STR = runningData.MED_PRESS_STR;

                    ComputeGPS();
                    MapLnglat(chgMapLnglat());

                    // Clear old warnings first, so the list stays empty when no newer warnings are
                    // returned.
                    modelData.Tank.CurrentDataErrors.Clear();
                    if (runningData!=null)
                    {
                        DateTime refTime = ConfigSetting.LastWarningRecordTime;

                        //LastWarningRecordTime 获取的资料不一定和DataTime相同
                        if ((runningData!=null) && (runningData.DATA_TIME>refTime))
                        {
                        dynamic apitankdataerrors = await apiUtils.GetTankErrors(modelData.Tank.ID, ConfigSetting.LastWarningRecordTime);
                        
                        if (apitankdataerrors != null)
                        {
                            modelData.Tank.CurrentDataErrors = TankDataError.Load((Newtonsoft.Json.Linq.JObject)apitankdataerrors);
                            }
                        }
                    }
                }
                catch (System.Exception someErr)
                {
                    string xx = string.Concat("异地车辆信息:出现通讯错误: ", someErr.Message.ToString());
                    Console.WriteLine(xx);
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

        void chartAjax()
        {
            chartAjaxRunning = true;
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    string url = constant.tank_showStatusData_webChart;
                    // The base chart URL must already end ready for a query, since "id=" is
                    // appended directly.
                    url = string.Concat(url, "id=", modelData.Tank.ID, "&type=", "CXSTATUS_YXLL", "&no=", modelData.Tank.TankNo);
                    url = string.Concat(url, "&role=", modelData.userProfile.the_data.Role.ToString());
                    webChart.Source = url;
                    // The chart page gets the cookies for its own URL so it loads with the current
                    // session.
                    webChart.Cookies = await apiUtils.GetCookiesList(url);
                }
                catch (Exception someErr)
                {
                    var config = new ToastConfig(someErr.Message.ToString());
                    config.SetDuration(3000);
                    UserDialogs.Instance.Toast(config);
                }
            });
        }

        void MapLnglat(Tuple<float, float> coord)
        {
            // Each call resets the whole map: zoom 20, centered on coord, with overlays cleared
            // before the single marker is added.
            var config = new MapConfig
            {
                ZoomLevel = 20,
                Center = new Position(coord.Item1, coord.Item2),
                MapType = MapType.Normal,
                BaiduOverlays = new List<BaseOverlay>
                {
                }
            };
            mapView.SetConfig(config);


            mapView.AddOverlay(new BaiduMarker
            {
               Position = new Position(coord.Item1, coord.Item2),
               IconPath = "車.png",
                Title = "Test title",
               Bounce = false
            });
        }

        async void btnLocate_Clicked(System.Object sender, System.EventArgs e)
        {
            var http = new HttpClient();
            http.BaseAddress = constant.webapi_baseAddress;
            http.DefaultRequestHeaders.Clear();
            http.DefaultRequestHeaders.Add("Accept", "application/json");
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", ConfigSetting.LoginAccessToken);
            http.Timeout = TimeSpan.FromSeconds(doAjaxTimeOut);
            try
            {
                string url = "/api/Tanks/GetTanklocation?number=" + modelData.Tank.TankNo;
                HttpResponseMessage message = await http.GetAsync(url).ConfigureAwait(continueOnCapturedContext: false);
                dynamic response = apiUtils.GetResponseResult(message);
                if (response != null)
                {
                    // The response must carry lng and lat fields; the result is passed straight on
                    // to MapLnglat.
                    Tuple<float, float> coord = GpsModel(response.lng.Value, response.lat.Value);

                    MapLnglat(coord);
                }
            }
            catch (Exception someErr)
            {
                var config = new ToastConfig(someErr.Message.ToString());
                config.SetDuration(3000);
                UserDialogs.Instance.Toast(config);
                return;
            }
        }
        void Map_StatusChanged(object sender, EventArgs e)
        {
        }

        void MapLoaded(object sender, System.EventArgs args)
        {
            // When the map first loads, it centers on the tank's stored location without waiting
            // for a poll.
            Tuple<float, float> coord = GpsRoute(modelData.Tank.CURRENT_LOCATION_LNG, modelData.Tank.CURRENT_LOCATION_LAT);
            MapLnglat(coord);
        }

        Tuple<float, float> chgMapLnglat()
        {
            TankBouncingController.CoordinatesPair conn = new TankBouncingController.CoordinatesPair
            {
                bdLat = modelData.Tank.CURRENT_LOCATION_LAT,
                bdLon = modelData.Tank.CURRENT_LOCATION_LNG,
            };

            // Each component is converted on its own; the flag is true for longitude and false for
            // latitude.
            conn.bdLat = Convert.ToDouble(TankBouncingController.gpsConvert(conn.bdLat.Value, false));
            conn.bdLon = Convert.ToDouble(TankBouncingController.gpsConvert(conn.bdLon.Value, true));

            double wgsLat;
            double wgsLon;
            BaiduMapApiUtils.BD09_To_Gps84(conn.bdLat.Value, conn.bdLon.Value, out wgsLat, out wgsLon);
            // The tuple holds longitude first, then latitude, and MapLnglat passes Item1 and Item2
            // to Position in that order.
            return new Tuple<float, float>((float)wgsLon, (float)wgsLat);
        }

    }

}
