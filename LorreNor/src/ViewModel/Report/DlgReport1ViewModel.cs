/*
 * Loads one report by class, liquid medium, address and date, and publishes the rows for binding.
 * RefreshCommand runs _RefreshData, which awaits LoadSpecialData. That method turns the first tag
 * of each filter list into a query argument, shows a loading dialog and calls the report client.
 * It then hides the dialog and replaces Items only when the response is OK. IsRefreshing stays
 * true for the whole load, and a failed call leaves the list empty.
 */
using NorvaTra.Entities;
using Plugin.XControlLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace LorreNor.ViewModel.Report
{
    public class DlgReport1ViewModel : BaseViewModel
    {
        protected bool _isRefreshing;
        bool _showExpandSearchCondition = false;
        protected List<Report1Item> _items;
        /// <summary>
        /// Defaults to one day after the moment of construction and is sent unchanged as the report
        /// date.
        /// </summary>
        DateTime _occurDate = DateTime.Now.AddDays(1);
        /// <summary>
        /// Only the first tag in each of these filter lists is read when a query is built. Later
        /// tags are ignored.
        /// </summary>
        BindingList<Plugin.XControlLib.UI.TagItem> _nodeTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _liquidMediumTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _addressTagFilter;
        public bool ShowExpandSearchCondition
        {
            get { return _showExpandSearchCondition; }
            set { SetObservableProperty(ref _showExpandSearchCondition, value); }
        }

        public List<Report1Item> Items
        {
            get { return _items; }
            set { SetObservableProperty(ref _items, value); }
        }
        /// <summary>
        /// A plain auto-property: setting it raises no change notification.
        /// </summary>
        public Report1Item SelectedTeam
        {
            get;set;
        }
        
        public DateTime OccurDate
        {
            get { return _occurDate; }
            set { SetObservableProperty(ref _occurDate, value); }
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
        public DlgReport1ViewModel()
        {
            _items = new List<Report1Item>();
            _addressTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _liquidMediumTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _nodeTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();

            RefreshCommand = new Xamarin.Forms.Command(_RefreshData);
            // Each run flips the expanded-search flag, so successive runs show and then hide the
            // extra conditions.
            ShowMoreCondition = new Xamarin.Forms.Command(() => { ShowExpandSearchCondition = !_showExpandSearchCondition; });
        }
        /// <summary>
        /// Being async void, it returns to the command at the first await. Anything LoadSpecialData
        /// throws outside its try block surfaces on the calling synchronization context.
        /// </summary>
        protected async void _RefreshData()
        {
            // Empties the existing list object in place rather than replacing it.
            _items.Clear();
            await LoadSpecialData();

        }
        
        async Task LoadSpecialData()
        {
            IsRefreshing = true;
            _items.Clear();
            // The first class tag's UUID replaces the user's class ID. It must be numeric, or
            // Int32.Parse throws.
            int classId = GlobalContent.Current.CurrentUser.UserClassID;
            if (_nodeTagFilter.Count > 0)
            {
                classId = Int32.Parse(_nodeTagFilter[0].UUID);
            }
            // -1 is sent when no medium tag is chosen. Otherwise the tag's UUID must parse as an
            // integer.
            int liquidMedium = -1;
            if (_liquidMediumTagFilter.Count > 0)
            {
                liquidMedium = Int32.Parse(_liquidMediumTagFilter[0].UUID);
            }
            // Extra is read as comma-separated parent units, the first being the next level up,
            // and the tag's own UUID fills the deepest level. Example: UUID "45" with Extra "12,3"
            // gives level3 45, level2 12 and level1 3. Three or more parts set no level, so the
            // address stays empty.
            AddressItem addr = new AddressItem();
            if (_addressTagFilter.Count > 0)
            {
                var tag = _addressTagFilter[0];
                string[] strs = tag.Extra.Split(',');
                // An empty Extra still splits into one empty part. This emptiness test must
                // therefore come before the one-part case, which would otherwise store an empty
                // level 1.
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
            // The loading text is looked up through the loader on each load, so it follows the
            // current culture.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(App.ResLoader["app_public_searching"].Value);
            NorvaTra.Query.ResponseMessage<NorvaTra.Query.PageResult<Report1Item>> result = null;
            // A failed call leaves result null, so the loading dialog still hides and
            // IsRefreshing is reset below.
            try
            {
                result = await GlobalContent.Current.reportClient.getReport1_new(GlobalContent.Current.Token, classId, liquidMedium, addr, _occurDate);
            }
            catch (Exception ex)
            {
                Console.WriteLine("getReport1_new exception: " + ex.ToString());
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // Items is replaced only on an OK response. Otherwise the list emptied above stays
            // bound.
            if (result != null && result.IsOk())
            {
                this.Items = result.result.Result;
            }
            IsRefreshing = false;

        }
        public System.Windows.Input.ICommand RefreshCommand { get; set; }
        public System.Windows.Input.ICommand ShowMoreCondition { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even if the value is the same.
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
