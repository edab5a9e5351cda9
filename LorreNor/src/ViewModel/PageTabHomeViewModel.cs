/*
 * Supplies the home tab with a summary of the user's tanks: counts per tank type, total physical
 * volume and overload overall and for terminals and tank boxes, and a line chart of recent volume
 * per liquid. RefreshData fetches the report from the report client, passes it to calcReportData
 * and saves its JSON in the settings under RunningData. SetReportJson feeds such saved JSON back
 * through the same calcReportData, so a saved report is rendered exactly like a fetched one.
 * calcReportData zeroes and recomputes every counter, rebuilds the eight liquid series and
 * publishes a new chart model. Errors reach the page through ShowMessageAction.
 */
using NorvaTra.Entities;
using LorreNor.Model;
using System;
using Plugin.XControlLib;
using NorvaTra.Query;
using Plugin.XControlLib.UI;
using System.ComponentModel;
using Xamarin.Forms;
using Plugin.Settings;
using OxyPlot.Series;
using System.Diagnostics;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Axes;

namespace LorreNor.ViewModel
{
    public class PageTabHomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by the page; showMessage calls it only when it is non-null, so messages are dropped
        /// without a handler.
        /// </summary>
        public Action<string> ShowMessageAction; //显示提示信息
        private string _messageCounter;
        private bool _showMessageCounter;
        private int _terminalCount;
        private int _tankboxCount;
        private int _tubeboxCount;
        private int _truckCount;
        private int _virtualboxCount;
        /// <summary>
        /// Read by GetReportJson and by the loops in calcReportData; assigned through the Report
        /// property so a change notification is raised.
        /// </summary>
        protected IndexReport _report;
        private OxyPlot.PlotModel _stackedBarModel;
        private OxyPlot.PlotModel _stackedBarModel2;
        private long _totalPhysicalVolume;
        private long _totalOverload;
        private long _totalTerminalPhysicalVolume;
        private long _totalTankboxPhysicalVolume;
        private long _totalTerminalOverload;
        private long _totalTankboxOverload;
        private OxyPlot.PlotModel _plotModelForOverload;
        /// <summary>
        /// Holds the eight series of the current chart, indexed by the liquid key of the report's
        /// volumnByDate; initLineChart replaces the array for each report.
        /// </summary>
        private OxyPlot.Series.LineSeries[] lineLiquidMediums;
        protected BindingList<TagItem> _tags;
        /// <summary>
        /// The eight line series are created afresh for each report's chart.
        /// </summary>
        public PageTabHomeViewModel()
        {
           
          
        }
        public string UserName
        {
            get
            {
                return GlobalContent.Current.CurrentUser.UserName;
            }
        }

        public string UserActorName
        {
            get
            {
                // Backslashes are trimmed at both ends of the class path; only the root
                // organisation value is translated for English, any other path is returned as
                // stored.
                if (GlobalContent.Current.CurrentUser!=null && !String.IsNullOrEmpty(GlobalContent.Current.CurrentUser.UserClassPath))
                {
                    var ret = GlobalContent.Current.CurrentUser.UserClassPath.Trim('\\');
                    if( ret== "平台组织" && App.ResLoader.GetCultureInfo().Name == "en")
                    {
                        ret = "Root Platform";
                    }          
                    return ret;
                }
                // Without a user or class path, a fixed label is returned in English or Chinese,
                // chosen by the current culture name.
                if(App.ResLoader.GetCultureInfo().Name == "en")
                {
                    return "Valdeno";
                }
                return "安捷汇平台";
            }
        }
        public string MessageCounter
        {
            get
            {
                return _messageCounter;
            }
            set
            {
                SetObservableProperty(ref _messageCounter, value);
            }
        }

        public bool ShowMessageCounter
        {
            get
            {
                return _showMessageCounter;
            }
            set
            {
                SetObservableProperty(ref _showMessageCounter, value);
            }
        }

        /// <summary>
        /// The counts and totals below are zeroed by Reset and recomputed by calcReportData; every
        /// set, including each increment there, goes through SetObservableProperty.
        /// </summary>
        public int TerminalCount
        {
            get
            {
                return _terminalCount;
            }
            set
            {
                SetObservableProperty(ref _terminalCount, value);
            }
        }

        public int TankboxCount
        {
            get
            {
                return _tankboxCount;
            }
            set
            {
                SetObservableProperty(ref _tankboxCount, value);
            }
        }

        public int TubeboxCount
        {
            get
            {
                return _tubeboxCount;
            }
            set
            {
                SetObservableProperty(ref _tubeboxCount, value);
            }
        }

        public int TruckCount
        {
            get
            {
                return _truckCount;
            }
            set
            {
                SetObservableProperty(ref _truckCount, value);
            }
        }
        public int VirtualboxCount
        {
            get
            {
                return _virtualboxCount;
            }
            set
            {
                SetObservableProperty(ref _virtualboxCount, value);
            }
        }
        /// <summary>
        /// Restores a report from JSON such as GetReportJson produced. A null result, e.g. from the
        /// text null, is ignored; parse errors are only logged and leave the current data
        /// untouched, and errors thrown inside calcReportData are logged too.
        /// </summary>
        public void SetReportJson(String json)
        {
            try{
                var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<IndexReport>(json);
                if (obj != null)
                {
                    calcReportData(obj);
                }

            }catch(Exception ex)
            {
                Console.WriteLine("SetReportJson exception: " + ex.ToString());
            }

        }
        public String GetReportJson()
        {
          // Returns an empty string instead of JSON when no report is held, e.g. after Reset.
          if( _report ==null)
            {
                return "";
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(_report);
        }
        public IndexReport Report
        {
            get
            {
                return _report;
            }
            set
            {
                SetObservableProperty(ref _report, value);
            }
        }

        public PlotModel StackedBarModel
        {
            get
            {
                return _stackedBarModel;
            }
            set
            {
                SetObservableProperty(ref _stackedBarModel, value);
            }
        }

        public PlotModel StackedBarModel2
        {
            get
            {
                return _stackedBarModel2;
            }
            set
            {
                SetObservableProperty(ref _stackedBarModel2, value);
            }
        }

        public long TotalPhysicalVolume
        {
            get
            {
                return _totalPhysicalVolume;
            }
            set
            {
                SetObservableProperty(ref _totalPhysicalVolume, value);
            }
        }

        public long TotalOverload
        {
            get
            {
                return _totalOverload;
            }
            set
            {
                SetObservableProperty(ref _totalOverload, value);
            }
        }

        public long TotalTerminalPhysicalVolume
        {
            get
            {
                return _totalTerminalPhysicalVolume;
            }
            set
            {
                SetObservableProperty(ref _totalTerminalPhysicalVolume, value);
            }
        }


        public long TotalTankboxPhysicalVolume
        {
            get
            {
                return _totalTankboxPhysicalVolume;
            }
            set
            {
                SetObservableProperty(ref _totalTankboxPhysicalVolume, value);
            }
        }


        public long TotalTerminalOverload
        {
            get
            {
                return _totalTerminalOverload;
            }
            set
            {
                SetObservableProperty(ref _totalTerminalOverload, value);
            }
        }


        public long TotalTankboxOverload
        {
            get
            {
                return _totalTankboxOverload;
            }
            set
            {
                SetObservableProperty(ref _totalTankboxOverload, value);
            }
        }

        public PlotModel PlotModelForOverload
        {
            get
            {
                return _plotModelForOverload;
            }
            set
            {
                SetObservableProperty(ref _plotModelForOverload, value);
            }
        }
        /// <summary>
        /// Zeroes every counter and total and clears Report; the chart models and Tags are left as
        /// they are.
        /// </summary>
        public void Reset()
        {
            this.TerminalCount = 0;
            this.TankboxCount = 0;
            this.TotalTankboxOverload = 0;
            this.TotalOverload = 0;
            this.TotalPhysicalVolume = 0;
            this.TotalTankboxPhysicalVolume = 0;
            this.TotalTerminalOverload = 0;
            this.TotalTerminalPhysicalVolume = 0;
            this.TruckCount = 0;
            this.TubeboxCount = 0;
            this.VirtualboxCount = 0;
            this.Report = null;
        }
        /// <summary>
        /// Builds eight fresh series, one per liquid index 0 to 7, each titled by
        /// GetLiquidNameByIndex with the same index and drawn 1 unit thick in a fixed color. The
        /// array length is what calcReportData uses to reject out-of-range keys.
        /// </summary>
        private void initLineChart()
        {
            lineLiquidMediums = new OxyPlot.Series.LineSeries[8];

            lineLiquidMediums[0] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(0),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(23,136,121)
            };
            lineLiquidMediums[1] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(1),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(23, 231, 112)
            };
            lineLiquidMediums[2] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(2),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(211, 110, 110)
            };
            lineLiquidMediums[3] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(3),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(12, 210, 12)
            };
            lineLiquidMediums[4] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(4),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(14, 41, 3)
            };
            lineLiquidMediums[5] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(5),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(122, 1, 32)
            };
            lineLiquidMediums[6] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(6),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(144, 11, 110)
            };
            lineLiquidMediums[7] = new OxyPlot.Series.LineSeries
            {
                Title = NorvaTra.Entities.PublicDefine.GetLiquidNameByIndex(7),
                StrokeThickness = 1f,
                Color = OxyPlot.OxyColor.FromRgb(65, 87, 210)
            };
        }

        private OxyPlot.Axes.AxisPosition CategoryAxisPosition()
        {
            // The two types compared are different, so the condition is false: this returns Left,
            // and ValueAxisPosition below returns Bottom.
            return typeof(OxyPlot.Series.BarSeries) == typeof(OxyPlot.Series.ColumnSeries)
                ? OxyPlot.Axes.AxisPosition.Bottom
                : OxyPlot.Axes.AxisPosition.Left;
        }

        private OxyPlot.Axes.AxisPosition ValueAxisPosition()
        {
            return typeof(OxyPlot.Series.BarSeries) == typeof(OxyPlot.Series.ColumnSeries)
                ? OxyPlot.Axes.AxisPosition.Left
                : OxyPlot.Axes.AxisPosition.Bottom;
        }
        public BindingList<TagItem> Tags
        {
            get
            {
                return _tags;
            }
            set
            {
                SetObservableProperty(ref _tags, value);
            }
        }
        private void showMessage(string msg)
        {
            if (ShowMessageAction != null)
            {
                ShowMessageAction(msg);
            }
        }
        /// <summary>
        /// Times the request and prints the elapsed milliseconds to the console. Exceptions from
        /// the awaited call are not caught here and reach the caller.
        /// </summary>
        public async Task RefreshData()
        {

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            var response = await GlobalContent.Current.reportClient.GetIndexReport();
            sw.Stop();
            Console.WriteLine("GetIndexReport cost: {0}ms", sw.ElapsedMilliseconds);
            sw.Restart();
            if (response.IsOk())
            {
                // A report without updateTime is stamped with the local time before processing, so
                // the saved JSON carries it too.
                if (!response.result.updateTime.HasValue)
                    response.result.updateTime = DateTime.Now;
                calcReportData(response.result);
                // Saved only after calcReportData has set Report, so GetReportJson returns the
                // JSON of this report.
                CrossSettings.Current.AddOrUpdateValue("RunningData", GetReportJson());//save runing data
            }
            else
            {
                // The resource text takes two arguments: the response code and the response
                // message.
                showMessage(string.Format(App.ResLoader["app_home_dataerror_2argument"].Value, response.code, response.message));
            }
        }
        private void calcReportData(IndexReport report)
        {
         
            Stopwatch sw = new Stopwatch();
            sw.Start();
            DateTime dtNow = System.DateTime.Now;
            // The date axis starts from six months back to now; it is narrowed later to the dates
            // actually drawn.
            double dateBeg = DateTimeAxis.ToDouble(dtNow.AddMonths(-6));
            double dateEnd = DateTimeAxis.ToDouble(dtNow);
            // Report is set first because the loops below read this.Report, not the parameter.
            this.Report = report;

            // All totals are zeroed before accumulating with +=, so a second report does not add
            // to the first.
            this.TerminalCount = 0;
            this.TruckCount = 0;
            this.TankboxCount = 0;
            this.VirtualboxCount = 0;
            this.TubeboxCount = 0;
            this.TotalPhysicalVolume = 0;
            this.TotalOverload = 0;
            this.TotalTankboxOverload = 0;
            this.TotalTankboxPhysicalVolume = 0;
            this.TotalTerminalOverload = 0;
            this.TotalTerminalPhysicalVolume = 0;
            //设置图表
            // Each chart gets series of its own, since a series belongs to one model.
            initLineChart();
            var model = new PlotModel
            {
                Title = App.ResLoader["app_pagetabhome_history_volume"].Value,
                IsLegendVisible = true,
                TitleFontSize = 12d
            };
            // Axes[0] is this value axis and Axes[1] the date axis; the code below reaches them by
            // those indices, so the add order matters. The maximum of 100 is replaced once the
            // data are scanned.
            model.Axes.Add(new OxyPlot.Axes.LinearAxis { Key = App.ResLoader["app_pagetabhome_cur_volume"].Value, AxislineColor = OxyColor.FromRgb(244, 245, 246), Position = AxisPosition.Left, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, TickStyle = TickStyle.Outside, IsZoomEnabled = false, IsPanEnabled = false, Minimum = 0, Maximum = 100 });
            model.Axes.Add(new OxyPlot.Axes.DateTimeAxis { Position = AxisPosition.Bottom, AxislineColor = OxyColor.FromRgb(244, 245, 246), StringFormat = "y/M/d", IsZoomEnabled = false, IsPanEnabled = false, Minimum = dateBeg, Maximum = dateEnd });

            
            // A null or empty tankList leaves all counts and totals at zero.
            if (this.Report.tankList != null && this.Report.tankList.Count > 0)
            {
                foreach (var tank in this.Report.tankList)
                {
                    // A null volume or overload counts as 0; every tank adds to the overall
                    // totals, whatever its type.
                    this.TotalPhysicalVolume += (int)(tank.v==null?0:tank.v);
                    this.TotalOverload += tank.o==null? 0:(int)tank.o;
                    // Fixed, Portable, Semitrailer and FixIntelligent count as terminals, and only
                    // terminals and tank boxes get totals of their own. E.g. a Fixed tank with v
                    // 1200 and o null adds 1 to TerminalCount and 1200 to both TotalPhysicalVolume
                    // and TotalTerminalPhysicalVolume. Truck, tube box and virtual types only add
                    // to their count, and a type matching no case appears in the overall totals
                    // only.
                    switch ((TankModelType)tank.type)
                    {

                        case TankModelType.Fixed:
                        case TankModelType.Portable:
                        case TankModelType.Semitrailer:
                        case TankModelType.FixIntelligent:
                            this.TerminalCount++;
                            this.TotalTerminalPhysicalVolume += (int)(tank.v == null ? 0 : tank.v);
                            this.TotalTerminalOverload += tank.o == null ? 0 : (int)tank.o;
                            break;
                        case TankModelType.TankBox:
                            this.TankboxCount++;
                            this.TotalTankboxOverload += tank.o == null ? 0 : (int)tank.o;
                            this.TotalTankboxPhysicalVolume += (int)(tank.v == null ? 0 : tank.v);
                            break;
                        case TankModelType.CarBoxOnly:
                            this.TruckCount++;
                            break;
                        case TankModelType.TubeBox:
                            this.TubeboxCount++;
                            break;
                        case TankModelType.Virtual:
                            this.VirtualboxCount++;
                            break;
                    }

                }
               
            }
            sw.Stop();
            // Each phase is timed with the same stopwatch and logged to the console; Restart
            // begins the next phase from zero.
            Console.WriteLine("----- proc Tanklist cost: {0}ms", sw.Elapsed.TotalMilliseconds);
            sw.Restart();
            {
                // Only points from the last month are drawn, although the date axis started at six
                // months.
                DateTime dtMonthBefore = System.DateTime.Now.AddMonths(-1);
                double maxVolValue = 0;
                // minDate and maxDate start at opposite extremes so the first point in range sets
                // both.
                DateTime minDate = System.DateTime.MaxValue;
                DateTime maxDate = System.DateTime.MinValue;

                foreach (var liquids in this.Report.volumnByDate)
                {
                    // Keys are liquid indexes as text, e.g. "3" selects the fourth series. A
                    // non-numeric key makes Int32.Parse throw and ends the method; keys outside 0
                    // to 7 are skipped.
                    int index = Int32.Parse(liquids.Key);
                    if (index < 0 || index >= lineLiquidMediums.Length) continue;
                    
                    foreach (var item in liquids.Value)
                    {
                        if (item.date < dtMonthBefore) continue;
                        // Values are divided by 1000, e.g. 25000 becomes 25.0 both on the chart
                        // and in the maximum.
                        var volume = item.value / 1000.0;
                        if( volume > maxVolValue)
                        {
                            maxVolValue = volume;
                        }
                        if(item.date > maxDate)
                        {
                            maxDate = item.date;
                        }
                        if(item.date < minDate)
                        {
                            minDate = item.date;
                        }
                        // A failure to add one point is logged and the loop goes on with the next.
                        try
                        {
                            // The series were made afresh above, so a refresh draws only this
                            // report's points.
                            lineLiquidMediums[index].Points.Add(DateTimeAxis.CreateDataPoint(item.date, volume));
                        }catch(Exception ex)
                        {
                            Console.WriteLine("Add DateTime Axis exception!"+ ex.ToString());
                        }
                    }

                    // A series is added for each valid key even when none of its points fell in
                    // the last month.
                    model.Series.Add(lineLiquidMediums[index]);
                }
                // The value axis tops out 10 above the largest drawn volume, e.g. 25.0 gives 35;
                // with no points in range it becomes 10.
                model.Axes[0].Maximum = maxVolValue + 10;
                // With no points in range, minDate stays at MaxValue and maxDate at MinValue, and
                // the axis keeps its six months.
                if (minDate <= maxDate)
                {
                    // The date axis then spans exactly the first to the last drawn date.
                    model.Axes[1].Minimum = DateTimeAxis.ToDouble(minDate);
                    model.Axes[1].Maximum = DateTimeAxis.ToDouble(maxDate);
                }
                sw.Stop();
                Console.WriteLine("----- proc plotModel cost: {0}ms", sw.Elapsed.TotalMilliseconds);
                sw.Restart();
                // The model is published only after all series and axes are set, so the bound view
                // receives a complete chart.
                this.PlotModelForOverload = model;
                sw.Stop();
                Console.WriteLine("----- proc update cost: {0}ms", sw.Elapsed.TotalMilliseconds);
            }
        }

    }
}
