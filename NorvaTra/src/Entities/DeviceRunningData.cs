/*
 * Holds one device's latest running readings and fills them from a JSON document of grouped items.
 * ParseFromRunningJsonData deserializes the text into RunningDataEntity and walks its GroupItem
 * list in order. It copies Basic group fields (level, volume, daily average) and Extends group
 * fields (flow meter, pressures, GPS, battery, temperatures) onto this object, so later groups
 * overwrite earlier ones. The read-only _STR properties then turn the nullable flow-meter readings
 * into display text with units, and show N/A where a reading is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 设备运行数据
    /// </summary>
    public class DeviceRunningData
    {
        /// <summary>
        /// 使用百分比
        /// </summary>
        public float? YWBFB { get; set; }
        /// <summary>
        /// 当前液位
        /// </summary>
        public string YW_Str { get; set; }
        /// <summary>
        /// 液位(mm)
        /// </summary>
        public int? YWGD { get; set; }
        /// <summary>
        /// 运行秒数
        /// </summary>
        public float? RunningSeconds { get; set; }
        /// <summary>
        /// 当前容积
        /// </summary>
        public float? YL { get; set; }
        /// <summary>
        /// 当前日均
        /// </summary>
        public int? DQRJ { get; set; }
        /// <summary>
        /// 调节阀当前参考量[实时流量值]JZ_CGLX:1—5V 2—8V 3—4~20mA 4-kHz,  
        /// </summary>
        public int? JZ_CGLX { get; set; }
        /// <summary>
        /// 流量计：[实时值]
        /// </summary>
        public float? LLJ_GKLL { get; set; }
        /// <summary>
        /// 流量计[标况体积值（累计量）]
        /// </summary>
        public float? LLJ_BKTJZL { get; set; }
        /// <summary>
        /// 流量计:[标况体积流量（实时值）]
        /// </summary>
        public float? LLJ_BKLL {get;set;}
        /// <summary>
        /// 流量计：[温度]
        /// </summary>
        public float? LLJ_WD { get; set; }
        /// <summary>
        /// 流量计：[压力]
        /// </summary>
        public float? LLJ_YL { get; set; }
        /// <summary>
        /// 标况值（累计量）
        /// </summary>
        public string LLJ_BKTJZL_STR {
            // Each _STR getter follows this pattern: a null reading gives N/A, otherwise the
            // value's current-culture ToString plus a unit, e.g. 12.5 gives 12.5nM³.
            get {
                if (!LLJ_BKTJZL.HasValue)
                    return "N/A";
                return LLJ_BKTJZL.Value.ToString() + "nM³";
            } 
        }
        /// <summary>
        /// 标况流量（实时）
        /// </summary>
        public string LLJ_BKLL_STR
        {
            get
            {
                if (!LLJ_BKLL.HasValue)
                    return "N/A";
                return LLJ_BKLL.Value.ToString() + "nM³/h";
            }
        }
        /// <summary>
        /// 实时体积流量
        /// </summary>
        public string LLJ_GKLL_STR
        {
            get
            {
                if (!LLJ_GKLL.HasValue)
                    return "N/A";
                return LLJ_GKLL.Value.ToString() + "nM³/h";
            }
        }
        /// <summary>
        /// 温度
        /// </summary>
        public string LLJ_WD_STR
        {
            get
            {
                if (!LLJ_WD.HasValue)
                    return "N/A";
                return LLJ_WD.Value.ToString() + "℃";
            }
        }
        /// <summary>
        /// 压力
        /// </summary>
        public string LLJ_YL_STR
        {
            get
            {
                if (!LLJ_YL.HasValue)
                    return "N/A";
                // The raw pressure is divided by 100 and rounded to two decimals before the unit
                // is added, e.g. 12345 gives 123.45bar.
                return Math.Round(LLJ_YL.Value / 100.0, 2).ToString()+ "bar";
            }
        }
        /// <summary>
        /// 电压
        /// </summary>
        public float? DY { get; set; }
        /// <summary>
        /// 电量
        /// </summary>
        public float? DL { get; set; }
        /// <summary>
        /// GPS坐标
        /// </summary>
        public string GPS { get; set; }
        /// <summary>
        /// 温度1
        /// </summary>
        public float? WD1 { get; set; }
        /// <summary>
        /// 温度2
        /// </summary>
        public float? WD2 { get; set; }
        /// <summary>
        /// 状态更新时间
        /// </summary>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// 参数上送PREQ
        /// </summary>
        public int SendPreq { get; set; }

        /// <summary>
        /// 介质动力压力P0
        /// </summary>
        public float? VacuumAStatus { get; set; }
        /// <summary>
        /// 介质动力压力P1 保护限
        /// </summary>
        public float? VacuumAMaxUseMonths { get; set; }
        /// <summary>
        /// 主回路压力P0
        /// </summary>
        public float? VacuumAValue { get; set; }
        /// <summary>
        /// 主回路压力P1 预报限
        /// </summary>
        public float? VacuumARate { get; set; }
        /// <summary>
        /// 介质动力压力P2
        /// </summary>
        public float? VacuumBStatus { get; set; }
        /// <summary>
        /// 介质动力压力P3 关断限
        /// </summary>
        public float? VacuumBMaxUseMonths { get; set; }
        /// <summary>
        /// 主回路压力P2
        /// </summary>
        public float? VacuumBValue { get; set; }
        /// <summary>
        /// 主回路压力P3 大回流限
        /// </summary>
        public float? VacuumBRate { get; set; }
        /// <summary>
        /// Returns true once the JSON is deserialized and walked, and false on any exception.
        /// Fields set before an exception keep their new values, and when no group of a kind
        /// appears, that kind's fields stay unchanged.
        /// </summary>
        public bool ParseFromRunningJsonData(string strJsonData)
        {
            try
            {
                // A null result, as for the JSON literal null, makes the next line throw; the
                // catch below turns that into false.
                var runningData = JsonConvert.DeserializeObject<RunningDataEntity>(strJsonData);
                // With no GroupItem list nothing is copied, yet SendPreq is still set and true
                // returned.
                if (runningData.GroupItem != null)
                {
                    foreach (var item in runningData.GroupItem)
                    {
                        // An item carrying both Basic and Extends is handled as Basic only,
                        // because the Extends branch is an else.
                        if (item.Basic != null)
                        {
                            // A missing RJBFB becomes 0 before being scaled down by 100.
                            YWBFB = (item.Basic.RJBFB ?? 0) / 100;
                            DQRJ = item.Basic.DQRJ;
                            YL = item.Basic.YL;
                            YWGD = item.Basic.GD;
                            RunningSeconds = item.Basic.WD;
                            JZ_CGLX = item.Basic.JZ_CGLX;
                       }
                        else
                            if (item.Extends != null)
                        {
                            // Bits 8 to 15 of XHQD are tested, and any non-zero value there
                            // triggers the scaling. The scaling acts on the YL left by an earlier
                            // Basic item, so the result depends on Basic preceding Extends in the
                            // list; a null YL stays null.
                            if (((item.Extends.XHQD >> 8)&0xff)>=1)
                            { 
                                //表示使用单位为吨，需要换算成M3
                                YL = YL / 100;
                            }
                            LLJ_GKLL = item.Extends.LLJ_GKLL;
                            LLJ_WD = item.Extends.LLJ_WD;
                            LLJ_BKLL = item.Extends.LLJ_BKLL;
                            LLJ_BKTJZL = item.Extends.LLJ_BKTJZL;
                            LLJ_YL = item.Extends.LLJ_YL;
                            VacuumAStatus = item.Extends.VacuumAStatus;
                            VacuumAMaxUseMonths = item.Extends.VacuumAMaxUseMonths;
                            VacuumARate = item.Extends.VacuumARate;
                            VacuumAValue = item.Extends.VacuumAValue;
                            VacuumBStatus = item.Extends.VacuumBStatus;
                            VacuumBMaxUseMonths = item.Extends.VacuumBMaxUseMonths;
                            VacuumBRate = item.Extends.VacuumBRate;
                            VacuumBValue = item.Extends.VacuumBValue;
                            // GPS is only updated when both coordinates are present; the string
                            // puts longitude first, the order Earth.GetLngLatFromString reads
                            // back.
                            if (item.Extends.GPSLatitude != null)
                            {
                                if (item.Extends.GPSLontitude != null)
                                {
                                    // Dividing by 1,000,000 turns an integer like 116397000 into
                                    // 116.397.
                                    double lng = item.Extends.GPSLontitude.Value / 1000000.0;
                                    double lat = item.Extends.GPSLatitude.Value / 1000000.0;
                                    GPS = string.Format("{0},{1}", lng, lat);
                                }
                            }
                            if (item.Extends.DCDQDY != null)
                            {
                                // The voltage reading is divided by 100, e.g. 360 becomes 3.6. A
                                // null reading leaves DY unchanged, unlike DL below, which is
                                // overwritten even with null.
                                DY = item.Extends.DCDQDY.Value / 100.0f;
                            }
                            DL = item.Extends.DCDLBFB;
                            WD1 = item.Extends.WD1;
                            WD2 = item.Extends.WD2;
                            // TimeStamp is reset to DateTime.MinValue on every Extends item rather
                            // than taken from the data.
                            TimeStamp = DateTime.MinValue;
                        }

                    }
                }
                // SendPreq is set to 300000 on every successful parse, whatever the input held.
                SendPreq = 5 * 60 * 1000;
                return true;
            }
            catch (Exception ex)
            {
                // The exception text goes only to Trace listeners; callers learn of the failure
                // solely through the false return.
                Trace.WriteLine("DeviceRunningData.ParseFromRunningJsonData() Exception:"+ex.ToString());
            }
            return false;
        }
    }

    /// <summary>
    /// Root object the parser deserializes into; only its GroupItem list is read, and GroupName is
    /// not used by the parser.
    /// </summary>
    public class RunningDataEntity
    {
        public string GroupName { get; set; }
        public List<RunningDataGroupItem> GroupItem { get; set; }
    }
}
