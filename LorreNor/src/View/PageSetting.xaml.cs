/*
 * Code-behind for a settings page: it creates and binds its view model and colours the navigation
 * bar, then handles taps to change the password, show a cache-cleaning toast, check for a new
 * version, quit, or switch language. Quitting and switching language share one confirmation dialog
 * and one exit sequence: log out, pop this page, then return to login. The language switch first
 * toggles the resource culture between "en" and "zh" and stores the choice.
 */
using Plugin.XControlLib.Helper;
using Plugin.XControlLib.Interface;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorreNor.ViewModel;
using System.Globalization;
using static LorreNor.Resx.ResourceLoader;

namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSetting : ContentPage
    {
        private PageSettingViewModel vm;
        private string cacheFolder;
        private long lCacheSize = 0;
        public PageSetting()
        {
            Environment.SpecialFolder folder = Environment.SpecialFolder.Resources;
            string folderpath = Environment.GetFolderPath(folder);
            cacheFolder = Path.Combine(folderpath, "Caches");
            var mediaService = DependencyService.Get<IMediaService>();

            // The cast throws InvalidCastException if the app's MainPage is not a NavigationPage.
            var mainPage = (NavigationPage)App.Current.MainPage;
            mainPage.BarBackgroundColor = Color.FromHex("#0251c0");
            mainPage.BarTextColor = Color.White;
            // The view model is set as BindingContext before InitializeComponent, so the XAML
            // bindings resolve against it as soon as they are created.
            vm = new PageSettingViewModel();
            this.BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            GlobalHelperEx.AddOperation($"PageSetting::OnAppearing()");
            base.OnAppearing();
            // Converts the byte count to megabytes with two decimals in the current culture's
            // format; for example, 5242880 bytes becomes "5.00MB".
            lblSpaceInfo.Text = String.Format("{0:N2}MB", lCacheSize / 1024.0 / 1024.0);
        }
        async void OnTappedChangePassword(object sender, EventArgs e)
        {
            var changePasswordPage = new PageSetting_ChangePwd();
            await this.Navigation.PushAsync(changePasswordPage);
        }
        async void OnTappedClearCache(object sender, EventArgs e)
        {
            GlobalHelper.ShowToast(App.ResLoader["app_setting_cleaning_cache"].Value);
        }
        async void OnTappedCheckVersion(object sender, EventArgs e)
        {
            await App.CheckVersionUpdate();
            // Copies the remote version fetched by the awaited check into the view model, so the
            // page can bind to it.
            vm.RemoteVersion = GlobalContent.Current.RemoteVer;
        }
        /// <summary>
        /// Returns a Task rather than void so that Quit_Clicked can await it.
        /// </summary>
        private async Task btnQuit_Clicked(object sender, EventArgs e)
        {
            bool isOk = await DisplayAlert(App.ResLoader["app_setting_quit_now_title"].Value,
                   App.ResLoader["app_setting_quit_confirm"].Value,
                   App.ResLoader["app_public_yes"].Value,
                   App.ResLoader["app_public_no"].Value);
            if (!isOk)
            {
                return;
            }
            else
            {
                App.Logout();
                await Navigation.PopAsync();  //若不加此句，再次进入系统时设置界面文本无翻译
                await App.ReturnToLogin();
            }

        }

        private async void Quit_Clicked(object sender, EventArgs e)
        {
            await btnQuit_Clicked(sender, e);
        }

        private async void SwitchLanguage_Clicked(object sender, EventArgs e)
        {
            // Uses the same title and question as quitting, because switching language also logs
            // the user out.
            bool isOk = await DisplayAlert(App.ResLoader["app_setting_quit_now_title"].Value,
                  App.ResLoader["app_setting_quit_confirm"].Value,
                  App.ResLoader["app_public_yes"].Value,
                  App.ResLoader["app_public_no"].Value);
            if(!isOk)
            {
                return;
            }
            else
            {
                //中英文随时切换
                if (App.ResLoader.GetCultureInfo().Name=="en")
                {
                    App.ResLoader.SetCultureInfo(new CultureInfo("zh"));
                    // Saves the choice under "CurLanguage" so it persists after the logout below.
                    App.AppSettings.AddOrUpdateValue("CurLanguage", "zh");
                }
                else
                {
                    App.ResLoader.SetCultureInfo(new CultureInfo("en"));
                    App.AppSettings.AddOrUpdateValue("CurLanguage", "en");
                }             
                
                App.Logout();
                await Navigation.PopAsync();  //若不加此句，再次进入系统时设置界面文本无翻译
                await App.ReturnToLogin();
            }
        }
    }
}
