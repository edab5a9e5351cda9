/*
 * Tests of Android behaviour on the phone: push messages turning into notifications, a
 * notification bringing the app back, a saved sign-in binding the push account, the back key
 * closing a popup, and the activity's window settings. Screen and AndroidSystem from
 * Android.StandIn are used to see notifications, dialogs and the top activity. The push service is
 * driven through static members of PushServiceFactory.
 */
using System.Linq;
using Android.App;
using Android.StandIn;
using Com.Alibaba.Sdk.Android.Push.Noonesdk;
using LorreNor.Droid;
using LorreNor.View;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class PushAndHeadTests
    {
        readonly ServerFixture server;

        public PushAndHeadTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Gets the notification manager from the application context, on the phone thread.
        /// </summary>
        static NotificationManager Notifications(AppRun run) => run.Phone.Run(() => (NotificationManager)Application.Context.GetSystemService(Android.Content.Context.NotificationService));

        [Fact]
        public void PushMessagesBecomeNotificationsOfTheirOwn()
        {
            using var run = AppRun.Start(server);
            run.WaitForPage<LoginPage>();
            // The "yyq_warning" channel exists as soon as the login page is up, before anyone
            // signs in.
            Assert.Contains("yyq_warning", run.Phone.Run(() => Notifications(run).NotificationChannels.Select(c => c.Id).ToList()));
            Assert.NotNull(PushServiceFactory.CloudPushService.DeviceId);

            // One message is sent as a plain message and one as a notification. Both must appear
            // as two separate notifications, in the order they were sent.
            Assert.True(PushServiceFactory.SendToDevice("液位报警", "朝阳液氧二号罐液位低"));
            Assert.True(PushServiceFactory.SendToDevice("设备离线", "海淀氩气智能罐离线", asNotification: true));
            Assert.True(run.Phone.WaitUntil(() => Screen.Notifications.Count == 2));
            var shown = run.Phone.Run(() => Screen.Notifications.Values.Select(n => (n.Title, n.Text)).ToList());
            Assert.Equal(new[] { ("液位报警", "朝阳液氧二号罐液位低"), ("设备离线", "海淀氩气智能罐离线") }, shown);
        }

        [Fact]
        public void OpeningANotificationBringsTheAppBack()
        {
            using var run = AppRun.Start(server);
            run.WaitForPage<LoginPage>();
            // Back on the login page closes the activity, leaving no top activity before the push
            // arrives.
            run.Phone.Back();
            Assert.True(run.Phone.WaitUntil(() => AndroidSystem.TopActivity == null));
            PushServiceFactory.SendToDevice("充装完成", "朝阳LNG一号罐充装完成");
            Assert.True(run.Phone.WaitUntil(() => Screen.Notifications.Count == 1));
            // Opening the notification brings MainActivity back and removes the notification from
            // the screen.
            run.Phone.Run(() => NotificationManager.Open(Screen.Notifications.Keys.Single()));
            Assert.True(run.Phone.WaitUntil(() => AndroidSystem.TopActivity is MainActivity));
            Assert.Empty(run.Phone.Run(() => Screen.Notifications.ToList()));
        }

        [Fact]
        public void StartWithSavedSignInBindsThePushAccount()
        {
            // Saved UserName and Password settings lead straight to the home page, and the push
            // account is bound to the saved user name.
            using var run = AppRun.Start(server, ("UserName", "south"), ("Password", "south123"));
            run.WaitForPage<PageTabHome>();
            Assert.Equal("south", PushServiceFactory.BoundAccount);
        }

        [Fact]
        public void BackKeyClosesAPopupFirst()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var popup = run.Phone.Run(() => new DlgSelectUserClassPopupView("TankManager"));
            run.Phone.Run(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup));
            // Pushing the popup makes it the current page.
            Assert.Same(popup, run.Page);
            // One press of back closes only the popup; the home page and MainActivity stay.
            run.Phone.Back();
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            Assert.IsType<PageTabHome>(run.Page);
            Assert.IsType<MainActivity>(run.Phone.Run(() => AndroidSystem.TopActivity));
        }

        [Fact]
        public void ActivityFixesItsFontScaleAndGoesFullScreen()
        {
            using var run = AppRun.Start(server);
            run.WaitForPage<LoginPage>();
            run.Phone.Run(() =>
            {
                var activity = MainActivity.mainActivity;
                Assert.Equal(1f, activity.Resources.Configuration.FontScale);
                var flags = (Android.Views.SystemUiFlags)activity.Window.DecorView.SystemUiVisibility;
                // HasFlag with the combined value is true only when both HideNavigation and
                // Fullscreen are set.
                Assert.True(flags.HasFlag(Android.Views.SystemUiFlags.HideNavigation | Android.Views.SystemUiFlags.Fullscreen));
                // The status bar color has alpha 0, so the bar is fully transparent.
                Assert.Equal(0, activity.Window.StatusBarColor.A);
            });
        }
    }
}
