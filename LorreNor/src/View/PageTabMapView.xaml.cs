/*
 * Shows tanks and tracked objects as pins on a Baidu map. It also provides a search overlay, a set
 * of three control buttons around a tapped pin, and a track drawn for a chosen date range. Pins
 * come from the IndexReport stored by DrawReport, which is drawn on the first OnAppearing, or from
 * view-model search results passed back through DrawSearchResultOnMap. Tapping a pin records it in
 * _curSelectedTank. The details button and the date-range dialog's OK handler then read that
 * field, so a pin must be tapped before either is used. Control pins, track markers and polylines
 * are tracked in fields so that each redraw can remove the previous ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorreNor.Resx;

using NorvaTra.Entities;

using Acr.UserDialogs;

using LorreNor.Model;
using LorreNor.ViewModel;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms.BaiduMaps;

using Plugin.InputKit.Shared;
using Plugin.InputKit.Shared.Controls;

using System.Reflection;

using LorreNor.Model.Baidu;

using Plugin.XControlLib.UI;
using Plugin.XControlLib.Helper;

namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTabMapView : ContentPage
    {
        /// <summary>
        /// Full-screen dialog added to mainLayout in the constructor; its OK callback draws the
        /// track of _curSelectedTank.
        /// </summary>
        DlgSelectDateRange dlgSelectDateRange;

        /// <summary>
        /// Set once MapLoaded has run.
        /// </summary>
        private bool isMapLoaded = false;  //是否已经加载完成

        /// <summary>
        /// Blocks further taps on the details button while its modal page is being pushed, so only
        /// one TankInfoView is opened per tap burst.
        /// </summary>
        private bool isBusy = false;
        /// <summary>
        /// Set on the first OnAppearing; besides limiting the report redraw to once, it stops
        /// filter changes from starting a search before the page has appeared.
        /// </summary>
        private bool bFirstLoaded = false;

        public string IconFontName { get; set; } = "";
        public string SelectedIcon { get; set; } = "";
        public string NormalIcon { get; set; } = "";

        #region 这个页面用到的ViewModel对象
        //绑定在这个页面上的ViewModel
        private PageTabMapViewModel vm;
        #endregion

        /// <summary>
        /// The delete, details and track pins around the selected pin, kept apart from map.Pins so
        /// they can be removed without touching tank pins.
        /// </summary>
        List<Pin> controlPins = new List<Pin>();
        /// <summary>
        /// Tank of the pin tapped last; read by the details button and by _OnDateRangeSelectOk.
        /// </summary>
        private SimpleTankInfo _curSelectedTank = null;
        /// <summary>
        /// Start and end markers of the current track, removed before a new track is drawn.
        /// </summary>
        Pin pinStart;
        Pin pinEnd;

        /// <summary>
        /// Report stored by DrawReport and drawn by RefreshUserData() on the first appearance.
        /// </summary>
        IndexReport _userData = null;

        #region  构造函数
        public PageTabMapView()
        {
            InitializeComponent();

            vm = new PageTabMapViewModel();
            // Searches run on a pool thread (see TxtKeyword_Completed), so the callback can arrive
            // off the UI thread; pin changes are marshalled to the main thread. A null result is
            // ignored and the current pins stay.
            vm.DrawSearchResultOnMap = (data) =>
            {
                if (data != null)  
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        RefreshUserData(data);
                    });
                }
            };

            BindingContext = vm;
            // Sets the map manager's coordinate type to GCJ02 before any pin or polyline is added.
            DependencyService.Get<IMapManager>().CoordinateType = CoordType.GCJ02;
            map.Loaded += MapLoaded;
            map.StatusChanged += Map_StatusChanged;

            // Offline map handlers are empty; the lists below are only read into locals.
            IOfflineMap OfflineMap = DependencyService.Get<IOfflineMap>();
            OfflineMap.HasUpdate += (a, e) => { };
            OfflineMap.Downloading += (a, e) => { };

            var hotOfflineMapList = OfflineMap.HotList; //获取服务器支持的推荐离线地图列表
            var allOfflineMapList = OfflineMap.AllList; // 获取服务器支持的所有城市离线地图列表
            var downloadedList = OfflineMap.Current; //获取已下载的离线地图列表
            var updateList = OfflineMap.Current;

            ICalculateUtils utils = DependencyService.Get<ICalculateUtils>();

            // Opens the overlay on the first non-empty text only while the mask is hidden, so
            // later keystrokes don't restart the animation.
            txtKeyword.TextChanged += (a, e) =>
            {
                if (txtKeyword.Text.Length > 0 && !layoutBgMask.IsVisible)
                {
                    ShowSearchResultForm(true);
                }
            };
            // Focusing the box opens the overlay as well, with the same mask check.
            txtKeyword.Focused += (a, e) =>
            {
                if (!layoutBgMask.IsVisible)
                {
                    ShowSearchResultForm(true);
                }
            };

            dlgSelectDateRange = new DlgSelectDateRange();
            // Added last so it sits above the other children; Rectangle(0,0,1,1) with
            // AbsoluteLayoutFlags.All is proportional and covers the whole layout.
            dlgSelectDateRange.OnOkClicked += _OnDateRangeSelectOk;
            //全屏对话框
            mainLayout.Children.Add(dlgSelectDateRange, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }
        #endregion

        private void Map_StatusChanged(object sender, EventArgs e)
        {
        }

        //------------------------------------------------------------------------------------------
        public void DrawReport(IndexReport data)
        {
            // Only stores the report; nothing is redrawn until the first OnAppearing, so this must
            // be called before the page first appears for the tanks to show.
            _userData = data;
        }

        /// <summary>
        /// Zoom limits saved by a lock; 0 means no lock has saved them yet.
        /// </summary>
        float lastMaxZoomLevel=0;
        float lastMinZoomLevel=0;
        /// <summary>
        /// Locking pins both limits to the current zoom and hides the zoom control. Unlocking
        /// restores the saved limits only when both are nonzero. For example, MapLoaded calls this
        /// with false before any lock, so the limits stay as they are and only the control is
        /// shown.
        /// </summary>
        private void _LockZoomFunction(bool bLock)
        {
            if (bLock)
            {
                lastMaxZoomLevel = map.MaxZoomLevel;
                lastMinZoomLevel = map.MinZoomLevel;
                map.MaxZoomLevel = map.ZoomLevel;
                map.MinZoomLevel = map.ZoomLevel;
                map.ShowZoomControl = false;
            }
            else
            {
                if (lastMaxZoomLevel!=0 && lastMinZoomLevel!=0)
                {
                    map.MaxZoomLevel = lastMaxZoomLevel;
                    map.MinZoomLevel = lastMinZoomLevel;
                }
                map.ShowZoomControl = true;
            }
        }

        //------------------------------------------------------------------------------------------
        private void _ClearControlPins()
        {
            // Removes only the pins listed in controlPins, leaving tank and track pins on the map.
            foreach (Pin pin in controlPins)
            {
                map.Pins.Remove(pin);
            }
            controlPins.Clear();
        }
        //------------------------------------------------------------------------------------------
        protected void OnClearSearchHistory(object sender, EventArgs e)
        {

        }

        protected void OnHideSearchHistory(object sender, EventArgs e)
        {
            ShowSearchResultForm(false);
        }
        private void ShowSearchResultForm(bool bShow)
        {
            // Showing grows the mask to the map's size over 200 ms and the search panel to 400
            // high; hiding shrinks the panel back to 60 high.
            if (bShow)
            {
                Rectangle rectToView = new Rectangle(0, 0, map.Bounds.Width, map.Bounds.Height);
                layoutBgMask.IsVisible = true;
                layoutBgMask.LayoutTo(rectToView, 200, Easing.SinInOut);

                Rectangle rectToView2 = new Rectangle(0, 0, map.Bounds.Width, 400);
                layoutSearchDetail.IsVisible = true;
                layoutSearch.LayoutTo(rectToView2, 100, Easing.SinInOut);
            }
            else
            {
                // LayoutTo is not awaited, so the mask is hidden right after its animation starts.
                layoutBgMask.LayoutTo(Bounds, 200, Easing.SinOut);

                layoutBgMask.IsVisible = false;

                Rectangle rectToView2 = new Rectangle(0, 0, map.Bounds.Width, 60);
                layoutSearch.LayoutTo(rectToView2, 100, Easing.SinInOut);
                layoutSearchDetail.IsVisible = false;
            }
        }
        //------------------------------------------------------------------------------------------
        // 绘制控制按钮
        private void _DrawControlPins(Coordinate coord, SimpleTankInfo item)
        {
            // Only one set of control buttons exists at a time.
            _ClearControlPins();

            // Buttons are placed by offsetting in screen points and converting back, so they stay
            // a fixed pixel distance from the pin at any zoom level.
            IProjection p = map.Projection;

            //1 计算出下面3个按钮的地理坐标
            Point point = p.ToScreen(coord);
            double ofs = 150.0;
            double ver_ofs = 75.0;

            //苹果的缩放比例和实际地图要缩小一倍
            if (Device.RuntimePlatform == Device.iOS)
            {

                //安卓图标为75，苹果为35
                ofs = 35;
                // Example: a pin at screen (500,800) gives delete (350,875), details (500,950) and
                // track (650,875) with 150/75. With the iOS values 35/17.5 it gives (465,817.5),
                // (500,835) and (535,817.5).
                ver_ofs = 35.0/2;
            }
            else if (Device.RuntimePlatform == Device.UWP)
            {
                //UWP没有测试
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                //不管
            }

            var p1 = new Point(point.X - ofs, point.Y + ver_ofs);
            var p2 = new Point(point.X, point.Y + ver_ofs*2);
            var p3 = new Point(point.X + ofs, point.Y + ver_ofs);
            Coordinate c1 = p.ToCoordinate(p1);
            Coordinate c2 = p.ToCoordinate(p2);
            Coordinate c3 = p.ToCoordinate(p3);

            // If the track position converts to (0,0), its longitude becomes the pin's longitude
            // plus the horizontal gap c2−c1 and its latitude that of c1, mirroring the delete
            // button to the right.
            if (c3.Longitude==0 && c3.Latitude==0)
            {
                //平板端WGS-84坐标系，纬度不准确，没有通过ITS，估算出第1点和第2点来
                double y = coord.Longitude + (c2.Longitude - c1.Longitude);
                double x = c1.Latitude;
                c3 = new Coordinate(x, y);
            }
            //2 绘制3个按钮，删除，详情，轨迹
            Pin deletePin = new Pin
            {
                Title = "",
                Coordinate = c1,
                Animate = false,
                Draggable = false,
                Enabled3D = true,
                BindingContext = item,
                NormalImage = "LorreNor.Images.MapResource.btn_delete_normal@2x.png",
                SelectedImage = "LorreNor.Images.MapResource.btn_delete_pressed@2x.png",
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly
            };
            // Delete only removes the control buttons; the tank pin and _curSelectedTank stay.
            deletePin.Clicked += (_, e) =>
            {
                _ClearControlPins();
            };

            Pin infoPin = new Pin
            {
                Title = "",
                Coordinate = c2,
                Animate = false,
                Draggable = false,
                Enabled3D = false,
                BindingContext = item,
                NormalImage = "LorreNor.Images.MapResource.btn_details_normal@2x.png",
                SelectedImage = "LorreNor.Images.MapResource.btn_details_pressed@2x.png",
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly
            };
            // Ignored while busy or with no selected tank. Only type 3, set for report tanks and
            // JkzxTypeID "2" items, opens TankInfoView; other types get a toast.
            infoPin.Clicked += async (_, e)=> 
            {
                if (isBusy)
                {
                    return;
                }
                if (_curSelectedTank==null)
                {
                    return;
                }
                if (_curSelectedTank.type!=3)
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_mapview_cannot_show_prop"].Value);
                    return;
                }

                isBusy = true;
                try
                {
                    var v = new Tank.TankInfoView(_curSelectedTank.id,modalMode:true);
                    await Navigation.PushModalAsync(v);
                }
                finally
                {
                    // Reset in finally so a failed push does not leave the button blocked.
                    isBusy = false;
                }
            };

            Pin trackPin = new Pin
            {
                Title = "",
                Coordinate = c3,
                Animate = false,
                Draggable = false,
                Enabled3D = false,
                BindingContext = item,
                NormalImage = "LorreNor.Images.MapResource.btn_guiji_normal@2x.png",
                SelectedImage = "LorreNor.Images.MapResource.btn_guiji_pressed@2x.png",
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly
            };
            // The track itself is drawn when the dialog's OK calls _OnDateRangeSelectOk.
            trackPin.Clicked += (_, e) =>
            {
                dlgSelectDateRange.Show();
            };

            // Each button goes into both map.Pins and controlPins so _ClearControlPins can find it
            // later.
            map.Pins.Add(deletePin);
            map.Pins.Add(infoPin);
            map.Pins.Add(trackPin);
            controlPins.Add(deletePin);
            controlPins.Add(infoPin);
            controlPins.Add(trackPin);
        }


        //------------------------------------------------------------------------------------------
        private Pin _DrawItem(SimpleTankInfo item)
        {
            double lat = 0;
            double lng = 0;
            double v = -1;
            // GetLatLng fills lat and lng by reference from the item's fields; v starts at -1.
            bool bRet = item.GetLatLng(ref lat, ref lng,ref v);
            var coord = new Coordinate(lat,lng);

            String image = "";
            String selectedImage = "";
            // Types 2 and 3 share one icon pair. Types -100 and -200 are the track markers built
            // in _OnDateRangeSelectOk and have no pressed image. Any other type, such as -1 from
            // RefreshUserData, returns null and adds no pin.
            if (item.type == 1)
            {
                image = "LorreNor.Images.MapResource.btn_chuanzhi_normal@2x.png";
                selectedImage = "LorreNor.Images.MapResource.btn_chuanzhi_pressed@2x.png";
            }
            else if (item.type == 2)
            {
                image = "LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png";
                selectedImage = "LorreNor.Images.MapResource.btn_guanxiang_pressed@2x.png";
            }
            else if (item.type == 3)
            {
                image = "LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png";
                selectedImage = "LorreNor.Images.MapResource.btn_guanxiang_pressed@2x.png";
            }
            else if (item.type == 4)
            {
                image = "LorreNor.Images.MapResource.btn_caoche_normal@2x.png";
                selectedImage = "LorreNor.Images.MapResource.btn_caoche_pressed@2x.png";
            }
            else if (item.type == -100)
            {
                //起点和终点没有质检员
                image = "LorreNor.Images.MapResource.icon_start_location.png";
                selectedImage = "";
            }
            else if (item.type == -200)
            {
                //起点和终点没有质检员
                image = "LorreNor.Images.MapResource.icon_end_location.png";
                selectedImage = "";
            }else{
                //这种设备没有类型
                return null;
            }

            // 增加pin
            var pin = new Pin
            {
                Title = item.tankName,
                Coordinate = coord,
                Animate = false,
                Draggable = false,
                Enabled3D = false,
                BindingContext = item,

                NormalImage = image,
                SelectedImage = selectedImage,

                //箭头在最后面，就是图标最下面的中点要在图标中点
                Anchor = new Tuple<float, float>(0.5f, 0.5f),
                ResourceAssembly = typeof(PageTabMapView).GetTypeInfo().Assembly
            };

            map.Pins.Add(pin);
            // Pins whose context isn't a SimpleTankInfo, or whose type is negative (track
            // markers), are ignored. As a result, they never get buttons or become the selected
            // tank.
            pin.Clicked += (object a, EventArgs e) => 
            {
                Pin SelectedPin = (Pin)a;
                SimpleTankInfo tank = SelectedPin.BindingContext as SimpleTankInfo;
                if (tank == null)
                {
                    return;
                }
                if (tank.type < 0)
                {
                    return;
                }

                _ClearControlPins();
                // Every pin is deselected first so only the tapped pin shows as selected.
                foreach (Pin s in map.Pins)
                {
                    if (s.Selected)
                    {
                        s.Selected = false;
                    }
                }

                _DrawControlPins(SelectedPin.Coordinate,tank);

                SelectedPin.ShowCallout = true;
                SelectedPin.Selected = true;

                // Recorded after the buttons are drawn; the details and track handlers read it
                // when tapped.
                _curSelectedTank = tank;
            };

            return pin;
        }
        //------------------------------------------------------------------------------------------
        protected override void OnAppearing()
        {
            // Logs the call for the operation history before base handling.
            GlobalHelperEx.AddOperation($"PageTabMapView::OnAppearing()");
            base.OnAppearing();

            //刷新质检员实例数据
            if (bFirstLoaded == false)
            {
                // Only the first appearance draws the report, so later appearances keep search
                // results and tracks already on the map.
                bFirstLoaded = true;
                RefreshUserData();
            }
        }

        //------------------------------------------------------------------------------------------
        private void RefreshUserData(IList<TruckInstance> objs)
        {
            // Clears every pin, including control buttons and track markers, but not polylines; a
            // null list leaves the map without pins.
            map.Pins.Clear();
            if (objs == null)
            {
                return;
            }

            //1 先补充
            foreach (var item in objs)
            {
                SimpleTankInfo itemInfo = null;
                // 1个是车载压力仪，1个是押运员
                if (item.tankInfo == null)
                {
                    // Without tankInfo, the name, id and numbers come from the car number and
                    // instance ID, and both GPS strings are empty.
                    itemInfo = new SimpleTankInfo()
                    {
                        tankName = item.CarNumber,
                        id = item.ID,
                        gpsLocation = "",
                        gpsLocationInput = "",
                        psnNo = item.CarNumber,
                        tankNo = item.CarNumber
                    };
                }
                else
                {
                    itemInfo = new SimpleTankInfo()
                    {
                        tankName = item.TankName,
                        id = item.tankInfo.id,
                        gpsLocation = item.tankInfo.gpsLocation,
                        gpsLocationInput = item.tankInfo.gpsLocationInputed,
                        psnNo = item.tankInfo.psnNo,
                        tankNo = item.tankInfo.tankNo,
                        o = item.tankInfo.currentVolume
                    };
                }

                // objType keeps the raw ID that _OnDateRangeSelectOk uses to pick the entity name.
                // "1" maps to type 4 keyed by car number. "2" maps to type 3 keyed by
                // tankInfo.psnNo, so such items need a non-null tankInfo. Anything else gets -1,
                // which _DrawItem skips.
                itemInfo.objType = item.JkzxTypeID; //类型
                if (item.JkzxTypeID.Equals("1"))
                {
                    itemInfo.type = 4;
                    itemInfo.entity_name = item.CarNumber;
                }
                else if (item.JkzxTypeID.Equals("2"))
                {
                    itemInfo.type = 3;
                    itemInfo.entity_name = item.tankInfo.psnNo;
                }
                else
                {
                    //剩下的类型忽略
                    itemInfo.type = -1;
                }
                _DrawItem(itemInfo);
            }
        }

        private void RefreshUserData()
        {
            map.Pins.Clear();
            if (_userData == null)
            {
                return;
            }

            //3 再押运员
            if (_userData.tankList != null && _userData.tankList.Count > 0)
            {
                foreach (var item in _userData.tankList)
                {
                    // Forcing type 3 gives every report tank the same icon and lets its details
                    // open.
                    item.type = 3;  //这个类型表示押运员
                    _DrawItem(item);
                }
            }
        }
        //------------------------------------------------------------------------------------------
        //地图标准加载完成之后执行的操作
        //------------------------------------------------------------------------------------------
        public void MapLoaded(object sender, EventArgs x)
        {
            // Scale bar, zoom controls and location tracking are set up only once the map reports
            // it has loaded.
            isMapLoaded = true;
            map.ShowScaleBar = true;

            _LockZoomFunction(false);

            InitLocationService();
            InitEvents();

            // Starts at zoom 5 until the first location fix recenters the map.
            map.ZoomLevel = 5;
        }

        //------------------------------------------------------------------------------------------
        public void InitLocationService()
        {
            // The map centers on the first location fix only. Because moved is static, it is
            // shared by every instance of the page, so later fixes in any instance leave the
            // center alone.
            map.LocationService.LocationUpdated += (_, e) =>
            {
                if (!moved)
                {
                    map.Center = e.Coordinate;
                    moved = true;
                }
            };

            map.LocationService.Failed += (_, e) =>
            {
            };
            // Location failures are ignored.
            map.LocationService.Start();  //获取定位之后，自动开始定位
        }

        //------------------------------------------------------------------------------------------
        public void InitEvents()
        {
            map.LongClicked += (_, e) =>
            {

            };

            map.StatusChanged += (_, e) =>
            {
            };
        }

        static bool moved = false;

        //------------------------------------------------------------------------------------------
        private void AddPin(Coordinate coord)
        {
            // Adds a draggable pin at coord. The first two pins on the map start a purple
            // polyline, and each later pin appends a point to it.
            var pin = new Pin
            {
                Title = coord.ToString(),
                Coordinate = coord,
                Animate = true,
                Draggable = true,
                Enabled3D = true,
                Anchor = new Tuple<float, float>(0.5f, 0.5f),

                Image = XImage.FromStream(typeof(PageTabMapView).GetTypeInfo().Assembly.GetManifestResourceStream("LorreNor.Images.pin_purple@2x.png"))
            };

            map.Pins.Add(pin);

            // Dragging moves the polyline point whose index matches the pin's index in map.Pins.
            // For example, the third pin moves Points[2], which holds only while pins and points
            // were added in the same order.
            pin.Drag += (o, e) =>
            {
                var p = o as Pin;
                p.Title = null;
                var index = map.Pins.IndexOf(p);
                if (map.Polylines.Count > 0 && index > -1)
                {
                    map.Polylines[0].Points[index] = p.Coordinate;
                }
            };

            pin.Clicked += (object a, EventArgs e) => 
            {
                var p = (Pin)a;
                p.Image = XImage.FromStream(typeof(PageTabMapView).GetTypeInfo().Assembly.GetManifestResourceStream("LorreNor.Images.10660@2x.png"));
            };

            // The line is created from map.Pins[0] and [1] once at least two pins exist and no
            // polyline is present yet.
            if (map.Polylines.Count == 0 && map.Pins.Count > 1)
            {
                var line = new Polyline
                {
                    Points = new System.Collections.ObjectModel.ObservableCollection<Coordinate> { map.Pins[0].Coordinate, map.Pins[1].Coordinate },
                    Width = 4,
                    Color = Color.Purple
                };
                map.Polylines.Add(line);
            }
            else if (map.Polylines.Count > 0)
            {
                map.Polylines[0].Points.Add(pin.Coordinate);
            }
        }
        /// <summary>
        /// Unchecking does nothing. Checking a row unchecks the others and centers the map on the
        /// object's last position, or shows a toast when either coordinate is missing.
        /// </summary>
        void SearchResultItem_CheckChanged(object sender, EventArgs e)
        {
            var checkBox = sender as Plugin.InputKit.Shared.Controls.CheckBox;
            if (checkBox != null)
            {
                if (checkBox.IsChecked == false)
                    return;


                // The sender's BindingContext must be a MovingObjectViewModel, because
                // selectedObject is used without a null check. The loop keeps at most one row
                // checked.
                var selectedObject = checkBox.BindingContext as MovingObjectViewModel;
                for (int i = 0; i < vm.FindResult.Count; i++)
                {
                    if (selectedObject != vm.FindResult[i])
                        vm.FindResult[i].IsSelected = false;
                }
                if (selectedObject.LastLat.HasValue && selectedObject.LastLng.HasValue)
                {
                    map.Center = new Coordinate(selectedObject.LastLat.Value, selectedObject.LastLng.Value);
                }
                else
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_mapview_device_no_gps"].Value); 
                }
            }
        }

        /// <summary>
        /// Runs the search on a pool thread; results reach the map through DrawSearchResultOnMap.
        /// </summary>
        private void TxtKeyword_Completed(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                await vm.SearchObject();
            });
        }
        /// <summary>
        /// Tapping the filter opens the overlay and focuses the keyword box. The focus handler's
        /// mask check then keeps the overlay from opening twice.
        /// </summary>
        private void ShowFilterList_Tapped(object sender, EventArgs e)
        {
            if (layoutBgMask.IsVisible == false)
            {
                ShowSearchResultForm(true);
            }
            if (txtKeyword.IsFocused == false)
            {
                txtKeyword.Focus();
            }
        }

        private void TxtKeyword_Focused(object sender, FocusEventArgs e)
        {
        }

        private void OptSearchFilter_SelectedItemChanged(object sender, EventArgs e)
        {
            // Filter changes before the first appearance do not start a search.
            if (bFirstLoaded)
            {
                Task.Run(async () =>
                {
                    await vm.SearchObject();
                });
            }
        }

        /// <summary>
        /// All polylines and the previous track markers are removed first. The dates are then
        /// widened to whole days, so 3 May 14:20 to 5 May 09:00 becomes 3 May 00:00:00 to 5 May
        /// 23:59:59.
        /// </summary>
        private async void _OnDateRangeSelectOk(DateTime a,DateTime b)
        {
            //趋势显示的查询, 先清理之前的运动轨迹
            map.Polylines.Clear();
            if (pinStart != null)
            {
                map.Pins.Remove(pinStart);
                pinStart = null;
            }
            if (pinEnd != null)
            {
                map.Pins.Remove(pinEnd);
                pinEnd = null;
            }

            //保存和加载统计参数
            DateTime begin = new DateTime(a.Year, a.Month, a.Day,0 , 0, 0);
            DateTime end =   new DateTime(b.Year, b.Month, b.Day, 23,59,59);

            string entityName = "";
            // objType "1", "2" and "3" all use entity_name. Any other value shows a toast and
            // returns before the loading indicator appears.
            if (_curSelectedTank.objType =="1")
            {
                //压力仪
                entityName = _curSelectedTank.entity_name;
            }
            else if(_curSelectedTank.objType=="3" || _curSelectedTank.objType =="2")
            {
                //检测仪器 //取证箱
                entityName = _curSelectedTank.entity_name;
            }
            else
            {
                //压力仪
                GlobalHelper.ShowToast(App.ResLoader["app_mapview_cannot_show_track"].Value);
                return;
            }
            UserDialogs.Instance.ShowLoading(App.ResLoader["app_mapview_track_quering"].Value);
            GlobalHelperEx.AddOperation($"Query Baidu Eagles, GetMovingObjTrack(), entityName:{entityName}, begin:{begin.ToString("yyyy-MM-dd HH:mm:ss")}, end:{end.ToString("yyyy-MM-dd HH:mm:ss")}");
            // The query is logged above with its range; 1 and 5000 are passed as the last two
            // arguments, and the indicator is hidden after the await.
            TrackResult r = await GlobalContent.Current.trackClient.GetMovingObjTrack(entityName, begin, end, 1, 5000);
            UserDialogs.Instance.HideLoading();
            // A non-zero status leaves the map with no track and shows no message.
            if (r.status==0)
            {
                //描绘轨迹
                var line = new Polyline
                {
                    Points = new System.Collections.ObjectModel.ObservableCollection<Coordinate> { },
                    Width = 2,
                    Color = Color.Purple
                };

                // At least two points are needed. Points are sorted ascending by loc_time, so the
                // first point becomes the start marker and the last becomes the end marker.
                if (r.points.Count>1)
                {
                    //用户自己会在所选时间内产生运动轨迹
                    //F1 排序
                    r.points.Sort(delegate (SinglePoint x, SinglePoint y) {
                        return x.loc_time - y.loc_time;
                    });

                    SinglePoint begin_p = r.points[0];
                    SimpleTankInfo begin_p_i =  new SimpleTankInfo
                    {
                        tankName = App.ResLoader["app_mapview_begin"].Value,
                        type = -100,
                        gpsLocation = $"{begin_p.location[0]},{begin_p.location[1]}"
                    };

                    SinglePoint end_p = r.points[r.points.Count-1];
                    SimpleTankInfo end_p_i = new SimpleTankInfo
                    {
                        tankName = App.ResLoader["app_mapview_end"].Value,
                        type = -200,
                        gpsLocation = $"{end_p.location[0]},{end_p.location[1]}"
                    };
                    pinStart = _DrawItem(begin_p_i);
                    pinEnd = _DrawItem(end_p_i);
                    for (int i = 0; i < r.points.Count; i++)
                    {
                        SinglePoint p = r.points[i];
                        // location[1] is passed as the first Coordinate argument and location[0]
                        // as the second, matching Coordinate(lat,lng) in _DrawItem.
                        line.Points.Add(new Coordinate(p.location[1], p.location[0]));
                    }
                    map.Polylines.Add(line);

                    // The toast reports r.total, the count given in the response.
                    GlobalHelper.ShowToast(string.Format(App.ResLoader["app_mapview_find_coordinate_total"].Value,r.total));
                }
                else
                {
                    //指定的时间段内，没有移动过
                    GlobalHelper.ShowToast(string.Format(App.ResLoader["app_mapview_find_but_can_show_track"].Value,r.total));
                }
            }
        }
    }
}
