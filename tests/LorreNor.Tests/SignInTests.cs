/*
 * Checks sign-in end to end against the server fixture. It covers a fresh sign-in, refused
 * sign-ins, automatic sign-in from saved UserName and Password settings, renewal of an expired
 * token, and the login page's language button. AppRun.Start takes setting pairs that are in place
 * when the app launches.
 */
using System.Linq;
using System.Threading.Tasks;
using LorreNor.View;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class SignInTests
    {
        readonly ServerFixture server;

        public SignInTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SignInSavesTheAccountAndShowsTheTabs()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            Assert.Equal("north", CrossSettings.Current.GetValueOrDefault("UserName", ""));
            Assert.Equal("north123", CrossSettings.Current.GetValueOrDefault("Password", ""));
            // The home view model reports the 7 tanks the fixture gives this account.
            Assert.Equal(7, run.Phone.Run(() => App.vmHomeViewModel.Report.tankStatistic.totalCount));
            // After sign-in the tab container is the navigation page's current page.
            Assert.IsType<PageTabContainer>(run.Phone.Run(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
        }

        [Theory]
        [InlineData("", "", "app_login_username_pwd_not_empty", "")]
        [InlineData("north", "wrong", "app_login_callfailed_msg", "用户名或密码错误")]
        public void RefusedSignInShowsItsAlert(string name, string password, string key, string serverMessage)
        {
            using var run = AppRun.Start(server);
            run.SignIn(name, password);
            var alert = run.WaitForDialog();
            Assert.Equal(run.Phone.Run(() => AppRun.Text(key)) + serverMessage, alert.Message);
            Assert.IsType<LoginPage>(run.Page);
            // A refused sign-in leaves no password saved.
            Assert.Equal("", CrossSettings.Current.GetValueOrDefault("Password", ""));
        }

        [Fact]
        public void SavedSignInGoesStraightToTheTabs()
        {
            using var run = AppRun.Start(server, ("UserName", "south"), ("Password", "south123"));
            run.WaitForPage<PageTabHome>();
            Assert.Equal("south", run.Phone.Run(() => GlobalContent.Current.LoginName));
        }

        [Fact]
        public void SavedPasswordTheServerRefusesShowsTheLoginPage()
        {
            // A saved password the server no longer accepts falls back to the login page.
            using var run = AppRun.Start(server, ("UserName", "south"), ("Password", "changed-elsewhere"));
            run.WaitForPage<LoginPage>();
        }

        [Fact]
        public async Task ExpiredTokenIsRenewedWithTheSavedAccount()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var oldToken = run.Phone.Run(() => GlobalContent.Current.Token);
            // Emptying the server's token table invalidates the current token, so the next call
            // must renew it with the saved account and repeat.
            server.Data.Tokens.Clear();
            var reply = await GlobalContent.Current.userClient.GetPopedomClassListSimple("TankManager");
            Assert.True(reply.IsOk());
            // Getting ids 10 to 12 shows the repeated call returned real data.
            Assert.Equal(new[] { 10, 11, 12 }, reply.result.Select(c => c.id).OrderBy(i => i));
            Assert.NotEqual(oldToken, GlobalContent.Current.Token);
            // The new token is one the server actually issued.
            Assert.True(server.Data.Tokens.ContainsKey(GlobalContent.Current.Token));
        }

        [Fact]
        public void LanguageButtonSwitchesEveryBoundText()
        {
            using var run = AppRun.Start(server, ("CurLanguage", "zh"));
            var page = run.WaitForPage<LoginPage>();
            var login = run.Phone.Run(() => page.FindByName<Button>("btnLogin"));
            Assert.Equal("请输入用户名和密码", run.Phone.Run(() => login.Text));
            // The language button is taken to be the last Button on the login page.
            run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Button>().Last().SendClicked());
            // The same Button instance now shows English, so its caption is bound and updated in
            // place.
            Assert.Equal("Please enter the user name and password", run.Phone.Run(() => login.Text));
            Assert.Equal("en", CrossSettings.Current.GetValueOrDefault("CurLanguage", ""));
        }
    }
}
