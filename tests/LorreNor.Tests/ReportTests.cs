/*
 * Tests of the reports tab. Open goes to the fifth tab, clicks btnReportN and waits for the page
 * whose type is named DlgReportNView, then picks the class, medium and address tags if asked. Rows
 * clicks the page's only command button and returns the grid's items once it has at least one row.
 * The filtered data reports sign in as admin; the date-range and orientation checks sign in as
 * north.
 */
using System;
using System.Collections;
using System.Linq;
using Android.Content.PM;
using LorreNor.View;
using NorvaTra.Entities;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class ReportTests
    {
        readonly ServerFixture server;

        public ReportTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Reads the orientation that MainActivity has requested, on the phone thread.
        /// </summary>
        static ScreenOrientation Orientation(AppRun run) => run.Phone.Run(() => LorreNor.Droid.MainActivity.mainActivity.RequestedOrientation);

        /// <summary>Opens the report from the reports tab and, when asked, chooses the class, medium and address tags.</summary>
        static ContentPage Open(AppRun run, int report, bool filtered)
        {
            run.Phone.Tab(4);
            var tab = run.WaitForPage<PageTabReport>();
            run.Phone.Run(() => tab.FindByName<Button>($"btnReport{report}").SendClicked());
            // The page is matched by type name, so report N must open a page whose type is named
            // DlgReportNView.
            Assert.True(run.Phone.WaitUntil(() => run.Page.GetType().Name == $"DlgReport{report}View"));
            var page = (ContentPage)run.Page;
            if (filtered)
            {
                // The Dialogs helpers pick tags through each tag control's own selection dialog.
                Dialogs.ChooseClass(run, page, "tagNodes", "华北", "华北区域公司");
                Dialogs.ChooseOption(run, page, "tagLiquidMedium", "LNG");
                Dialogs.ChooseAddress(run, page, "tagAddresses", "中国", "北京市");
            }
            return page;
        }

        static T[] Rows<T>(AppRun run, ContentPage page)
        {
            // The query button is found as the only button with a Command; Single fails if there
            // is none or more than one.
            run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Button>().Single(b => b.Command != null).SendClicked());
            var grid = run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<DevExpress.Mobile.DataGrid.GridControl>().Single());
            // Waits until ItemsSource is a non-empty IList. An empty or unchanged result makes
            // this wait return false and the test fail.
            Assert.True(run.Phone.WaitUntil(() => grid.ItemsSource is IList rows && rows.Count > 0));
            return run.Phone.Run(() => grid.ItemsSource.Cast<T>().ToArray());
        }

        [Fact]
        public void StockReportForAClassMediumAndAddress()
        {
            using var run = AppRun.SignedIn(server, "admin", "admin123");
            var rows = Rows<Report1Item>(run, Open(run, 1, true));
            Assert.Equal(new[] { "华北区域公司", "北京朝阳站" }, rows.Select(r => r.clientName));
            Assert.All(rows, r => Assert.Equal("LNG", r.liquidMedium));
            // Stock and reload values are nullable ints, in the same row order as the client
            // names.
            Assert.Equal(new int?[] { 30000, 68000 }, rows.Select(r => r.curLiquidVolume));
            Assert.Equal(new int?[] { 8000, 39000 }, rows.Select(r => r.curReloadRequired));
        }

        [Fact]
        public void UseAndRefillReportForAClassMediumAndAddress()
        {
            using var run = AppRun.SignedIn(server, "admin", "admin123");
            var rows = Rows<Report2Item>(run, Open(run, 2, true));
            Assert.Equal(new[] { "华北区域公司", "北京朝阳站" }, rows.Select(r => r.clientName));
            Assert.Equal(new long?[] { 2000, 3000 }, rows.Select(r => r.used_today));
            Assert.Equal(new long?[] { 2100, 2800 }, rows.Select(r => r.used_Yesterday));
        }

        [Fact]
        public void MonthlyReportForAClassMediumAndAddress()
        {
            using var run = AppRun.SignedIn(server, "admin", "admin123");
            var page = Open(run, 3, true);
            var rows = Rows<Report3Item>(run, page);
            Assert.Equal(new[] { "华北区域公司", "北京朝阳站" }, rows.Select(r => r.clientName));
            Assert.Equal(7, rows[0].valuesOfMonth.Length);
            // Month values are strings parsed with double.Parse; the seven months of the first row
            // add up to 6.1.
            Assert.Equal(6.1, rows[0].valuesOfMonth.Sum(double.Parse), 6);
            // the grid's month columns follow the range: the seven months from six months ago
            var captions = run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<DevExpress.Mobile.DataGrid.GridControl>().Single().Columns.Where(c => c.IsVisible).Select(c => c.Caption).ToArray());
            var first = DateTime.Now.AddMonths(-6);
            // The first month column follows three fixed columns. Its caption is the year minus
            // 2000, a dot, and the month without padding.
            Assert.Equal($"{first.Year - 2000}.{first.Month}", captions[3]);
            // Three fixed columns plus one per month, seven months in all.
            Assert.Equal(3 + 7, captions.Length);
        }

        [Theory]
        [InlineData(0, "app_report3_timediff_less_1month")]
        [InlineData(13, "app_report3_timediff_more_12month")]
        public void MonthlyReportWarnsOfARangeOutsideOneToTwelveMonths(int monthsBack, string warning)
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = Open(run, 3, false);
            // The range starts on the first of the month. Going back 0 months with an end ten days
            // later gives under one month; going back 13 months gives more than twelve.
            var firstOfMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            run.Phone.Run(() =>
            {
                page.FindByName<DatePicker>("dpOccurDateBegin").Date = firstOfMonth.AddMonths(-monthsBack);
                page.FindByName<DatePicker>("dpOccurDateEnd").Date = firstOfMonth.AddDays(10);
            });
            Rows<Report3Item>(run, page);
            run.WaitForToast(run.Phone.Run(() => AppRun.Text(warning)));
        }

        [Fact]
        public void MonthlyReportDoesNothingWhenTheEndIsNotAfterTheStart()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = Open(run, 3, false);
            run.Phone.Run(() =>
            {
                page.FindByName<DatePicker>("dpOccurDateBegin").Date = DateTime.Today;
                page.FindByName<DatePicker>("dpOccurDateEnd").Date = DateTime.Today.AddDays(-1);
                AndroidStartTests.Descendants(page).OfType<Button>().Single(b => b.Command != null).SendClicked();
            });
            // An end before the start gives no rows and no progress dialog, so no query is sent.
            Assert.Empty(run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<DevExpress.Mobile.DataGrid.GridControl>().Single().ItemsSource.Cast<object>().ToList()));
            Assert.DoesNotContain(run.Phone.Run(() => Android.StandIn.Screen.Dialogs.ToList()), d => d is Android.App.ProgressDialog);
        }

        [Fact]
        public void ReportTurnsTheActivityToLandscapeAndClosingTurnsItBack()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = Open(run, 2, false);
            Assert.True(run.Phone.WaitUntil(() => Orientation(run) == ScreenOrientation.Landscape));
            run.Phone.Run(() =>
            {
                // The back control is taken as the first StackLayout that has a gesture
                // recognizer.
                var back = AndroidStartTests.Descendants(page).OfType<StackLayout>().First(s => s.GestureRecognizers.Count > 0);
                ((TapGestureRecognizer)back.GestureRecognizers[0]).SendTapped(back);
            });
            run.WaitForPage<PageTabReport>();
            // Leaving the report sets the requested orientation back to portrait.
            Assert.True(run.Phone.WaitUntil(() => Orientation(run) == ScreenOrientation.Portrait));
        }
    }
}
