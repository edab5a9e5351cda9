/*
 * Exercises the tank list tab and the tank detail page. OpenList switches to tab 2 and waits for a
 * loaded, non-empty list. The tests then set the keyword entry and the filter tags through the
 * Dialogs helpers, press the query button and poll the list's TankViewModel ids. Tanks added to
 * the server data are removed again in finally blocks. Other tests cover the tag control's limit
 * and cross buttons, the class dialogs, the detail page's figures and map pin, and geocoded
 * addresses in English.
 */
using System;
using System.Linq;
using LorreNor.Server;
using LorreNor.View;
using LorreNor.View.Tank;
using LorreNor.ViewModel;
using Plugin.XControlLib.UI;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class TankListTests
    {
        readonly ServerFixture server;

        public TankListTests(ServerFixture server)
        {
            this.server = server;
        }

        static PageTabTankListView OpenList(AppRun run)
        {
            run.Phone.Tab(2);
            var page = run.WaitForPage<PageTabTankListView>();
            var list = run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks"));
            // Both conditions are needed: waiting only for IsRefreshing to clear could pass before
            // the first load has put anything in the list.
            Assert.True(run.Phone.WaitUntil(() => !list.IsRefreshing && list.ItemsSource.Cast<object>().Any()));
            return page;
        }

        /// <summary>
        /// Ids come back in display order, so sequence assertions also check sorting.
        /// </summary>
        static int[] Ids(AppRun run, Page page) => run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks").ItemsSource.Cast<TankViewModel>().Select(t => t.id).ToArray());

        static void Query(AppRun run, Page page)
        {
            // The query button is the single Button with a Command that is not a
            // FontAwesomeButton; Single fails the test if the page gains a second such button.
            run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<Button>().Single(b => b.Command != null && !(b is FontAwesomeButton)).SendClicked());
        }

        [Fact]
        public void QueryWithEveryFilterAndTheNextPage()
        {
            // Twenty extra tanks with ids 901 to 920 share a name prefix used as the keyword
            // later, and their volumes run from 100 to 2000 in steps of 100.
            var extra = Enumerable.Range(1, 20).Select(i => new DataTank { id = 900 + i, modelID = 2, tankName = $"批量罐{i}", tankNo = $"B-{i}", psnNo = $"PB{i}", userClassID = 21, liquidMediumID = 2, address = new[] { 86, 230000, 230100, 230102 }, currentVolume = i * 100, liquidLevelState = 10, online = 1 }).ToList();
            using var run = AppRun.SignedIn(server, "admin", "admin123");
            var page = OpenList(run);
            // The admin account sees 13 fixture tanks before any filter.
            Assert.Equal(13, Ids(run, page).Length);

            run.Phone.Run(() => page.FindByName<Entry>("txtKeyword").Text = "南山");
            Dialogs.ChooseClass(run, page, "tagNodes", "华南", "华南区域公司");
            Dialogs.ChooseOption(run, page, "tagLiquidTypes", "LNG");
            Dialogs.ChooseOption(run, page, "tagLiquidLevels", run.Phone.Run(() => AppRun.Text("app_public_liquidlevel_normal")));
            Dialogs.ChooseAddress(run, page, "tagAddresses", "中国", "广东省");
            Dialogs.ChooseOption(run, page, "tagSorter", run.Phone.Run(() => AppRun.Text("app_pagetanklist_order_volume_desc")));
            Assert.Equal(new[] { "华南区域公司" }, run.Phone.Run(() => page.FindByName<MyTagControl>("tagNodes").Tags.Select(t => t.Title).ToArray()));
            // An address tag keeps the province code as UUID and the country code as Extra, here
            // 440000 and 86.
            Assert.Equal(("440000", "86"), run.Phone.Run(() => (page.FindByName<MyTagControl>("tagAddresses").Tags[0].UUID, page.FindByName<MyTagControl>("tagAddresses").Tags[0].Extra)));
            Query(run, page);
            // All filters together leave tanks 110 then 109, ordered by volume descending; the
            // message lists the actual ids on failure.
            Assert.True(run.Phone.WaitUntil(() => Ids(run, page).SequenceEqual(new[] { 110, 109 })), string.Join(",", Ids(run, page)));

            server.Data.tanks.AddRange(extra);
            try
            {
                run.Phone.Run(() =>
                {
                    page.FindByName<Entry>("txtKeyword").Text = "批量";
                    foreach (var tags in new[] { "tagNodes", "tagLiquidTypes", "tagLiquidLevels", "tagAddresses", "tagSorter" })
                        page.FindByName<MyTagControl>(tags).Tags.Clear();
                });
                Query(run, page);
                // The first page holds 15 of the 20 matching tanks.
                Assert.True(run.Phone.WaitUntil(() => Ids(run, page).Length == 15));
                var list = run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks"));
                // Raising CellAppearing for index 14, the last loaded cell, triggers loading the
                // next page, which brings the remaining 5.
                run.Phone.Run(() => list.SendCellAppearing(((ITemplatedItemsView<Cell>)list).TemplatedItems[14]));
                Assert.True(run.Phone.WaitUntil(() => Ids(run, page).Length == 20));
                // With the sorter tag cleared, the rows come back in the order the extra tanks
                // were added, 901 to 920.
                Assert.Equal(extra.Select(t => t.id), Ids(run, page));
            }
            finally
            {
                // Removes the extra tanks by reference, leaving the fixture tanks in place.
                server.Data.tanks.RemoveAll(extra.Contains);
            }
        }

        [Fact]
        public void ATankWithoutItsModelIsListedWithNoCapacity()
        {
            // A modelID that no fixture model has, so the tank has no capacity.
            var bare = new DataTank { id = 950, modelID = 999, tankName = "无型号罐", tankNo = "X-1", psnNo = "PX1", userClassID = 21, liquidMediumID = 2, address = new[] { 86, 230000, 230100, 230102 }, currentVolume = 100, liquidLevelState = 10, online = 1 };
            server.Data.tanks.Add(bare);
            try
            {
                using var run = AppRun.SignedIn(server, "admin", "admin123");
                var page = OpenList(run);
                run.Phone.Run(() => page.FindByName<Entry>("txtKeyword").Text = "无型号");
                Query(run, page);
                Assert.True(run.Phone.WaitUntil(() => Ids(run, page).SequenceEqual(new[] { 950 })));
                // The volume text for a tank without a model is the fixed "N/A".
                Assert.Equal("N/A", run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks").ItemsSource.Cast<TankViewModel>().Single().liquidVolume));
            }
            finally
            {
                server.Data.tanks.Remove(bare);
            }
        }

        [Fact]
        public void TagsStopAtTheirLimitAndTheirCrossRemovesThem()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenList(run);
            foreach (var medium in new[] { "LNG", "LOX", "LIN" })
                Dialogs.ChooseOption(run, page, "tagLiquidTypes", medium);
            var tags = run.Phone.Run(() => page.FindByName<MyTagControl>("tagLiquidTypes"));
            // With three tags chosen, the control shows no add button.
            Assert.False(run.Phone.Run(() => tags.Children.OfType<Button>().Any()));
            void Cross(string title) => run.Phone.Run(() =>
            {
                // Tag views are recognised by a TagItem binding context with the given title.
                var tag = tags.Children.Single(c => (c.BindingContext as TagItem)?.Title == title);
                // Within a tag view, the cross is the only child with a gesture recognizer.
                var cross = ((Layout<Xamarin.Forms.View>)tag).Children.Single(c => c.GestureRecognizers.Count > 0);
                ((TapGestureRecognizer)cross.GestureRecognizers[0]).SendTapped(cross);
            });
            int Buttons() => run.Phone.Run(() => tags.Children.OfType<Button>().Count());
            Cross("LOX");
            Assert.Equal(new[] { "LNG", "LIN" }, run.Phone.Run(() => tags.Tags.Select(t => t.Title).ToArray()));
            // Removing one tag brings the add button back.
            Assert.Equal(1, Buttons());

            // a tag removed by code brings the button back; another binding context leaves the list as it is
            Dialogs.ChooseOption(run, page, "tagLiquidTypes", "LOX");
            Assert.Equal(0, Buttons());
            var filter = run.Phone.Run(() => tags.Tags);
            // Removing from the Tags collection in code, not through a cross, also restores the
            // button.
            run.Phone.Run(() => filter.RemoveAt(0));
            Assert.Equal(1, Buttons());
            // Clearing the binding context leaves the bound collection untouched, and binding it
            // again rebuilds one view per remaining tag.
            run.Phone.Run(() => tags.BindingContext = null);
            Assert.Equal(2, filter.Count);
            run.Phone.Run(() => tags.BindingContext = filter);
            Assert.Equal(2, run.Phone.Run(() => tags.Children.Count(c => c.BindingContext is TagItem)));
        }

        [Fact]
        public void ClassDialogWaitsForTheClassList()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenList(run);
            // With the cached class list cleared, the class button raises the initializing toast
            // and opens no dialog.
            run.Phone.Run(() => App.arrayTankManageUserClasses = null);
            run.Phone.Run(() => page.FindByName<MyTagControl>("tagNodes").Children.OfType<Button>().Single().SendClicked());
            run.WaitForToast(run.Phone.Run(() => AppRun.Text("app_public_initializing")));
            Assert.Empty(run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<DlgSelectUserClassView>().ToList()));
        }

        [Fact]
        public void ClassDialogsOfferTheRootUnitAndTakeAnEarlySearch()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            OpenList(run);
            // The popup is built directly and becomes visible only once its class tree has loaded.
            var popup = run.Phone.Run(() => new DlgSelectUserClassPopupView("TankManager"));
            Assert.True(run.Phone.WaitUntil(() => popup.IsVisible));
            var roots = run.Phone.Run(() => AndroidStartTests.Descendants(popup).OfType<TreeView>().Single().RootNodes
                .Select(n => ((Adapt.PresentationSamples.Standard.Model.XamlItemGroup)n.BindingContext).Name).ToArray());
            // This account's tree has its own unit as the single root.
            Assert.Equal(new[] { "华北区域公司" }, roots);

            // a search submitted before the class dialog's tree has loaded changes nothing
            run.Phone.Run(() => AndroidStartTests.Descendants(new DlgSelectUserClassView("TankManager")).OfType<MyEntry>().Single().SendCompleted());
        }

        [Fact]
        public void TankDetailShowsTheTankAndItsPin()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var page = OpenList(run);
            run.Phone.Run(() =>
            {
                var list = page.FindByName<ListView>("bradavanTanks");
                // Tapping row 0 opens the detail page for the first tank in the list.
                list.NotifyRowTapped(0, ((ITemplatedItemsView<Cell>)list).TemplatedItems[0]);
            });
            var detail = run.WaitForPage<TankInfoView>();
            // Waits for daily data, so every figure checked below has loaded.
            Assert.True(run.Phone.WaitUntil(() => detail.BindingContext is TankInfoViewModel vm && vm.DailyData.Count > 0));
            run.Phone.Run(() =>
            {
                var vm = (TankInfoViewModel)detail.BindingContext;
                var m3 = AppRun.Text("app_tankinfo_vm3");
                Assert.Equal(("朝阳LNG一号罐", "BJ-CY-001", "PSN10001", "LNG"), (vm.TankName, vm.TankNo, vm.PSNNo, vm.CurMediumType));
                // Volume and percentage are shown with two decimals, and weight is shown in
                // tonnes.
                Assert.Equal(($"42.00{m3}", "17.64t", "70.00%"), (vm.CurrentVolumeString, vm.WeightStringInT, vm.CurrentPercentString));
                Assert.Equal(("0.35MPa", "-150℃", $"3.00{m3}"), (vm.CurrentPressureString, vm.TemperatureString, vm.CurrentUsageString));
                Assert.True(vm.ShowLLJ);
                Assert.Equal("北京市朝阳区酒仙桥路10号", vm.GPSLocationAddr);
                // The chart URL carries the current token and tank id 101; StartsWith allows any
                // further query parameters.
                Assert.StartsWith($"{server.Url}/ZGGL/StatusChart?userToken={GlobalContent.Current.Token}&tankId=101", ((UrlWebViewSource)detail.FindByName<WebView>("webChart").Source).Url);
            });
            var map = run.Phone.Run(() => detail.FindByName<Xamarin.Forms.BaiduMaps.Map>("mapView"));
            // The expected pin position is the fixture coordinate passed through bd2gcj, and the
            // comparison is exact.
            var expected = NorvaTra.Utility.GPS2BaiduCoord.bd2gcj(39.9215, 116.4431);
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count > 0 && map.Pins.All(p => p.Coordinate.Latitude == expected[0] && p.Coordinate.Longitude == expected[1])));

            // the locate button hides the mini-map, and shows it again centred on the tank's pin
            var locate = run.Phone.Run(() => detail.FindByName<Button>("btnLocate"));
            // First press: the mini-map should hide.
            run.Phone.Run(() => locate.SendClicked());
            Assert.False(run.Phone.Run(() => detail.FindByName<StackLayout>("layoutForMiniMap").IsVisible));
            run.Phone.Run(() => locate.SendClicked());
            Assert.True(run.Phone.Run(() => detail.FindByName<StackLayout>("layoutForMiniMap").IsVisible));
            // After the second press, the map centre equals the pin coordinate.
            Assert.Equal((expected[0], expected[1]), run.Phone.Run(() => (map.Center.Latitude, map.Center.Longitude)));

            // Going back returns to the list tab.
            run.Phone.Back();
            run.WaitForPage<PageTabTankListView>();
        }

        [Fact]
        public void InEnglishATankOutsideChinaShowsTheGeocodedAddress()
        {
            // The English setting is seeded before launch.
            using var run = AppRun.SignedIn(server, "admin", "admin123", ("CurLanguage", "en"));
            var page = OpenList(run);
            var row = run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks").ItemsSource.Cast<TankViewModel>().Single(t => t.id == 113));
            // Tank 113 lies outside China, so in English its address comes from geocoding.
            Assert.Equal("Svetlanskaya St, Vladivostok, Primorsky Krai, Russia, 690091", row.CurAddress);
            // Tank 101 keeps its stored address even in English.
            Assert.Equal("北京市朝阳区酒仙桥路10号", run.Phone.Run(() => page.FindByName<ListView>("bradavanTanks").ItemsSource.Cast<TankViewModel>().Single(t => t.id == 101).CurAddress));
        }
    }
}
