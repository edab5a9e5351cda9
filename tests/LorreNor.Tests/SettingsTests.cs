/*
 * Drives the settings page of a signed-in app through its controls rather than its view models.
 * Each test signs in with AppRun.SignedIn and reaches the settings page through OpenSettings. It
 * then taps rows, clicks buttons or answers dialogs by sending gesture and click events straight
 * to Xamarin.Forms elements inside run.Phone.Run. Controls are found by their localized captions
 * from AppRun.Text, so the tests do not depend on layout positions. Tests that edit the injected
 * server's data, such as a user's password or the published app version, put the old value back in
 * a finally block so later tests see the original fixture.
 */
using System.Linq;
using LorreNor.View;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class SettingsTests
    {
        /// <summary>
        /// The server whose Data the tests read and edit directly.
        /// </summary>
        readonly ServerFixture server;

        public SettingsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>Taps the user's name on the home tab.</summary>
        static PageSetting OpenSettings(AppRun run)
        {
            // Waits for the home tab first, so the name search below does not run against a page
            // that is not shown yet.
            var home = run.WaitForPage<PageTabHome>();
            run.Phone.Run(() =>
            {
                var name = home.FindByName<Label>("txtUserName");
                // The label itself has no gesture, so the tappable row is the first StackLayout
                // that has a recognizer and contains the label among its descendants; First
                // throws, failing the test, if none matches.
                var row = AndroidStartTests.Descendants(home).OfType<StackLayout>().First(s => s.GestureRecognizers.Count > 0 && AndroidStartTests.Descendants(s).Contains(name));
                ((TapGestureRecognizer)row.GestureRecognizers[0]).SendTapped(row);
            });
            return run.WaitForPage<PageSetting>();
        }

        /// <summary>Taps the row of the page that shows the text.</summary>
        static void TapRow(AppRun run, Page page, string key)
        {
            run.Phone.Run(() =>
            {
                // Several nested layouts can both carry a gesture and contain the label; Last
                // picks the final one in Descendants order.
                var row = AndroidStartTests.Descendants(page).OfType<Layout>().Last(l => l.GestureRecognizers.Count > 0 && AndroidStartTests.Descendants(l).OfType<Label>().Any(t => t.Text == AppRun.Text(key)));
                ((TapGestureRecognizer)row.GestureRecognizers[0]).SendTapped(row);
            });
        }

        /// <summary>
        /// Waits for the next dialog and clicks the button whose caption equals the localized text
        /// for the key.
        /// </summary>
        static void Answer(AppRun run, string key)
        {
            var dialog = run.WaitForDialog();
            run.Phone.Run(() => dialog.Click(dialog.ButtonTexts.IndexOf(AppRun.Text(key))));
        }

        /// <summary>
        /// Snapshot of every label's text on the page, used for Assert.Contains checks.
        /// </summary>
        static string[] Texts(AppRun run, Page page) => run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Label>().Select(l => l.Text).ToArray());

        [Fact]
        public void ProfileShowsTheSignedInUser()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenSettings(run);
            var texts = Texts(run, page);
            // The version label shows the app version with the server's published version in
            // brackets; the version-check test below shows the bracketed part following the server
            // value.
            foreach (var shown in new[] { "王北方", "north", "平台组织\\华北区域公司", "13800000002", "north@lorrenor.example", "1.0.20(1.0.20)" })
                Assert.Contains(shown, texts);
            // Clearing the cache is checked only by the toast it raises.
            TapRow(run, page, "app_setting_cleancache");
            run.WaitForToast(run.Phone.Run(() => AppRun.Text("app_setting_cleaning_cache")));
        }

        [Fact]
        public async System.Threading.Tasks.Task PasswordChangeRefusesBadInputAndTheServerThenEnforcesTheNewOne()
        {
            using var run = AppRun.SignedIn(server, "south", "south123");
            TapRow(run, OpenSettings(run), "app_setting_changepwd");
            var page = run.WaitForPage<PageSetting_ChangePwd>();
            // Fills all three entries and presses submit in one UI call, then waits for the
            // expected toast, so each case is judged by its message alone.
            void Submit(string old, string new1, string new2, string toast)
            {
                run.Phone.Run(() =>
                {
                    page.FindByName<Entry>("txtOldPwd").Text = old;
                    page.FindByName<Entry>("txtNewPwd1").Text = new1;
                    page.FindByName<Entry>("txtNewPwd2").Text = new2;
                    page.FindByName<Button>("btnSubmit").SendClicked();
                });
                run.WaitForToast(toast);
            }
            string Text(string key) => run.Phone.Run(() => AppRun.Text(key));
            try
            {
                // The first four cases are each refused, so the password is still the old one when
                // the valid change is sent.
                Submit("", "n1", "n1", Text("app_setting_chgpwd_old_not_empty"));
                Submit("south123", "", "", Text("app_setting_chgpwd_new_not_empty"));
                Submit("south123", "n1", "n2", Text("app_setting_chgpwd_newpwd_not_match"));
                // A server-side refusal shows the localized failure prefix followed by the
                // server's own message.
                Submit("not-mine", "n1", "n1", Text("app_setting_chgpwd_failed") + "旧密码校验错误！");
                Submit("south123", "south456", "south456", Text("app_setting_chgpwd_ok"));
                // A successful change also replaces the saved password in the settings store.
                Assert.Equal("south456", CrossSettings.Current.GetValueOrDefault("Password", ""));
                // Asks the server directly: the old password is now refused and the new one
                // accepted.
                Assert.False((await GlobalContent.Current.userClient.Login("south", "south123")).IsOk());
                Assert.True((await GlobalContent.Current.userClient.Login("south", "south456")).IsOk());
            }
            finally
            {
                // Restores the fixture password, because other tests sign in as this user with the
                // original one.
                server.Data.users.Single(u => u.loginName == "south").password = "south123";
            }
        }

        [Fact]
        public void VersionCheckAsksToUpdateOnlyForANewerVersion()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenSettings(run);
            TapRow(run, page, "app_setting_versionchk");
            // With the server version equal to the app's, only a toast appears and no dialog is
            // left open.
            run.WaitForToast(run.Phone.Run(() => AppRun.Text("app_versionchk_already_new")));
            Assert.Empty(run.Phone.Run(() => Android.StandIn.Screen.Dialogs.ToList()));

            // The version check reads specialValue1 of this parameter item; raising it to 1.0.21
            // makes the server version newer than the app's 1.0.20.
            var version = server.Data.parameterGroups[0].GetParItemByCode("VALTETRO_APP_DROID");
            version.specialValue1 = "1.0.21";
            try
            {
                TapRow(run, page, "app_setting_versionchk");
                var dialog = run.WaitForDialog();
                Assert.Equal(run.Phone.Run(() => AppRun.Text("app_versionchk_find_new")), dialog.Title);
                Answer(run, "app_public_yes");
                // Answering yes records exactly one opened URI, the download address.
                Assert.Equal(new[] { "https://downloads.example/android/lorrenor-1.0.20.apk" }, run.Phone.Run(() => Android.StandIn.Screen.OpenedUris.ToArray()));
                Assert.Contains("1.0.20(1.0.21)", Texts(run, page));
            }
            finally
            {
                // Puts the published version back for the other tests.
                version.specialValue1 = "1.0.20";
            }
        }

        [Fact]
        public void LogOutForgetsThePasswordAndReturnsToTheLoginPage()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenSettings(run);
            // The quit button is found by its localized caption.
            run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Button>().First(b => b.Text == AppRun.Text("app_setting_quit")).SendClicked());
            Answer(run, "app_public_yes");
            run.WaitForPage<LoginPage>();
            // Logging out clears the saved password and running data but keeps the user name.
            Assert.Equal("", CrossSettings.Current.GetValueOrDefault("Password", ""));
            Assert.Equal("", CrossSettings.Current.GetValueOrDefault("RunningData", ""));
            Assert.Equal("north", CrossSettings.Current.GetValueOrDefault("UserName", ""));
        }

        [Fact]
        public void LanguageSwitchReturnsToTheLoginPageInTheOtherLanguage()
        {
            // Starts in Chinese through the seeded CurLanguage setting, so the switch must land on
            // English.
            using var run = AppRun.SignedIn(server, "north", "north123", ("CurLanguage", "zh"));
            var page = OpenSettings(run);
            run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Button>().First(b => b.Text == AppRun.Text("app_setting_switchlanguage")).SendClicked());
            Answer(run, "app_public_yes");
            var login = run.WaitForPage<LoginPage>();
            Assert.Equal("en", CrossSettings.Current.GetValueOrDefault("CurLanguage", ""));
            Assert.Equal("Please enter the user name and password", run.Phone.Run(() => login.FindByName<Button>("btnLogin").Text));
        }
    }
}
