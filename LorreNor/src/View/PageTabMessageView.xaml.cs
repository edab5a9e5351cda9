/*
 * Shows a paged message list bound to its own view model, loads data once on first appearance,
 * fetches the next page when the last item appears, and closes as a modal on tap.
 */
using System;
using LorreNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTabMessageView : ContentPage
    {
        PageTabMessageViewModel vm;
        /// <summary>
        /// Stops later appearances from reloading the list.
        /// </summary>
        bool bFirstLoaded = false;

        public string IconFontName { get; set; } = "";
        public string SelectedIcon { get; set; } = "";
        public string NormalIcon { get; set; } = "";

        public PageTabMessageView()
        {
            InitializeComponent();
            vm = new PageTabMessageViewModel();
            this.BindingContext = vm;

            bradavanMessages.ItemAppearing += async (sender, e) =>
            {
                // Skips paging during a refresh or on an empty list, which also keeps the
                // last-index lookup in range.
                if (vm.IsRefreshing || vm.Messages.Count == 0) return;
                if (e.Item == (object)vm.Messages[vm.Messages.Count - 1])
                {
                    await vm.LoadNextPage();
                }
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (bFirstLoaded == false)
            {
                bFirstLoaded = true;
                await vm.RefreshData();
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
