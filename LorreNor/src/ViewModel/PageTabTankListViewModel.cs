/*
 * Backs the tank list tab: a keyword plus tag lists for node, liquid level, liquid type, address
 * and sort order. LoadSpecialPage turns them into a QueryTankInstanceCondition, calls
 * QueryTankList, appends the results to Tanks and recomputes the page count. The refresh methods
 * clear Tanks and load page 1. LoadNextPage appends later pages while curPageIndex is below
 * curTotalPageCount. When the resource culture is "en", tanks located outside China get their
 * address replaced by a reverse-geocoded one from trackClient. ShowExpandSearchCondition switches
 * the search bar height between 100 and 300.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Plugin.XControlLib.UI;
using NorvaTra;
using NorvaTra.Query;
using Acr.UserDialogs;
using Plugin.XControlLib.Helper;
using NorvaTra.Entities;
using NorvaTra.Utility;

namespace LorreNor.ViewModel
{
    class PageTabTankListViewModel : Plugin.XControlLib.BaseViewModel
    {
        protected string _keyword;
        protected string _userClassName;
        protected string _liquidLevelFilter;
        public string _addressFilter;
        protected string _orderby;

        protected bool _isRefreshing;

        public string Keyword { get { return _keyword; } set { SetObservableProperty(ref _keyword, value); } }

        public string UserClassName { get { return _userClassName; } set { SetObservableProperty(ref _userClassName, value); } }

        public string LiquidLevelFilter
        {
            get { return _liquidLevelFilter; }
            set { SetObservableProperty(ref _liquidLevelFilter, value); }
        }

        public string AddressFilter
        {
            get { return _addressFilter; }
            set { SetObservableProperty(ref _addressFilter, value); }
        }
        public string OrderBy { get { return _orderby; } set { SetObservableProperty(ref _orderby, value); } }

        protected ObservableCollection<TankViewModel> _tanks;
        public ObservableCollection<TankViewModel> Tanks { get { return _tanks; } set { SetObservableProperty(ref _tanks, value); } }

        protected bool _showExpandSearchCondition;
        protected int _searchBarHeight;


        /// <summary>
        /// Each TagItem's UUID is parsed as an int for the node, level and type lists. Address tags
        /// also read Extra.
        /// </summary>
        protected BindingList<TagItem> _liquidLevelTagFilter;
        protected BindingList<TagItem> _liquidTypeTagFilter;
        protected BindingList<TagItem> _nodeTagFilter;
        protected BindingList<TagItem> _addressTagFilter;

        protected BindingList<TagItem> _orderbyTagItems;


        public PageTabTankListViewModel() {
            Tanks = new ObservableCollection<TankViewModel>();
            _searchBarHeight = 100;
            RefreshCommand = new Command(() => _RefreshData());
            // Flips the expanded state; the property setter then adjusts SearchBarHeight.
            ShowMoreCondition = new Command(() => { this.ShowExpandSearchCondition = !_showExpandSearchCondition; });

            _nodeTagFilter = new BindingList<TagItem>();
            _liquidLevelTagFilter = new BindingList<TagItem>();
            _liquidTypeTagFilter = new BindingList<TagItem>();
            _addressTagFilter = new BindingList<TagItem>();
            _orderbyTagItems = new BindingList<TagItem>();
        }

        public ICommand RefreshCommand { get; set; }
        public ICommand ShowMoreCondition { get; set; }

        public bool IsRefreshing { get { return _isRefreshing; } set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); } }

        /// <summary>
        /// The height is set after the flag is stored, so it follows the new value: 300 when
        /// expanded, 100 when collapsed.
        /// </summary>
        public bool ShowExpandSearchCondition { get { return _showExpandSearchCondition; }
            set {
                SetObservableProperty(ref _showExpandSearchCondition, value);
                if (this._showExpandSearchCondition == true)
                {
                    this.SearchBarHeight = 300;
                }
                else
                {
                    this.SearchBarHeight = 100;
                }
            }
        }



        public int SearchBarHeight { get { return _searchBarHeight; } set { SetObservableProperty(ref _searchBarHeight, value); } }

        public BindingList<TagItem> LiquidLevelTagFilter { get { return _liquidLevelTagFilter; } set { SetObservableProperty(ref _liquidLevelTagFilter, value); } }

        public BindingList<TagItem> LiquidTypeTagFilter { get { return _liquidTypeTagFilter; } set { SetObservableProperty(ref _liquidTypeTagFilter, value); } }

        public BindingList<TagItem> NodeTagFilter { get { return _nodeTagFilter; } set { SetObservableProperty(ref _nodeTagFilter, value); } }
        public BindingList<TagItem> AddressTagFilter { get { return _addressTagFilter; } set { SetObservableProperty(ref _addressTagFilter, value); } }

        public BindingList<TagItem> OrderByTagItems { get { return _orderbyTagItems; } set { SetObservableProperty(ref _orderbyTagItems, value); } }


        /// <summary>
        /// curTotalPageCount starts at -1. Until a refresh runs, LoadNextPage only shows the
        /// last-page toast, because 1 &gt;= -1.
        /// </summary>
        int curPageIndex = 1;
        int curPageSize = 15;
        int curTotalPageCount = -1;

        public async Task LoadNextPage() {
            // The index is pre-incremented below; a failed request sets it back, so that page is
            // asked for again.
            if (curPageIndex >= curTotalPageCount)
            {
                GlobalHelper.ShowToast(App.ResLoader["app_tanklist_already_lastpage"].Value);
                return;
            }
            await LoadSpecialPage(++curPageIndex, curPageSize, false);
        }


        private async Task LoadSpecialPage(int pageIndex, int pageSize, bool clean)
        {

            QueryTankInstanceCondition cond = new QueryTankInstanceCondition();

            cond.keyword = this._keyword;
            cond.pageIndex = pageIndex;
            cond.pageSize = pageSize;
            cond.deleted = false;//这个参数要求筛选是否删除 false筛选没有被删除的
            cond.transfered = false;

            // classIds is always sent, even when empty. The level, type and address lists stay
            // null when no tags are chosen.
            cond.classIds = new List<int>();
            if (this.NodeTagFilter.Count > 0)
            {
                foreach (TagItem ti in this.NodeTagFilter)
                {
                    // int.Parse throws on a non-numeric UUID. The exception leaves this method
                    // before the request and the loading indicator.
                    cond.classIds.Add(int.Parse(ti.UUID));
                }
            }

            if (this.LiquidLevelTagFilter.Count > 0)
            {
                cond.liquidLevelState = new List<int>();
                foreach (TagItem ti in this.LiquidLevelTagFilter)
                {
                    cond.liquidLevelState.Add(int.Parse(ti.UUID));
                }
            }

            if (this.LiquidTypeTagFilter.Count > 0)
            {
                cond.liquidMediumIDs = new List<int>();
                foreach (TagItem ti in this.LiquidTypeTagFilter)
                {
                    cond.liquidMediumIDs.Add(int.Parse(ti.UUID));
                }
            }


            if (this.AddressTagFilter.Count > 0) {
                cond.addresses = new List<AddressCondition>();
                foreach (TagItem ti in this.AddressTagFilter)
                {
                    AddressCondition addCond = new AddressCondition();
                    // Extra lists the parent units, nearest first, and the tag's own UUID sits one
                    // level below them. For example, Extra "A,B" gives level2 = UUID, level1 = A,
                    // level0 = B. Splitting an empty string yields one element, so the
                    // IsNullOrEmpty test is what sends an empty Extra to level0. With more than
                    // three parts, no level is set.
                    string[] addrs = (ti.Extra ?? "").Split(',');
                    if (addrs.Length == 0 || string.IsNullOrEmpty(ti.Extra))
                    {
                        addCond.addrUnitLevel0 = ti.UUID;
                    }
                    else if (addrs.Length == 1)
                    {
                        addCond.addrUnitLevel1 = ti.UUID;
                        addCond.addrUnitLevel0 = addrs[0];
                    }
                    else if (addrs.Length == 2)
                    {
                        addCond.addrUnitLevel2 = ti.UUID;
                        addCond.addrUnitLevel1 = addrs[0];
                        addCond.addrUnitLevel0 = addrs[1];
                    }
                    else if (addrs.Length == 3)
                    {
                        addCond.addrUnitLevel3 = ti.UUID;
                        addCond.addrUnitLevel2 = addrs[0];
                        addCond.addrUnitLevel1 = addrs[1];
                        addCond.addrUnitLevel0 = addrs[2];
                    }
                    cond.addresses.Add(addCond);

                }
            }
            // Sorting is applied only when exactly one order tag is chosen and its UUID is not
            // "0".
            if (this.OrderByTagItems.Count == 1)
            {
                if (this.OrderByTagItems[0].UUID != "0") {
                    cond.sort = this.OrderByTagItems[0].UUID;
                }

            }
            // These status, online and favorite values are fixed and sent with every query.
            cond.status = new List<int>();
            cond.status.Add(0);
            cond.onlines = new List<int>();
            cond.onlines.Add(3);
            cond.status1 = "0";//状态参数二
            cond.favorite = false;//是否只查询特别关注

            // Page 1 shows a blocking loading dialog; later pages only show a toast.
            if (pageIndex == 1)
            {
                UserDialogs.Instance.ShowLoading(string.Format(App.ResLoader["app_pagetabtanklist_query_page"].Value, pageIndex));
            }
            else
            {
                GlobalHelper.ShowToast(App.ResLoader["app_tanklist_loading_next"].Value);
            }


            IsRefreshing = true;
            // The whole condition is serialized to JSON for the operation log.
            string condStr = Newtonsoft.Json.JsonConvert.SerializeObject(cond);
            GlobalHelperEx.AddOperation("QueryTankList with condition:" + condStr );
            var resp = await GlobalContent.Current.tankClient.QueryTankList(cond);
            // Hidden before the response is checked, so the dialog closes on failure too.
            if (pageIndex == 1)
            {
                UserDialogs.Instance.HideLoading();
            }
            if (resp.IsOk())
            {
                foreach (TankViewModel tk in resp.result.Result)
                {
                    // Only the exact culture name "en" triggers this. Each geocode request is
                    // awaited in turn inside the loop, so every tank outside China adds one round
                    // trip.
                    if (App.ResLoader.GetCultureInfo().Name == "en")
                    {
                        double lat = 0, lng = 0;
                        if (GlobalHelperEx.ParseGpsLocation(tk.gpsLocation, ref lng, ref lat))
                        {
                            NorvaTra.Utility.GeoPoint point = new NorvaTra.Utility.GeoPoint() { lat = lat, lng = lng };
                            var inChina = Earth.IsInsideChina(point);
                            if (!inChina)
                            {
                                // The address is replaced only when the lookup returns a non-empty
                                // string.
                                string addr = await GlobalContent.Current.trackClient.GetGoogleAddressByGPS(lng, lat);
                                if (!string.IsNullOrEmpty(addr))
                                {
                                    tk.gpsAddrFull = addr;
                                }
                            }
                        }


                    }

                    _tanks.Add(tk);
                }
                // Integer division plus one: TotalCount 31 with size 15 gives 31 / 15 + 1 = 3
                // pages.
                this.curTotalPageCount = resp.result.TotalCount / this.curPageSize + 1;
                // Shows the number of tanks loaded so far next to the server's total.
                GlobalHelper.ShowToast(string.Format(App.ResLoader["app_pagetabtanklist_total_found"].Value, this._tanks.Count, resp.result.TotalCount));
            }
            else
            {
                // Undoes the pre-increment from LoadNextPage so the failed page is requested again
                // next time.
                this.curPageIndex = pageIndex - 1;
                // Uses the English message when the culture is "en", otherwise the default one.
                GlobalHelper.ShowToast(App.ResLoader.GetCultureInfo().Name == "en" ? resp.message_en : resp.message);
            }
            IsRefreshing = false;
        }


        /// <summary>
        /// async void for the Command, doing the same work as RefreshData. curTotalPageCount is 1
        /// until the response arrives, so a LoadNextPage call during this load only shows the
        /// last-page toast.
        /// </summary>
        protected async void _RefreshData()
        {
            curPageIndex = 1;
            curPageSize = 15;
            curTotalPageCount = 1;
            _tanks.Clear();
            await LoadSpecialPage(curPageIndex, curPageSize, true);
        }

        public async Task RefreshData()
        {
            curPageIndex = 1;
            curPageSize = 15;
            curTotalPageCount = 1;
            _tanks.Clear();
            await LoadSpecialPage(curPageIndex, curPageSize, true);
        }
    }
}
