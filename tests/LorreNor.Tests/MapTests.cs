/*
 * Tests of the map tab: opening it, searching by keyword or by type, clicking pins and the control
 * pins shown for a selected object, and drawing a track over a date range. OpenMap, Search and
 * ControlPin work on the same AppRun, and all view access goes through run.Phone.Run. A search
 * starts when the keyword entry raises Completed. A control pin such as details or track is found
 * only by its image resource, after an object pin has been clicked.
 */
using System;
using System.Linq;
using LorreNor.View;
using LorreNor.View.Tank;
using LorreNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.BaiduMaps;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class MapTests
    {
        readonly ServerFixture server;

        public MapTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The map is the fourth tab, index 3. Returns the page together with its map, which is
        /// found by the name "map".
        /// </summary>
        static (PageTabMapView page, Map map) OpenMap(AppRun run)
        {
            run.Phone.Tab(3);
            var page = run.WaitForPage<PageTabMapView>();
            return (page, run.Phone.Run(() => page.FindByName<Map>("map")));
        }

        /// <summary>
        /// Sets the keyword and raises Completed on the entry. An empty keyword is also sent this
        /// way, and it lists every object.
        /// </summary>
        static void Search(AppRun run, PageTabMapView page, string keyword)
        {
            run.Phone.Run(() =>
            {
                var entry = page.FindByName<Entry>("txtKeyword");
                entry.Text = keyword;
                entry.SendCompleted();
            });
        }

        static Pin ControlPin(AppRun run, Map map, string image) => run.Phone.Run(() => map.Pins.Single(p => p.NormalImage == $"LorreNor.Images.MapResource.{image}_normal@2x.png"));

        [Fact]
        public void FirstAppearanceShowsTheTanksOfTheHomeReport()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var home = run.WaitForPage<PageTabHome>();
            // The map reads its first pins from the home report, so the test waits for the home
            // page to be bound to App.vmHomeViewModel before it opens the map.
            Assert.True(run.Phone.WaitUntil(() => home.BindingContext == App.vmHomeViewModel));
            var (page, map) = OpenMap(run);
            run.Phone.Run(() =>
            {
                var tanks = App.vmHomeViewModel.Report.tankList;
                Assert.Equal(7, tanks.Count);
                // Pins follow tankList in order. Each pin's coordinate, written as
                // longitude,latitude with four decimals in invariant culture, must equal the
                // tank's gpsLocation string.
                Assert.Equal(tanks.Select(t => (t.tankName, t.gpsLocation)),
                    map.Pins.Select(p => (p.Title, FormattableString.Invariant($"{p.Coordinate.Longitude:0.0000},{p.Coordinate.Latitude:0.0000}"))));
                map.Pins.Single(p => p.Title == "海淀液氮球罐").SendClicked();
            });
            // The details control pin exists only after a tank pin has been clicked.
            run.Phone.Run(() => ControlPin(run, map, "btn_details").SendClicked());
            var detail = run.WaitForPage<TankInfoView>();
            Assert.True(run.Phone.WaitUntil(() => (detail.BindingContext as TankInfoViewModel)?.TankName == "海淀液氮球罐"));
        }

        [Fact]
        public void SearchByKeywordAndByTypeGivesPinsAtTheObjects()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var (page, map) = OpenMap(run);
            Search(run, page, "京A");
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 1));
            var truck = run.Phone.Run(() => map.Pins[0]);
            // Only the truck matches "京A"; its pin sits at latitude 39.9590, longitude 116.2981.
            Assert.Equal(("京A12345槽车罐", 39.9590, 116.2981), (truck.Title, truck.Coordinate.Latitude, truck.Coordinate.Longitude));
            // Trucks are drawn with the btn_caoche image.
            Assert.Equal("LorreNor.Images.MapResource.btn_caoche_normal@2x.png", truck.NormalImage);

            Search(run, page, "");
            // With no keyword the search lists three objects.
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 3));
            // Filter option 2 leaves only the tank box "华北LNG罐箱A".
            run.Phone.Run(() => page.FindByName<Plugin.InputKit.Shared.Controls.RadioButtonGroupView>("optSearchFilter").SelectedIndex = 2);
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 1 && map.Pins[0].Title == "华北LNG罐箱A"));
            Assert.Equal((39.9100, 116.4800), run.Phone.Run(() => (map.Pins[0].Coordinate.Latitude, map.Pins[0].Coordinate.Longitude)));

            // checking the result in the list centres the map on it
            run.Phone.Run(() =>
            {
                var row = (ViewCell)((ITemplatedItemsView<Cell>)page.FindByName<ListView>("bradavanObjects")).TemplatedItems[0];
                var box = AndroidStartTests.Descendants(row.View).OfType<Plugin.InputKit.Shared.Controls.CheckBox>().Single();
                ((TapGestureRecognizer)box.GestureRecognizers[0]).SendTapped(box);
                Assert.True(((MovingObjectViewModel)row.BindingContext).IsSelected);
            });
            Assert.Equal((39.9100, 116.4800), run.Phone.Run(() => (map.Center.Latitude, map.Center.Longitude)));
        }

        [Fact]
        public void TrackOfTwoDaysIsDrawnFromTheServersPoints()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var (page, map) = OpenMap(run);
            Search(run, page, "京A");
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 1));
            run.Phone.Run(() => map.Pins[0].SendClicked());
            // The track control pin opens a date-range dialog; only the visible dialog is used.
            run.Phone.Run(() => ControlPin(run, map, "btn_guiji").SendClicked());
            run.Phone.Run(() =>
            {
                var dialog = AndroidStartTests.Descendants(page).OfType<DlgSelectDateRange>().Single(d => d.IsVisible);
                var pickers = AndroidStartTests.Descendants(dialog).OfType<DatePicker>().ToList();
                // The range runs from two days ago to yesterday.
                pickers[0].Date = DateTime.Today.AddDays(-2);
                pickers[1].Date = DateTime.Today.AddDays(-1);
                // The OK button is found by its localized text, so the test follows the resource
                // value instead of a fixed string.
                AndroidStartTests.Descendants(dialog).OfType<Button>().First(b => b.Text == AppRun.Text("app_public_ok")).SendClicked();
            });
            // The track is loaded from the server, so this wait uses a longer timeout of 30000.
            Assert.True(run.Phone.WaitUntil(() => map.Polylines.Count == 1, 30000));
            run.Phone.Run(() =>
            {
                var points = map.Polylines[0].Points;
                // Six points. The first is also where the start pin stands, and the last is the
                // truck's current position found by the search.
                Assert.Equal(6, points.Count);
                Assert.Equal((39.9087, 116.3975), (points[0].Latitude, points[0].Longitude));
                Assert.Equal((39.9590, 116.2981), (points[5].Latitude, points[5].Longitude));
                var start = map.Pins.Single(p => p.NormalImage.EndsWith("icon_start_location.png"));
                Assert.Equal((39.9087, 116.3975), (start.Coordinate.Latitude, start.Coordinate.Longitude));
                Assert.Single(map.Pins, p => p.NormalImage.EndsWith("icon_end_location.png"));
            });
            // A toast with the localized coordinate-total text is shown after the track is drawn.
            run.WaitForToast(run.Phone.Run(() => AppRun.Text("app_mapview_find_coordinate_total")));
        }

        [Fact]
        public void DetailButtonOpensATankBoxButNotATruck()
        {
            using var run = AppRun.SignedIn(server, "north", "north123");
            var (page, map) = OpenMap(run);
            Search(run, page, "京A");
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 1));
            run.Phone.Run(() => map.Pins[0].SendClicked());
            run.Phone.Run(() => ControlPin(run, map, "btn_details").SendClicked());
            // The details control on a truck shows the toast "app_mapview_cannot_show_prop" and
            // opens no page.
            run.WaitForToast(run.Phone.Run(() => AppRun.Text("app_mapview_cannot_show_prop")));

            // The keyword "罐箱" finds the tank box, whose details control opens TankInfoView for
            // that tank.
            Search(run, page, "罐箱");
            Assert.True(run.Phone.WaitUntil(() => map.Pins.Count == 1 && map.Pins[0].Title == "华北LNG罐箱A"));
            run.Phone.Run(() => map.Pins[0].SendClicked());
            run.Phone.Run(() => ControlPin(run, map, "btn_details").SendClicked());
            var detail = run.WaitForPage<TankInfoView>();
            Assert.True(run.Phone.WaitUntil(() => (detail.BindingContext as TankInfoViewModel)?.TankName == "华北LNG罐箱A"));
        }
    }
}
