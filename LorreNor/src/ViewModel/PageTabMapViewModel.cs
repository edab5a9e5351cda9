/*
 * Runs the map tab's object search. SearchCommand queues SearchObject on the UI thread.
 * SearchObject turns the filter choice into a type id and queries the truck list for the current
 * user's class and keyword. It reports progress through SearchingMsg and IsRefreshing, then passes
 * the raw results to DrawSearchResultOnMap if a view has set it. Last, it builds FindResult as a
 * list of MovingObjectViewModel items, each with an icon from the image sources loaded in the
 * constructor. FindResult is nulled at the start, so it stays null when the request fails or
 * building the list throws.
 */
using NorvaTra.Entities;
using NorvaTra.Query;
using Plugin.XControlLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace LorreNor.ViewModel
{
    class PageTabMapViewModel : BaseViewModel
    {
        private string _keyword;
        private string _searchingMsg = "";

        /// <summary>
        /// Set from outside this class and called with the unconverted result list before
        /// FindResult is built. When it is null, the map is not drawn but the list still is.
        /// </summary>
        public Action<IList<TruckInstance>> DrawSearchResultOnMap;

        public string SearchingMsg { get { return _searchingMsg; } set { SetObservableProperty(ref _searchingMsg, value); } }
        public string Keyword { get { return _keyword; } set { SetObservableProperty(ref _keyword, value); } }
        public ICommand RefreshCommand { get; set; }
        public ICommand SearchCommand { get; set; }

        protected bool _isRefreshing;
        public bool IsRefreshing { get { return _isRefreshing; } set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); } }

        private int _objTypeFilter;
        public int ObjTypeFilter { get { return _objTypeFilter; } set { SetObservableProperty(ref _objTypeFilter, value); } }

        protected ObservableCollection<MovingObjectViewModel> _findResult;
        public ObservableCollection<MovingObjectViewModel> FindResult { get { return _findResult; } set { SetObservableProperty(ref _findResult, value); } }

        public PageTabMapViewModel()
        {
            // Each image source holds a stream factory that reads an embedded resource from this
            // assembly when the image is loaded. img_tank and img_tankbox read the same resource.
            img_ship = ImageSource.FromStream(() => { return this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(@"LorreNor.Images.MapResource.btn_chuanzhi_normal@2x.png"); });
            img_tank = ImageSource.FromStream(() => { return this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(@"LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png"); });
            img_tankbox = ImageSource.FromStream(() => { return this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(@"LorreNor.Images.MapResource.btn_guanxiang_normal@2x.png"); });
            img_truck = ImageSource.FromStream(() => { return this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(@"LorreNor.Images.MapResource.btn_caoche_normal@2x.png"); });

            SearchCommand = new Command(() => SearchObjectCommand());
        }


        public void SearchObjectCommand()
        {
            // Runs on the UI thread, so the property setters and the map drawing in SearchObject
            // fire there.
            Device.BeginInvokeOnMainThread(async () =>  await SearchObject());
        }

        /// <summary>
        /// Assigned once in the constructor and shared by every item that SearchObject creates.
        /// </summary>
        Xamarin.Forms.ImageSource img_ship;
        Xamarin.Forms.ImageSource img_tank;
        Xamarin.Forms.ImageSource img_tankbox;
        Xamarin.Forms.ImageSource img_truck;

        public async Task SearchObject()
        {
            FindResult = null;
            int? jkzxTypeId = null;
            // Maps filter positions to server type ids: 0→0, 1→1, 2→3, 3→4. Any other value leaves
            // the id null, and null is what gets passed to the query.
            if (ObjTypeFilter == 0) jkzxTypeId = 0;
            else if (ObjTypeFilter == 1) jkzxTypeId = 1;
            else if (ObjTypeFilter == 2) jkzxTypeId = 3;
            else if (ObjTypeFilter == 3) jkzxTypeId = 4;

            SearchingMsg = App.ResLoader["app_public_searching"].Value;
            this.IsRefreshing = true;

            GlobalHelperEx.AddOperation(string.Format("SearchTruckList, classId:{0}, keyword:{1}, type:{2}", GlobalContent.Current.CurrentUser.UserClassID, Keyword, jkzxTypeId));
            ResponseMessage<PageResult<TruckInstance>> resp = await GlobalContent.Current.tankClient.QueryTruckList(GlobalContent.Current.Token, GlobalContent.Current.CurrentUser.UserClassID, Keyword, jkzxTypeId);
            // Cleared before the result is checked, so the refresh indicator stops on both success
            // and failure.
            this.IsRefreshing = false;
            if (resp.IsOk())
            {
                // The localized format string receives the number of returned items.
                SearchingMsg = string.Format(App.ResLoader["app_mapview_find_total"].Value, resp.result.Result.Count);
                //显示查找到的车辆到地图上
                if (DrawSearchResultOnMap != null)
                {
                    this.DrawSearchResultOnMap(resp.result.Result);
                }

                // int.Parse on JkzxTypeID throws on a null or non-numeric value. The catch then
                // logs it and FindResult stays null, even though the map has already been drawn
                // from the same results.
                try {
                    ObservableCollection<MovingObjectViewModel> items = new ObservableCollection<MovingObjectViewModel>();
                    foreach (TruckInstance ti in resp.result.Result)
                    {
                        MovingObjectViewModel item = new MovingObjectViewModel()
                        {
                            ObjType = int.Parse(ti.JkzxTypeID),
                            ObjCode = ti.ID.ToString(),
                            ObjName = ti.CarNumber,
                            ClassName = ti.userClassName,
                            ClassTree = ti.userClassTree,
                            UserClassID = ti.ClassID.HasValue ? ti.ClassID.Value : 0,
                            InerID = ti.CarNumber,
                            IsSelected = false,
                            LastSpeed = 0,
                            Image = null
                        };
                        // Uses the tank name as the display name when the car number is null or
                        // empty and tank details are present.
                        if (string.IsNullOrEmpty(item.ObjName) && (ti.tankInfo != null)) {
                            item.ObjName = ti.tankInfo.tankName;
                        }
                        // With tank details, the item takes the tank's id, update time and
                        // position. Without them, it takes the record's own ID and keeps the
                        // default coordinates.
                        if (ti.tankInfo != null)
                        {
                            item.LastCoordUpdate = ti.tankInfo.currentVolumeUpated;
                            item.ID = ti.tankInfo.id;
                            double lat = 0, lng = 0;
                            // The helper fills lng and lat through refs. When parsing fails,
                            // LastLng and LastLat are left unset.
                            if (GlobalHelperEx.ParseGpsLocation(ti.tankInfo.gpsLocation, ref lng, ref lat))
                            {
                                item.LastLng = lng;
                                item.LastLat = lat;
                            }
                        }
                        else
                        {
                            item.ID = ti.ID;
                        }



                        // Type 1 gets the truck icon and type 2 the tank box icon. Every other
                        // type, including 0, 3 and 4, gets the tank icon.
                        if (item.ObjType == 1)
                        {
                            item.Image = this.img_truck;
                        }
                        else if (item.ObjType == 2)
                        {
                            item.Image = this.img_tankbox;
                        }
                        else
                        {
                            item.Image = this.img_tank;
                        }



                        items.Add(item);
                    }
                    // Assigned once after the loop, so bound views get a single change for the
                    // whole list.
                    this.FindResult = items;
                }
                catch (Exception ex) {
                    Console.WriteLine(ex.ToString());
                }

            }
            else
            {
                // The server's message is appended directly after the localized failure text.
                SearchingMsg = App.ResLoader["app_public_search_failed"].Value + resp.message;
            }
        }


    }
}
