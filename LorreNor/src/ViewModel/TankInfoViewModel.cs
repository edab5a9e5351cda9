/*
 * Holds one tank and its recent days, both fetched by RefreshData through the shared tank client,
 * and rebuilds every displayed text from them on each read, so the texts keep no state of their
 * own. Setting Tank raises a change for all properties at once, while new daily data raises only
 * DailyData and CurrentUsageString. The chart gets points only when initLineChart has run before
 * RefreshData, because RefreshData fills the series that initLineChart creates; without it
 * DailyData is still set but no points are added. CallMeCommand runs OnCallMe to dial the tank's
 * mobile number.
 */
using NorvaTra.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Axes;
using Plugin.XControlLib;
using Plugin.XControlLib.Helper;
using Xamarin.Forms;

namespace LorreNor.ViewModel
{
    /// <summary>
    /// Tank detail page: the tank from GetTank and its daily running data of the last month from
    /// GetTankDailyRunningDataEx, shown as texts and as a chart of the daily use. Every text is
    /// "N/A" while its source value is missing.
    /// </summary>
    public class TankInfoViewModel : BaseViewModel
    {
        private int tankId;
        private TankInstance _tank;
        /// <summary>
        /// Starts as an empty list rather than null, so CurrentUsageString can query it before the
        /// first load.
        /// </summary>
        private List<TankDailyRunningData> _dailyData = new List<TankDailyRunningData>();
        private PlotModel _lineChartModel;
        /// <summary>
        /// The usage series inside LineChartModel; it is null until initLineChart runs, and it is
        /// also the object RefreshData locks while replacing its points.
        /// </summary>
        private OxyPlot.Series.LineSeries lineUsed;

        public TankInfoViewModel(int tankId)
        {
            this.tankId = tankId;
            CallMeCommand = new Command(OnCallMe);
        }

        public ICommand CallMeCommand { get; protected set; }

        public TankInstance Tank
        {
            get { return _tank; }
            set
            {
                // Raises Tank only when a different instance is assigned; the empty-name
                // notification after it is raised on every set, even for the same instance.
                SetObservableProperty(ref _tank, value);
                // Every text below is read from the tank, so all of them change with it.
                OnPropertyChanged("");
            }
        }

        public List<TankDailyRunningData> DailyData
        {
            get { return _dailyData; }
            set { SetObservableProperty(ref _dailyData, value); }
        }

        public PlotModel LineChartModel
        {
            get { return _lineChartModel; }
            set { SetObservableProperty(ref _lineChartModel, value); }
        }

        public string TankName => Tank?.tankName;

        public string TankNo => Tank?.tankNo;

        public string PSNNo => Tank?.psnNo;

        public string CurMediumType => Tank?.liquidMediumID == null ? "N/A" : GlobalHelperEx.GetMediumTypeName(Tank.liquidMediumID.Value);

        public string ContactMan
        {
            get
            {
                // A contact counts only with a mobile number; the class name is just put in front,
                // and Trim drops the space, so a null class name gives the number alone.
                if (Tank == null || string.IsNullOrEmpty(Tank.mobileNo)) return "N/A";
                return $"{Tank.userClassName} {Tank.mobileNo}".Trim();
            }
        }

        public string CurrentVolumeString
        {
            get
            {
                if (Tank?.currentVolume == null) return "N/A";
                // The stored volume is divided by 1000 before display, so 12340 shows as "12.34"
                // followed by the localized unit text.
                return $"{Tank.currentVolume / 1000.0:N2}{App.ResLoader["app_tankinfo_vm3"].Value}";
            }
        }

        public string WeightStringInT
        {
            get
            {
                if (Tank?.currentVolume == null || Tank.liquidMediumID == null) return "N/A";
                // A negative density gives N/A; otherwise density 0.8 with volume 5000 gives 0.8 *
                // 5000 / 1000 = "4.00t".
                var density = GlobalHelperEx.GetMediumDensity(Tank.liquidMediumID.Value);
                if (density < 0) return "N/A";
                return $"{density * Tank.currentVolume / 1000.0:N2}t";
            }
        }

        public string CurrentPercentString
        {
            get
            {
                if (Tank == null) return "N/A";
                // A stored curPercent wins; otherwise the percent comes from volume over model
                // capacity, e.g. 3000 of 12000 gives "25.00%". A missing or non-positive capacity
                // gives N/A instead of a division by zero.
                if (Tank.curPercent != null) return $"{Tank.curPercent:N2}%";
                var capacity = Tank.tankModel?.calcCapacity;
                if (Tank.currentVolume == null || capacity == null || capacity <= 0) return "N/A";
                return $"{Tank.currentVolume * 100.0 / capacity:N2}%";
            }
        }

        public string CurrentPressureString
        {
            get
            {
                if (Tank?.curPressure == null) return "N/A";
                // Dividing by 1000 gives the MPa figure, so 1500 shows as "1.50MPa".
                return $"{Tank.curPressure / 1000.0:N2}MPa";
            }
        }

        public string TemperatureString
        {
            get
            {
                if (Tank?.curT1 == null) return "N/A";
                return $"{Tank.curT1}℃";
            }
        }

        /// <summary>
        /// The use of the latest day that has one.
        /// </summary>
        public string CurrentUsageString
        {
            get
            {
                // Days without a use are dropped before sorting, so a later empty day cannot hide
                // an earlier value; OrderBy is stable, so among days with the same OccurDate the
                // one listed last wins.
                var last = DailyData.Where(d => d.VolumeUsed != null).OrderBy(d => d.OccurDate).LastOrDefault();
                if (last == null) return "N/A";
                return $"{last.VolumeUsed / 1000.0:N2}{App.ResLoader["app_tankinfo_vm3"].Value}";
            }
        }

        public string GPSLocation
        {
            get
            {
                if (Tank == null) return null;
                // gpsLocation is preferred and gpsLocationInputed is used only when it is null or
                // empty; unlike the other texts, the result can be null rather than N/A.
                return string.IsNullOrEmpty(Tank.gpsLocation) ? Tank.gpsLocationInputed : Tank.gpsLocation;
            }
        }

        public string GPSLocationAddr
        {
            get
            {
                if (Tank == null) return "N/A";
                // Three address fields are tried in order and the first non-empty one wins; N/A
                // appears only when all three are empty.
                if (!string.IsNullOrEmpty(Tank.gpsAddrFull)) return Tank.gpsAddrFull;
                if (!string.IsNullOrEmpty(Tank.addrUnitFull)) return Tank.addrUnitFull;
                return string.IsNullOrEmpty(Tank.tankAddr) ? "N/A" : Tank.tankAddr;
            }
        }

        public string LastWarningTags => Tank == null ? "N/A" : TankViewModel.GetLiquidLevlShortString(Tank.liquidLevelState);

        /// <summary>
        /// The flow meter's part shows only for a tank whose device reports a flow.
        /// </summary>
        public bool ShowLLJ => Tank?.runningData?.LLJ_GKLL != null || Tank?.runningData?.LLJ_BKLL != null;

        /// <summary>
        /// Builds a new model and series on each call and replaces LineChartModel, so points from
        /// an earlier RefreshData are not carried over.
        /// </summary>
        public void initLineChart()
        {
            lineUsed = new OxyPlot.Series.LineSeries
            {
                Title = App.ResLoader["app_tankview_usage"].Value,
                StrokeThickness = 1f,
                Color = OxyColor.FromRgb(23, 136, 121)
            };
            var model = new PlotModel { IsLegendVisible = true, TitleFontSize = 12d };
            // The value axis starts at zero, and neither axis zooms or pans, so the whole month
            // stays in view.
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Minimum = 0, IsZoomEnabled = false, IsPanEnabled = false });
            model.Axes.Add(new DateTimeAxis { Position = AxisPosition.Bottom, StringFormat = "M/d", IsZoomEnabled = false, IsPanEnabled = false });
            model.Series.Add(lineUsed);
            LineChartModel = model;
        }

        /// <summary>
        /// Loads the tank, then its days of the last month. A failed call keeps what was shown.
        /// OccurDate is the day as yyyyMMdd.
        /// </summary>
        public async Task RefreshData(int tankId)
        {
            this.tankId = tankId;
            // The two responses are checked separately: a failed tank fetch still goes on to load
            // the days.
            var tankResp = await GlobalContent.Current.tankClient.GetTank(tankId);
            if (tankResp.IsOk() && tankResp.result != null)
            {
                Tank = tankResp.result;
            }
            // The range runs from midnight a month back to now, so a row for today is included if
            // the server has one.
            var dailyResp = await GlobalContent.Current.tankClient.GetTankDailyRunningDataEx(tankId, DateTime.Today.AddMonths(-1), DateTime.Now);
            if (dailyResp.IsOk() && dailyResp.result != null)
            {
                DailyData = dailyResp.result;
                // Setting DailyData notifies only DailyData, but CurrentUsageString also reads it,
                // so its change is raised here by hand.
                OnPropertyChanged(nameof(CurrentUsageString));
                if (lineUsed != null)
                {
                    var points = new List<DataPoint>();
                    // Points are added in date order, so the line is drawn left to right. A day
                    // without a use, or one whose OccurDate does not parse as eight yyyyMMdd
                    // digits forming a real day, is left out.
                    foreach (var day in dailyResp.result.OrderBy(d => d.OccurDate))
                    {
                        DateTime date;
                        if (day.VolumeUsed != null && DateTime.TryParseExact(day.OccurDate.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out date))
                        {
                            // The x value is the date converted to the axis's double, and the y
                            // value is the use divided by 1000, as in the texts.
                            points.Add(new DataPoint(DateTimeAxis.ToDouble(date), day.VolumeUsed.Value / 1000.0));
                        }
                    }
                    // The page's own refresh and its first load may run at once.
                    lock (lineUsed)
                    {
                        lineUsed.Points.Clear();
                        lineUsed.Points.AddRange(points);
                    }
                    // Passing true makes OxyPlot read the series data again before it redraws.
                    LineChartModel.InvalidatePlot(true);
                }
            }
        }

        private void OnCallMe()
        {
            // Uses the same test as ContactMan: without a mobile number a toast explains why, and
            // no dialer opens.
            if (Tank == null || string.IsNullOrEmpty(Tank.mobileNo))
            {
                GlobalHelper.ShowToast(App.ResLoader["app_tankinfo_no_mobile"].Value);
                return;
            }
            GlobalHelper.ShowToast(App.ResLoader["app_tankinfo_calling"].Value);
            // The tel: link hands the number, as stored, to the platform's dialer.
            Device.OpenUri(new Uri("tel:" + Tank.mobileNo));
        }
    }
}
