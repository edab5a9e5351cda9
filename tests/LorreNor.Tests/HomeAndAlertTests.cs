/*
 * Tests of the home tab and the alert list, run against the shared ServerFixture. Each test signs
 * in through AppRun, waits for a page, and reads or drives views and view models only inside
 * run.Phone.Run. run.Phone.WaitUntil polls a condition and returns whether it came true, so each
 * wait is wrapped in Assert.True. The alert test adds sixty alerts to the fixture's data and takes
 * them out again in a finally block, so other tests in the collection see the original alerts.
 */
using System;
using System.Linq;
using LorreNor.Control;
using LorreNor.Server;
using LorreNor.View;
using LorreNor.ViewModel;
using Newtonsoft.Json;
using NorvaTra.Entities;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    /// <summary>
    /// xUnit runs all classes in the "app" collection one after another and gives them the same
    /// ServerFixture instance through the constructor.
    /// </summary>
    [Collection("app")]
    public class HomeAndAlertTests
    {
        readonly ServerFixture server;

        public HomeAndAlertTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void DashboardTotalsAndChartComeFromTheIndexReport()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var home = run.WaitForPage<PageTabHome>();
            var vm = run.Phone.Run(() => App.vmHomeViewModel);
            // Counts are read only after the page is bound to the shared App.vmHomeViewModel, so
            // they come from the view model the page is bound to.
            Assert.True(run.Phone.WaitUntil(() => home.BindingContext == vm));
            run.Phone.Run(() =>
            {
                // fixed, portable, spherical and flat-bottom tanks are terminals; two tank-truck tanks; one tank box
                Assert.Equal((4, 1, 2, 0, 0), (vm.TerminalCount, vm.TankboxCount, vm.TruckCount, vm.TubeboxCount, vm.VirtualboxCount));
                // each gauge shows a load over a physical volume, in m³
                Assert.Equal((231, 384), (home.FindByName<MyParChart>("par1").Num, home.FindByName<MyParChart>("par1").NumBase));
                Assert.Equal((144, 240), (home.FindByName<MyParChart>("par2").Num, home.FindByName<MyParChart>("par2").NumBase));
                Assert.Equal((30, 40), (home.FindByName<MyParChart>("par3").Num, home.FindByName<MyParChart>("par3").NumBase));
                // Single throws if no line series, or more than one, has the title "LNG".
                var lng = vm.PlotModelForOverload.Series.OfType<OxyPlot.Series.LineSeries>().Single(s => s.Title == "LNG");
                Assert.Equal(7, lng.Points.Count);
                Assert.Equal(98.0, lng.Points.Last().Y);
                // Sequence equality, so the series must keep this order, not just contain these
                // titles.
                Assert.Equal(new[] { "LNG", "LOX", "LIN", "LAr" }, vm.PlotModelForOverload.Series.Select(s => s.Title));
            });

            // a second refresh draws a new chart with the same points
            var first = run.Phone.Run(() => vm.PlotModelForOverload);
            // RefreshData returns a task that is started on the phone thread. The test polls
            // IsCompleted instead of blocking on it, then passes the exception text as the failure
            // message.
            var refresh = run.Phone.Run(() => vm.RefreshData());
            Assert.True(run.Phone.WaitUntil(() => refresh.IsCompleted));
            Assert.True(refresh.IsCompletedSuccessfully, refresh.Exception?.ToString());
            run.Phone.Run(() =>
            {
                // A refresh replaces the plot model with a new object rather than changing the old
                // one.
                Assert.NotSame(first, vm.PlotModelForOverload);
                Assert.Equal(7, vm.PlotModelForOverload.Series.OfType<OxyPlot.Series.LineSeries>().Single(s => s.Title == "LNG").Points.Count);
            });
        }

        [Fact]
        public void CachedReportIsShownOnTheNextStart()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            // The last report is cached as JSON under the "RunningData" setting; its seven tanks
            // match the home totals above.
            var cached = JsonConvert.DeserializeObject<IndexReport>(CrossSettings.Current.GetValueOrDefault("RunningData", ""));
            Assert.Equal(7, cached.tankStatistic.totalCount);
            // Only tank 105 is kept before writing back, so the expected totals show exactly what
            // a page builds from this cache.
            cached.tankList = cached.tankList.Where(t => t.id == 105).ToList();
            CrossSettings.Current.AddOrUpdateValue("RunningData", JsonConvert.SerializeObject(cached));
            // A newly built PageTabHome gets its own view model, filled from the cached report
            // rather than from App.vmHomeViewModel.
            var shown = run.Phone.Run(() => (PageTabHomeViewModel)new PageTabHome().BindingContext);
            Assert.NotSame(App.vmHomeViewModel, shown);
            Assert.Equal((1, 0, 40000L, 30000L), (shown.TankboxCount, shown.TerminalCount, shown.TotalPhysicalVolume, shown.TotalOverload));
        }

        [Fact]
        public void AlertsOfTheLastDayThenByKeywordAndDatesThenTheNextPage()
        {
            // Sixty alerts on tank 101 with IDs 1001 to 1060 and hoursAgo from 30.1 to 36.0 in
            // steps of 0.1, so all are older than one day.
            var extra = Enumerable.Range(1, 60).Select(i => new DataAlert { ID = 1000 + i, TankID = 101, hoursAgo = 30 + i / 10.0, MsgTitle = "巡检记录", MsgContent = $"第{i}次巡检", MsgTag = "巡检" }).ToList();
            using var run = AppRun.SignedIn(server, "north", "north123");
            var home = run.WaitForPage<PageTabHome>();
            run.Phone.Run(() => home.FindByName<Button>("btnAlerts").SendClicked());
            var page = run.WaitForPage<PageTabMessageView>();
            var list = run.Phone.Run(() => page.FindByName<ListView>("bradavanMessages"));
            // Reads the message IDs in the order the list shows them.
            int[] Ids() => run.Phone.Run(() => list.ItemsSource.Cast<WarningItemViewModel>().Select(m => m.Message.ID).ToArray());

            Assert.True(run.Phone.WaitUntil(() => list.ItemsSource.Cast<object>().Count() == 5));
            // The expected order is not ID order, so the order comes from the server's data or the
            // view model, not from sorting by ID.
            Assert.Equal(new[] { 301, 308, 302, 303, 304 }, Ids());

            run.Phone.Run(() =>
            {
                page.FindByName<Entry>("txtKeyword").Text = "朝阳";
                page.FindByName<DatePicker>("pickerBegin").Date = DateTime.Today.AddDays(-3);
                // The search button is found as the only button with a Command; Single fails if
                // the page gets a second one.
                AndroidStartTests.Descendants(page).OfType<Button>().Single(b => b.Command != null).SendClicked();
            });
            Assert.True(run.Phone.WaitUntil(() => list.ItemsSource.Cast<object>().Count() == 4));
            Assert.Equal(new[] { 301, 308, 304, 305 }, Ids());

            // The shared fixture's alert list is changed here, so the try/finally must enclose
            // every step that follows.
            server.Data.alerts.AddRange(extra);
            try
            {
                run.Phone.Run(() => page.FindByName<Entry>("txtKeyword").Text = "巡检");
                run.Phone.Run(() => list.SendRefreshing());
                // The keyword matches all sixty added alerts. After a pull to refresh only fifty
                // are listed, which is the first page.
                Assert.True(run.Phone.WaitUntil(() => list.ItemsSource.Cast<object>().Count() == 50));
                // Raising ItemAppearing for the cell at index 49, the last of the first page,
                // loads the next page and brings the count to 60.
                run.Phone.Run(() => list.SendCellAppearing(((ITemplatedItemsView<Cell>)list).TemplatedItems[49]));
                Assert.True(run.Phone.WaitUntil(() => list.ItemsSource.Cast<object>().Count() == 60));
                // Ordering descending by -hoursAgo is ascending hoursAgo, so the newest comes
                // first: 1001 at 30.1 hours, down to 1060 at 36.0 hours. All lie after the begin
                // date of three days ago that is still set.
                Assert.Equal(extra.OrderByDescending(a => -a.hoursAgo).Select(a => a.ID), Ids());
            }
            finally
            {
                // Removes the sixty objects added above by calling extra.Contains on each alert.
                server.Data.alerts.RemoveAll(extra.Contains);
            }
        }
    }
}
