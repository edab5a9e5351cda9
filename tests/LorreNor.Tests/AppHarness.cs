using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using LorreNor.Server;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorreNor.Tests
{
    /// <summary>The backend stand-in, in this process on a free loopback port, over its own copy of data.json.</summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly WebApplication app;

        public ServerFixture()
        {
            Data = DataStore.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
            app = ServerHost.Build(new[] { "--urls", "http://127.0.0.1:0" }, Data);
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First();
        }

        public DataStore Data { get; }

        public string Url { get; }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// One start of the program on the device stand-in, as a new process on a phone would be: a
    /// fresh data folder with the settings that point the app at the server, the app's static
    /// state as a new process has it, then Android's start of the app.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        readonly string dataDir;

        public AndroidDevice.Phone Phone { get; } = new AndroidDevice.Phone();

        AppRun(string dataDir)
        {
            this.dataDir = dataDir;
        }

        public static AppRun Start(ServerFixture server, params (string key, string value)[] settings)
        {
            return Start(server, null, settings);
        }

        /// <summary>Starts the program again on the data folder of an earlier run, as a restart of the app does.</summary>
        public static AppRun Start(ServerFixture server, string dataDir, params (string key, string value)[] settings)
        {
            dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "lorrenor-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ANDROID_DATA", dataDir);
            foreach (var key in new[] { "ApiUri", "WebUri", "BaiduApiUri", "GoogleApiUri" })
                CrossSettings.Current.AddOrUpdateValue(key, server.Url);
            foreach (var (key, value) in settings)
                CrossSettings.Current.AddOrUpdateValue(key, value);
            ResetStatics();
            var run = new AppRun(dataDir);
            run.Phone.Start(typeof(LorreNor.Droid.MainActivity).Assembly);
            return run;
        }

        public string DataDir => dataDir;

        /// <summary>The static state of the app as a new process has it.</summary>
        static void ResetStatics()
        {
            App.loginState = LoginState.Unknown;
            App.ResLoader = null;
            App.vmHomeViewModel = null;
            App.arrayTankManageUserClasses = null;
            App.UpdateHomeUIModelAction = null;
            App.ShowUpdateMessageAction = null;
            App.IsLoggedIn = false;
            typeof(App).GetField("firstVersionCheck", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack)
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(popup);
            GlobalContent.apiUri = CrossSettings.Current.GetValueOrDefault("ApiUri", "");
            GlobalContent.webUri = CrossSettings.Current.GetValueOrDefault("WebUri", "");
        }

        /// <summary>The program's page the user sees, innermost.</summary>
        public Xamarin.Forms.Page Page => Phone.Run(() => AndroidDevice.Phone.ShownPages().LastOrDefault());

        public T WaitForPage<T>() where T : Xamarin.Forms.Page
        {
            Assert.True(Phone.WaitUntil(() => AndroidDevice.Phone.ShownPages().LastOrDefault() is T), $"{typeof(T).Name} is not shown; {Page?.GetType().Name} is");
            return (T)Page;
        }

        /// <summary>Starts the program and signs in on its login page, then waits for the home tab's data.</summary>
        public static AppRun SignedIn(ServerFixture server, string name, string password, params (string key, string value)[] settings)
        {
            var run = Start(server, settings);
            run.SignIn(name, password);
            run.WaitForPage<LorreNor.View.PageTabHome>();
            Assert.True(run.Phone.WaitUntil(() => App.loginState == LoginState.IndexReportLoaded && App.arrayTankManageUserClasses != null));
            return run;
        }

        /// <summary>Types the name and password into the login page and taps its button.</summary>
        public void SignIn(string name, string password)
        {
            var page = WaitForPage<LorreNor.View.LoginPage>();
            Phone.Run(() =>
            {
                page.FindByName<Xamarin.Forms.Entry>("txtLoginName").Text = name;
                page.FindByName<Xamarin.Forms.Entry>("txtPassword").Text = password;
                page.FindByName<Xamarin.Forms.Button>("btnLogin").SendClicked();
            });
        }

        /// <summary>The dialog on top of the screen, once one shows.</summary>
        public Android.App.Dialog WaitForDialog()
        {
            Assert.True(Phone.WaitUntil(() => Android.StandIn.Screen.Dialogs.Any(d => !(d is Android.App.ProgressDialog))), "no dialog shows");
            return Phone.Run(() => Android.StandIn.Screen.Dialogs.Last(d => !(d is Android.App.ProgressDialog)));
        }

        /// <summary>Waits for a toast with the text.</summary>
        public void WaitForToast(string text)
        {
            Assert.True(Phone.WaitUntil(() => Android.StandIn.Screen.Toasts.Contains(text)), $"no toast \"{text}\"; toasts: {string.Join(" / ", Android.StandIn.Screen.Toasts)}");
        }

        public static string Text(string key) => App.ResLoader[key].Value;

        public void Dispose()
        {
            Phone.Dispose();
            Environment.SetEnvironmentVariable("ANDROID_DATA", null);
        }
    }
}
