using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using LorreNor.Server;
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

        public void Dispose()
        {
            Phone.Dispose();
            Environment.SetEnvironmentVariable("ANDROID_DATA", null);
        }
    }
}
