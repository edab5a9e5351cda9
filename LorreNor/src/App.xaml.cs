/*
 * Starts the application. loadFirst applies the saved language and starts a background sign-in
 * with the saved user name and password. The App constructor then polls the shared loginState
 * until that sign-in settles, and only then chooses between the tabbed home page and the login
 * page. After a successful sign-in, the home view model's data and the TankManager class list are
 * loaded into static fields. The REST client gets a callback that signs in again with the saved
 * credentials when the token expires. A version check compares the server's app version parameter
 * with the local one and offers a download link.
 */
using NorvaTra.Entities;
using NorvaTra.Query;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.XControlLib;
using Plugin.XControlLib.Helper;
using LorreNor.Interface;
using LorreNor.Model;
using LorreNor.View;
using LorreNor.Resx;
using LorreNor.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using RestSharp;
using Plugin.XControlLib.Interface;
using Acr.UserDialogs;

using Xamarin.Forms.DataGrid;

namespace LorreNor
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared between the background task started by loadFirst and the App constructor, which
        /// polls it. The task moves it through BackgroundLogining, IndexReportLoading and
        /// IndexReportLoaded, or sets it to BackgroundLoginFailed.
        /// </summary>
        public static LoginState loginState = LoginState.Unknown;

        /// <summary>
        /// Last message passed to showUpdateMessage.
        /// </summary>
        public static String loginMsg = "";

        /// <summary>
        /// Created by loadFirst. CheckVersionUpdate reads localized strings from it, so loadFirst
        /// must run before that check.
        /// </summary>
        public static ResourceLoader ResLoader = null;

        public static PageTabHomeViewModel  vmHomeViewModel;

        private ContentPage pageEmpty;

        /// <summary>
        /// Stays true until the first version check whose parameter request succeeds with a
        /// non-empty result. While it is true, the checking and already-up-to-date toasts are
        /// suppressed.
        /// </summary>
        static bool firstVersionCheck = true;

        /// <summary>
        /// Filled only when the TankManager class request succeeds. Logout empties the list but
        /// keeps the instance.
        /// </summary>
        public static List<NorvaTra.Entities.UserClassSimple> arrayTankManageUserClasses;

        public static Action UpdateHomeUIModelAction;

        public static Action<String> ShowUpdateMessageAction;

        public static bool IsLoggedIn { get; set; }

        /// <summary>
        /// Registered with the REST client as its token-expired callback. It returns the token held
        /// after signing in again, or null when the settings store is missing or either credential
        /// is empty.
        /// </summary>
        private async Task<String> OnTokenExpiredDelegate()
        {
            if (null != AppSettings)
            {
                String loginName = AppSettings.GetValueOrDefault("UserName", string.Empty);
                String password = AppSettings.GetValueOrDefault("Password", string.Empty);
                // Either login outcome sets this event. The wait below is capped at 15000 ms (1000
                // * 15), so a sign-in that raises neither event still lets the callback return.
                ManualResetEvent myEvent = new ManualResetEvent(false);
                if (!String.IsNullOrEmpty(loginName) && !String.IsNullOrEmpty(password))
                {
                    LoginViewModel vm = new LoginViewModel
                    {
                        LoginName = loginName,
                        Password = password
                    };
                    vm.LoginSuccess += () =>
                    {
                        myEvent.Set();                                                
                    };
                    vm.LoginFailed += () =>
                    {
                        myEvent.Set();
                    };
                    vm.DisplayInvalidPrompt += (msg)=>{
                        Plugin.XControlLib.Helper.GlobalHelper.ShowToast(msg);
                    };
                    // Blanking the token first keeps the expired token from being handed back if
                    // the sign-in does not replace it.
                    GlobalContent.Current.CleanToken();
                    await vm.OnSubmitAsync();
                    myEvent.WaitOne(1000 * 15);
                    return GlobalContent.Current.Token;
                }
            }
            return null;
        }

        /// <summary>
        /// Also keeps the message in loginMsg, so it is still recorded when no
        /// ShowUpdateMessageAction is attached.
        /// </summary>
        static void showUpdateMessage(String msg)
        {
            loginMsg = msg;
            Console.WriteLine(msg);
            if (null != ShowUpdateMessageAction)
            {
                  ShowUpdateMessageAction(msg);  
            }
        }

        /// <summary>
        /// Must be called before the App constructor. Without that call, loginState stays Unknown
        /// and the constructor does not wait for a background sign-in.
        /// </summary>
        public static void loadFirst()
        {
            ResLoader = new ResourceLoader(AppResources.ResourceManager);
            String langName = AppSettings.GetValueOrDefault("CurLanguage", String.Empty);
            if (!String.IsNullOrEmpty(langName))
            {
                ResLoader.SetCultureInfo(new CultureInfo(langName));
            }
            // Set before the task starts, so that App() waits for the sign-in with the saved password.
            if (loginState != LoginState.LoginOk && !String.IsNullOrEmpty(AppSettings.GetValueOrDefault("Password", string.Empty)))
                loginState = LoginState.BackgroundLogining;
              
            Task.Run(async () =>
            {
                // Created on every run, whether or not credentials are saved.
                vmHomeViewModel = new PageTabHomeViewModel();
                // Copies the delegate held at this moment, so a later assignment to
                // ShowUpdateMessageAction does not reach the view model.
                vmHomeViewModel.ShowMessageAction = ShowUpdateMessageAction;
                vmHomeViewModel.Tags = new System.ComponentModel.BindingList<Plugin.XControlLib.UI.TagItem>();
                vmHomeViewModel.Tags.Add(new Plugin.XControlLib.UI.TagItem
                {
                    UUID = "123",
                    Title = "第一标签!"
                });
                if (null != AppSettings)
                {
                    String loginName = AppSettings.GetValueOrDefault("UserName", string.Empty);
                    String password = AppSettings.GetValueOrDefault("Password", string.Empty);
                    // Both values must be present; if either is missing, loginState becomes
                    // BackgroundLoginFailed.
                    if (!String.IsNullOrEmpty(loginName) && !String.IsNullOrEmpty(password))
                    {
                        // When a sign-in has already succeeded, logging in again is skipped and
                        // the task goes straight to loading the index report and the class list.
                        if (loginState == LoginState.LoginOk)
                        {
                            loginState = LoginState.IndexReportLoading;
                            await vmHomeViewModel.RefreshData();
                            // After the awaited refresh inside Task.Run, this callback runs on a
                            // thread-pool thread, not the UI thread.
                            if (null != UpdateHomeUIModelAction)
                            {
                                UpdateHomeUIModelAction();
                            }
                            loginState = LoginState.IndexReportLoaded;

                            ResponseMessage<List<UserClassSimple>> rm = await GlobalContent.Current.userClient.GetPopedomClassListSimple("TankManager"); 
                            if (rm.IsOk())
                            {
                                arrayTankManageUserClasses = rm.result;
                            }
                        }
                        else // 用原来帐户密码登陆
                        {
                            loginState = LoginState.BackgroundLogining;
                            LoginViewModel vm = new LoginViewModel
                            {
                                LoginName = loginName,
                                Password = password
                            };
                            // The success handler repeats the LoginOk path. Setting
                            // IndexReportLoading ends the constructor's polling loop before the
                            // home data has finished loading.
                            vm.LoginSuccess += async () =>
                              {
                                  loginState = LoginState.IndexReportLoading;
                                  await vmHomeViewModel.RefreshData();
                                  if (null != UpdateHomeUIModelAction)
                                  {
                                           UpdateHomeUIModelAction();
                                  }
                                  loginState = LoginState.IndexReportLoaded;
                                  ResponseMessage<List<UserClassSimple>> rm = await GlobalContent.Current.userClient.GetPopedomClassListSimple("TankManager");
                                  if (rm.IsOk())
                                  {
                                      arrayTankManageUserClasses = rm.result;
                                  }
                              };
                            // Failure also ends the constructor's wait. BackgroundLoginFailed is
                            // then checked against the enum comparison in the constructor to pick
                            // the start page.
                            vm.LoginFailed += () =>
                              {
                                  loginState = LoginState.BackgroundLoginFailed;
                              };                            

                            await vm.OnSubmitAsync();
                        }
                    }
                    else
                    {
                        loginState = LoginState.BackgroundLoginFailed;
                    }
                }
            });
        }

        public App()
        {
            InitializeComponent();

            DataGridComponent.Init();

            // The token-expired callback is wired before any page is built, so requests made
            // during startup can already sign in again.
            GlobalContent.Current.restClient.SetTokenExpairedDelegate(this.OnTokenExpiredDelegate);

            // The version check runs alongside the sign-in wait below and does not block the
            // constructor.
            Task.Run(async () =>
            {
                 await CheckVersionUpdate();
            });

            IAliPushInterface pushInterface = DependencyService.Get<IAliPushInterface>();
            pushInterface.Init();

            if (null != AppSettings)
            {
                String loginName = AppSettings.GetValueOrDefault("UserName", string.Empty);
                String password = AppSettings.GetValueOrDefault("Password", string.Empty);
              
                if (!String.IsNullOrEmpty(loginName) && !String.IsNullOrEmpty(password))
                {
                    // Blocks the constructing thread in 500 ms steps until the background sign-in
                    // leaves BackgroundLogining. That happens when it succeeds
                    // (IndexReportLoading) or fails (BackgroundLoginFailed).
                    while (loginState == LoginState.BackgroundLogining)
                    {
                        System.Threading.Thread.Sleep(500);
                        Console.WriteLine("waiting login ...");
                    }

                    // Relies on the numeric order of LoginState. The tab container is shown for
                    // any state whose value is at or above LoginFailed, and the login page is
                    // shown otherwise.
                    if ((int)loginState >= (int)LoginState.LoginFailed)
                    {
                        // 为了苹果会员APNS使用
                        pushInterface.BindAccount(loginName);
                        
                        PageTabContainer pt = new PageTabContainer
                        {
                            BarBackgroundColor = Color.White,
                            BarTextColor = Color.FromHex("#8c8c8c"),
                        };
                        MainPage = new NavigationPage(pt);


                        // Returning here skips the fallback below that assigns the login page.
                        return;
                    }
                }
             }
             // Reached when there is no settings store, when either credential is missing, or when
             // the state is below LoginFailed.
             MainPage = new NavigationPage(new LoginPage());
        }

        protected override void OnStart()
        {
        }

        public static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Keeps the saved user name but removes the password. On the next start, loadFirst marks
        /// the background login as failed and the constructor shows the login page.
        /// </summary>
        public static void Logout()
        {
            // Exceptions raised during the cleanup are logged and not rethrown.
            try
            {
                loginState = LoginState.Unknown;
                IsLoggedIn = false;
                if (null != arrayTankManageUserClasses)
                {
                    arrayTankManageUserClasses.Clear();
                }
                if (null != vmHomeViewModel)
                {
                    vmHomeViewModel.Reset();
                }
                if (null != CrossSettings.Current)
                {
                    // RunningData is overwritten with an empty string rather than removed.
                    CrossSettings.Current.AddOrUpdateValue("RunningData", string.Empty);
                }
                if (null != AppSettings)
                {
                    AppSettings.Remove("Password");
                }
            }
            catch (Exception e)
            {
                 Console.WriteLine("App.Logout exception: " + e.ToString());
            }
        }

        /// <summary>
        /// 退出到LOGIN页面
        /// </summary>
        /// <returns></returns>
        public static async Task ReturnToLogin()
        {
            // Login页面插入当前运行界面
            var old = Application.Current.MainPage.Navigation.NavigationStack[0];
            // The login page is inserted beneath the first page of the stack, and the top page is
            // then popped. When the stack held one page, this leaves the login page as its only
            // page.
            LoginPage pagLogin = new LoginPage();
            Application.Current.MainPage.Navigation.InsertPageBefore(pagLogin, old);
            await Application.Current.MainPage.Navigation.PopAsync();
         }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        /// <summary>
        /// Gets the local version through IAppVersion and compares it with the first group of the
        /// server's APP_VERSION parameters.
        /// </summary>
        public static async Task CheckVersionUpdate() 
        {
            // can find in AndroidManifest.xlm <manifest android:versionCode="25" android:versionName="1.0.20">
            string v = DependencyService.Get<IAppVersion>().GetVersion();
            int b = DependencyService.Get<IAppVersion>().GetBuild();
            // The first check at startup stays quiet; later calls report progress with toasts.
            if (!firstVersionCheck)
            {
                Plugin.XControlLib.Helper.GlobalHelper.ShowToast(ResLoader["app_versionchk_checking"].Value);
            }

            String strCode = "VALTETRO_APP_DROID";
            String strAppUrl = "VALTETRO_APP_DROID_URL";
            String app_url =  "https://downloads.example/android";

            // On iOS the parameter codes and the default download address are replaced; every
            // other platform keeps the Android values.
            if (Device.RuntimePlatform == Device.iOS)
            {
                app_url = "https://downloads.example/ios";
                strCode = "VALTETRO_APP_IOS";
                strAppUrl = "VALTETRO_APP_IOS_URL";
            }

            ResponseMessage<List<ParItemGroup>> rm = await GlobalContent.Current.sysClient.GetParList("APP_VERSION");
            // If the request fails or returns an empty list, nothing is shown and
            // firstVersionCheck stays true, so the next check is also silent.
            if (rm.IsOk() && rm.result.Count > 0)
            {
                 var versionItem = rm.result[0].GetParItemByCode(strCode);
                 if (null != versionItem)
                 {
                    String strRemoteVersion = versionItem.specialValue1;
                    String strRemoteBuild = versionItem.specialValue2;
                    GlobalContent.Current.RemoteVer = strRemoteVersion;
                    GlobalContent.Current.CurrentVer = v;
                    // GlobalHelper.GetVersionNum turns both version strings into integers. An
                    // update is offered only when the remote number is strictly greater than the
                    // local one.
                    int remoteVersion = GlobalHelper.GetVersionNum(strRemoteVersion);
                    int localVersion = GlobalHelper.GetVersionNum(v);
                    if (remoteVersion > localVersion)
                    {   
                        // When the server supplies a URL item, it overrides the built-in platform
                        // address.
                        ParItem urlItem = rm.result[0].GetParItemByCode(strAppUrl);
                        if (null != urlItem)
                        {
                            app_url = urlItem.innerValue;
                        }
                        GlobalContent.Current.CanUpdate = true;
                        // The dialog is not awaited; the download address opens only when the user
                        // confirms.
                        UserDialogs.Instance.Confirm( new ConfirmConfig
                        {
                            Title =  ResLoader["app_versionchk_find_new"].Value,
                            Message = string.Format( ResLoader["app_versionchk_upgrade_now"].Value, strRemoteVersion), // "发现新版本，是否现在马上更新?",
                            OkText = ResLoader["app_public_yes"].Value, // "是",
                            CancelText = ResLoader["app_public_no"].Value,
                            OnAction = (e) =>
                            {
                                if (e)
                                {
                                    Device.OpenUri(new Uri(app_url));
                                }
                            } //  "否"
                        });
                    }
                    else
                    {
                         if (!firstVersionCheck)
                         {
                             Plugin.XControlLib.Helper.GlobalHelper.ShowToast( ResLoader["app_versionchk_already_new"].Value);
                         }
                    }
                } 
                else
                {
                     // This toast appears even on the first check, unlike the checking and
                     // already-up-to-date toasts.
                     UserDialogs.Instance.Toast( ResLoader["app_versionchk_notfound_dict"].Value);
                }
                firstVersionCheck = false;
            } 
        }
    }
}
