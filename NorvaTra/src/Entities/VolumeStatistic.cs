/*
 * Data shapes for an index report. IndexReport bundles a TankStatistic of counts, grouped values
 * built from the generic IndexReportGroupItem types, a list of SimpleTankInfo entries and an
 * update time, while VolumeStatistic holds volume totals. SimpleTankInfo is the only type with
 * behavior: GetLatLng reads a position from one of its two location strings.
 */
using System;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
   public class VolumeStatistic
    {
        /// <summary>
        /// All totals and counts in these classes are non-nullable Int64, so an unset field reads
        /// as 0.
        /// </summary>
        public Int64 totalPhysicalVolume { get; set; }
        public Int64 totalVolume { get; set; }
        public Int64 totalTankPhysicalVolume { get; set; }
        public Int64 totalTankBoxPhysicalVolume { get; set; }
        public Int64 totalTankVolume { get; set; }
        public Int64 totalTankBoxVolume { get; set; }

     }

    public class TankStatistic
    {
        public Int64 totalCount { get; set; }
        public Int64 onlineCount { get; set; }
        public Int64 offlineCount { get; set; }

        public Int64 stopCount { get; set; }
        public Int64 errorCount { get; set; }
        public Int64 validCount { get; set; }
        public Int64 terminalCount { get; set; }
        public Int64 yardCount { get; set; }

        public Int64 offlineTerminalCount { get; set; }

        public Int64 errorTerminalCount { get; set; }

    }
    
    /// <summary>
    /// Pairs a string key with one value of any type; IndexReport uses it, for example, as
    /// IndexReportGroupItem&lt;Int64&gt; in liquidLevelState.
    /// </summary>
    public class IndexReportGroupItem<T>
    {
        public string Key { get; set; }

        public  T Value { get; set; }

    }

    public class IndexReportGroupItem<T1, T2>
    {
        public string Key { get; set; }

        public T1 Value1 { get; set; }
        public T2 Value2 { get; set; }

    }

    public class SimpleTankInfo
    {
        public int id { get; set; }
       
        public string gpsLocation { get; set; }
       
        public string gpsLocationInput { get; set; }

        public string tankName { get; set; }

        public string psnNo { get; set; }
        public string tankNo { get; set; }

        public int type    { get; set; }
        
        public string objType { get; set; }
        
        public float? v { get; set; }
        public int? o { get; set; }

        public string entity_name { get; set; }

        /// <summary>
        /// Tries gpsLocation first and gpsLocationInput second, skipping any string that is null,
        /// empty or exactly ",". The first usable string is passed to Earth.GetLngLatFromString
        /// with lng before lat, and that call's result is returned. When neither string is usable,
        /// it returns false and leaves lat, lng and speed unchanged.
        /// </summary>
        public bool GetLatLng(ref double lat,ref double lng, ref double speed)
        {
            if (!string.IsNullOrEmpty(gpsLocation)&&!gpsLocation.Equals(","))
            {
                return NorvaTra.Utility.Earth.GetLngLatFromString(gpsLocation, ref lng, ref lat,ref speed);
            }
            else if (!string.IsNullOrEmpty(gpsLocationInput) && !gpsLocationInput.Equals(","))
            {
                return NorvaTra.Utility.Earth.GetLngLatFromString(gpsLocationInput, ref lng, ref lat, ref speed);
            }
            return false;
        }

    }

    public class IndexReportDateLine<T>
    {
        public DateTime date { get; set; }
        public T value { get; set; }
    }

    public class IndexReport
    {
        public TankStatistic tankStatistic { get; set; }
        public List<IndexReportGroupItem<Int64>> liquidLevelState { get; set; }

        public List<SimpleTankInfo> tankList { get; set; }

        /// <summary>
        /// volumnByDate nests a list of dated Int64 values under each key, which gives one series
        /// per key.
        /// </summary>
        public List<IndexReportGroupItem<List<IndexReportDateLine<Int64>>>> volumnByDate { get; set; }

        public List<IndexReportGroupItem<float, int>> currentVolumn { get; set; }

        public List<IndexReportGroupItem<float, float>> reloadVolumn { get; set; }

        public List<IndexReportGroupItem<Int32>> checkTask { get; set; }

        public DateTime? updateTime { get; set; }

    }
}
