/*
 * Loads one report over a date range, filtered by class, liquid medium and address, and publishes
 * the rows for binding. RefreshCommand runs _RefreshData, which awaits LoadSpecialData.
 * LoadSpecialData first rejects an empty or reversed range and then passes the range to
 * InitColumnsAction. It builds the filter arguments from the first tag of each list, shows a
 * loading dialog around the report client call, and replaces Items only on an OK response.
 * IsRefreshing is reset on every exit path of that method that does not throw.
 */
using NorvaTra.Entities;
using Plugin.XControlLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace LorreNor.ViewModel.Report
{
    public class DlgReport3ViewModel : BaseViewModel
    {
        protected bool _isRefreshing;
        bool _showExpandSearchCondition = false;
        protected List<Report3Item> _items;
        /// <summary>
        /// The default range runs from six months before construction up to construction time.
        /// </summary>
        private DateTime _occurDateBegin = DateTime.Now.AddMonths(-6);
        private DateTime _occurDateEnd = DateTime.Now;
        BindingList<Plugin.XControlLib.UI.TagItem> _nodeTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _liquidMediumTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _addressTagFilter;
        public bool ShowExpandSearchCondition
        {
            get { return _showExpandSearchCondition; }
            set { SetObservableProperty(ref _showExpandSearchCondition, value); }
        }

        /// <summary>
        /// A public field rather than a property. When set, it receives the begin and end dates
        /// before each query, and only after the range check passes.
        /// </summary>
        public Action<DateTime,DateTime> InitColumnsAction;

        public List<Report3Item> Items
        {
            get { return _items; }
            set { SetObservableProperty(ref _items, value); }
        }
        /// <summary>
        /// An auto-property that raises no change notification.
        /// </summary>
        public Report3Item SelectedTeam
        {
            get;set;
        }
        public DateTime OccurDateBegin
        {
            get { return _occurDateBegin; }
            set
            {
                SetObservableProperty(ref _occurDateBegin, value);
            }
        }
        public DateTime OccurDateEnd
        {
            get { return _occurDateEnd; }
            set { SetObservableProperty(ref _occurDateEnd, value); }
        }
        public BindingList<Plugin.XControlLib.UI.TagItem> NodeTagFilter
        {
            get { return _nodeTagFilter; }
            set { SetObservableProperty(ref _nodeTagFilter, value); }
        }
        public BindingList<Plugin.XControlLib.UI.TagItem> LiquidMediumTagFilter
        {
            get { return _liquidMediumTagFilter; }
            set { SetObservableProperty(ref _liquidMediumTagFilter, value); }
        }
        public BindingList<Plugin.XControlLib.UI.TagItem> AddressTagFilter
        {
            get { return _addressTagFilter; }
            set { SetObservableProperty(ref _addressTagFilter, value); }
        }
        public DlgReport3ViewModel()
        {
            _items = new List<Report3Item>();
            _addressTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _liquidMediumTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _nodeTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();

            RefreshCommand = new Xamarin.Forms.Command(_RefreshData);
            // Flips the expanded-search flag on each run.
            ShowMoreCondition = new Xamarin.Forms.Command(() => { ShowExpandSearchCondition = !_showExpandSearchCondition; });
        }
        /// <summary>
        /// Async void, so the command does not await the load. Exceptions escaping LoadSpecialData
        /// outside its try block surface on the calling synchronization context.
        /// </summary>
        protected async void _RefreshData()
        {
            // Empties the current list object in place.
            _items.Clear();
            await LoadSpecialData();

        }
        
        async Task LoadSpecialData()
        {
            IsRefreshing = true;
            _items.Clear();
            // An end on or before the begin stops the load at once, with no callback, loading
            // dialog or service call, and leaves the list empty. Example: begin and end both set
            // to the same moment return here.
            if (_occurDateEnd <= _occurDateBegin)
            {
                IsRefreshing = false;
                return;
            }
            // The callback runs before the query starts, so it runs even if the query later fails.
            if (InitColumnsAction != null)
            {
                InitColumnsAction(_occurDateBegin,_occurDateEnd);
            }
           
            // The first class tag's UUID replaces the user's class ID. It must be numeric, or
            // Int32.Parse throws.
            int classId = GlobalContent.Current.CurrentUser.UserClassID;
            if (_nodeTagFilter.Count > 0)
            {
                classId = Int32.Parse(_nodeTagFilter[0].UUID);
            }
            // -1 is sent when no medium tag is chosen. Otherwise the UUID must parse as an
            // integer.
            int liquidMedium = -1;
            if (_liquidMediumTagFilter.Count > 0)
            {
                liquidMedium = Int32.Parse(_liquidMediumTagFilter[0].UUID);
            }
            // The tag's UUID fills the deepest address level, and Extra supplies its parents by
            // commas, nearest first. Example: UUID "45" with Extra "12,3" gives level3 45, level2
            // 12 and level1 3. Three or more parts set nothing.
            AddressItem addr = new AddressItem();
            if (_addressTagFilter.Count > 0)
            {
                var tag = _addressTagFilter[0];
                string[] strs = tag.Extra.Split(',');
                // An empty Extra splits into one empty part, so this emptiness test has to come
                // before the one-part branch.
                if (strs.Length == 0 || string.IsNullOrEmpty(tag.Extra))
                {
                    addr.addrUnitLevel1 = tag.UUID;
                }
                else if (strs.Length == 1)
                {
                    addr.addrUnitLevel2 = tag.UUID;
                    addr.addrUnitLevel1 = strs[0];
                }
                else if (strs.Length == 2)
                {
                    addr.addrUnitLevel3 = tag.UUID;
                    addr.addrUnitLevel2 = strs[0];
                    addr.addrUnitLevel1 = strs[1];
                }
            }
            // The label is looked up on each load and therefore follows the loader's current
            // culture.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(App.ResLoader["app_public_searching"].Value);
            NorvaTra.Query.ResponseMessage<NorvaTra.Query.PageResult<Report3Item>> result = null;
            // A failed call leaves result null, so the loading dialog still hides and
            // IsRefreshing is reset below.
            try
            {
                result = await GlobalContent.Current.reportClient.getReport3_new(GlobalContent.Current.Token, classId, liquidMedium, addr,_occurDateBegin,_occurDateEnd);
            }
            catch (Exception ex)
            {
                Console.WriteLine("getReport3_new exception: " + ex.ToString());
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // Items changes only on an OK response. Otherwise the emptied list stays bound.
            if (result != null && result.IsOk())
            {
                this.Items = result.result.Result;
            }
            IsRefreshing = false;

        }
        public System.Windows.Input.ICommand RefreshCommand { get; set; }
        public System.Windows.Input.ICommand ShowMoreCondition { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even for an unchanged value.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }
    }
}
