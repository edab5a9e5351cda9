/*
 * Loads warning messages in pages of 50, filtered by Keyword and the FromDate–ToDate range.
 * RefreshCommand (through QueryMessage) and RefreshData both clear Messages, reset the paging
 * fields and load the first page. LoadNextPage appends the following page until a page shorter
 * than the page size marks the end. The paging fields are shared state between these methods and
 * LoadSpecialPage.
 */
using System;
using Plugin.XControlLib;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Plugin.XControlLib.UI;
using System.Windows.Input;
using Xamarin.Forms;
using NorvaTra.Query;
using NorvaTra.Entities;
using Plugin.XControlLib.Helper;

namespace LorreNor.ViewModel
{
    class PageTabMessageViewModel : BaseViewModel
    {
        private string _keyword;

        private DateTime _fromDate;

        private DateTime _toDate;

        public string Keyword { get { return _keyword; } set { SetObservableProperty(ref _keyword, value); } }

        public DateTime FromDate { get { return _fromDate; } set { SetObservableProperty(ref _fromDate, value); } }
        public DateTime ToDate { get { return _toDate; } set { SetObservableProperty(ref _toDate, value); } }



        public ICommand RefreshCommand { get; set; }

        protected bool _isRefreshing;
        public bool IsRefreshing { get { return _isRefreshing; } set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); } }

        protected ObservableCollection<WarningItemViewModel> _messages;
        public ObservableCollection<WarningItemViewModel> Messages { get { return _messages; } set { SetObservableProperty(ref _messages, value); } }


        public PageTabMessageViewModel()
        {
            _messages = new ObservableCollection<WarningItemViewModel>();
            // The default range covers the 24 hours up to construction time.
            this.FromDate = DateTime.Now.AddDays(-1);
            this.ToDate = DateTime.Now;
            RefreshCommand = new Command(() => QueryMessage());
        }

        /// <summary>
        /// curPageIndex counts pages already appended. curLoadedFinished becomes true once a short
        /// page arrives, and LoadNextPage then only shows a toast.
        /// </summary>
        private int curPageIndex = 1;
        private int curPageSize = 50 ;
        private int curTotalPageCount = 1;
        private bool curLoadedFinished = false;
        public async Task LoadNextPage()
        {
            if (this.curLoadedFinished)
            {
                GlobalHelper.ShowToast(App.ResLoader["app_public_cur_lastpage"].Value);
                return;
            }
            // The index advances only if items were actually added. After a failed or empty
            // response, the next call asks for the same page again.
            int oldCount = this.Messages.Count;
            await LoadSpecialPage(this.curPageIndex + 1, this.curPageSize, false);
            if (this.Messages.Count > oldCount)
            {
                this.curPageIndex++;
            }

        }


        private async Task LoadSpecialPage(int pageIndex, int pageSize, bool clean)
        {
            DateTime? fromDate = null ;
            DateTime? toDate = null;
            // DateTime.MinValue counts as unset and is sent as null, so that end of the range is
            // not filtered.
            if (this.FromDate != DateTime.MinValue) fromDate = this.FromDate ;
            if (this.ToDate != DateTime.MinValue) toDate = this.ToDate;

            // For example, page 3 with size 50 skips 100 items.
            int skip = pageSize * (pageIndex - 1);
            if (pageIndex > 1)
            {
                GlobalHelper.ShowToast(string.Format(App.ResLoader["app_pagetabtanklist_query_page"].Value, pageIndex));
            }
            var resp = await GlobalContent.Current.userClient.GetWarningItems(GlobalContent.Current.Token, pageSize, skip, this.Keyword, fromDate, toDate, null);
            // On a failed response, no items are added and the paging flags keep their previous
            // values.
            if (resp.IsOk() && resp.result != null)
            {
                if (resp.result.Count > 0)
                {
                    foreach (WarningItem tk in resp.result)
                    {
                        WarningItemViewModel model = new WarningItemViewModel();
                        model.Message = tk;
                        this.Messages.Add(model);

                    }
                    GlobalHelper.ShowToast(string.Format(App.ResLoader[  "app_public_find_items" ].Value, resp.result.Count));
                }
                // For example, pages of 50, 50 and 20 leave 120 messages, giving (120 + 49) / 50 =
                // 3 total pages, and loading is marked finished.
                if (resp.result.Count < this.curPageSize)
                {
                    this.curTotalPageCount = (this.Messages.Count + this.curPageSize - 1) / this.curPageSize;
                    this.curLoadedFinished = true;
                }
                else
                {
                    // A full page is taken to mean more may follow, so the count grows by one and
                    // loading stays open.
                    this.curTotalPageCount += 1;
                    this.curLoadedFinished = false ;
                }


            }
        }



        public async Task RefreshData()
        {
            this.IsRefreshing = true;
            Messages.Clear();
            this.curPageIndex = 1;
            this.curLoadedFinished = false;
            await LoadSpecialPage(this.curPageIndex, this.curPageSize, true);
            this.IsRefreshing = false;
        }




        /// <summary>
        /// async void so it can run from the Command. It does the same work as RefreshData.
        /// </summary>
        private async void QueryMessage()
        {
            this.IsRefreshing = true;
            Messages.Clear();
            this.curPageIndex = 1;
            this.curLoadedFinished = false;
            await LoadSpecialPage(this.curPageIndex, this.curPageSize, true);
            this.IsRefreshing = false;
        }
    }
}
