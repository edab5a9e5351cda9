/*
 * Loads one report filtered by class, liquid medium and address, with no date argument, and
 * publishes the rows for binding. RefreshCommand runs _RefreshData, which awaits LoadSpecialData.
 * LoadSpecialData builds the arguments from the first tag of each filter list, shows a loading
 * dialog around the report client call, and swaps in the new rows only on an OK response.
 * IsRefreshing brackets the whole load.
 */
using NorvaTra.Entities;
using Plugin.XControlLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace LorreNor.ViewModel.Report
{
    public class DlgReport2ViewModel : BaseViewModel
    {
        protected bool _isRefreshing;
        bool _showExpandSearchCondition = false;
        protected List<Report2Item> _items;
        /// <summary>
        /// Only element 0 of each filter list is used when a query is built.
        /// </summary>
        BindingList<Plugin.XControlLib.UI.TagItem> _nodeTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _liquidMediumTagFilter;
        BindingList<Plugin.XControlLib.UI.TagItem> _addressTagFilter;
        public bool ShowExpandSearchCondition
        {
            get { return _showExpandSearchCondition; }
            set { SetObservableProperty(ref _showExpandSearchCondition, value); }
        }

        public List<Report2Item> Items
        {
            get { return _items; }
            set { SetObservableProperty(ref _items, value); }
        }
        /// <summary>
        /// A plain auto-property with no change notification.
        /// </summary>
        public Report2Item SelectedTeam
        {
            get;set;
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
        public DlgReport2ViewModel()
        {
            _items = new List<Report2Item>();
            _addressTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _liquidMediumTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();
            _nodeTagFilter = new BindingList<Plugin.XControlLib.UI.TagItem>();

            RefreshCommand = new Xamarin.Forms.Command(_RefreshData);
            // Toggles the expanded-search flag on each run.
            ShowMoreCondition = new Xamarin.Forms.Command(() => { ShowExpandSearchCondition = !_showExpandSearchCondition; });
        }
        /// <summary>
        /// An async void handler: the command does not wait for the load. Exceptions thrown before
        /// the guarded call, such as a failed parse, surface on the calling synchronization
        /// context.
        /// </summary>
        protected async void _RefreshData()
        {
            _items.Clear();
            await LoadSpecialData();

        }
        
        async Task LoadSpecialData()
        {
            IsRefreshing = true;
            // Clearing mutates the bound list object itself rather than assigning a new one.
            _items.Clear();
            // The first class tag's UUID replaces the user's class ID. It must be numeric, or
            // Int32.Parse throws.
            int classId = GlobalContent.Current.CurrentUser.UserClassID;
            if (_nodeTagFilter.Count > 0)
            {
                classId = Int32.Parse(_nodeTagFilter[0].UUID);
            }
            // -1 means no medium tag was chosen. Otherwise the tag's UUID is parsed as an integer
            // and must be numeric.
            int liquidMedium = -1;
            if (_liquidMediumTagFilter.Count > 0)
            {
                liquidMedium = Int32.Parse(_liquidMediumTagFilter[0].UUID);
            }
            // The tag's UUID is the deepest address unit, and Extra lists its parents by commas,
            // nearest first. Example: UUID "7" with Extra "5" gives level2 7 and level1 5. More
            // than two parts leave every level unset.
            AddressItem addr = new AddressItem();
            if (_addressTagFilter.Count > 0)
            {
                var tag = _addressTagFilter[0];
                string[] strs = tag.Extra.Split(',');
                // Splitting an empty Extra yields one empty part, so this test must precede the
                // one-part branch to keep the UUID at level 1.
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
            // The label is read through the loader at call time and follows whatever culture is
            // current.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(App.ResLoader["app_public_searching"].Value);
            NorvaTra.Query.ResponseMessage<NorvaTra.Query.PageResult<Report2Item>> result = null;
            // A failed call leaves result null, so the loading dialog still hides and
            // IsRefreshing is reset below.
            try
            {
                result = await GlobalContent.Current.reportClient.getReport2_new(GlobalContent.Current.Token, classId, liquidMedium, addr);
            }
            catch (Exception ex)
            {
                Console.WriteLine("getReport2_new exception: " + ex.ToString());
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // Any other outcome keeps the emptied list in Items.
            if (result != null && result.IsOk())
            {
                this.Items = result.result.Result;
            }
            IsRefreshing = false;

        }
        public System.Windows.Input.ICommand RefreshCommand { get; set; }
        public System.Windows.Input.ICommand ShowMoreCondition { get; set; }

        /// <summary>
        /// The setter notifies on every assignment, without comparing values.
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
