/*
 * Holds one tank's figures for one day: opening and closing volume with their times, volume used
 * and recharged, and five parallel series of 24 hourly slots numbered 00 to 23, for volume (H),
 * time (T), pressure (P) and two temperatures (TA, TB). Slots sharing a suffix belong to the same
 * hour, so reading hour 7 means taking H07, T07, P07, TA07 and TB07 together. Every measured value
 * is nullable, so a day can be partly filled. All time points are plain long numbers rather than
 * DateTime.
 */
using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 储罐每日数据
    /// </summary>
    public class TankDailyRunningData
    {
        /// <summary>
        /// Paired with OccurDate to say which tank and which day a record's figures belong to.
        /// </summary>
        public int TankID { get; set; }
        /// <summary>
        /// Stored as a long like every time field here, so writers and readers must agree on one
        /// numeric encoding for it to convert back.
        /// </summary>
        public long OccurDate { get; set; }

        //用水量数据
        /// <summary>
        /// 起始量
        /// </summary>
        public Nullable<int> VolumeBegin { get; set; }
        /// <summary>
        /// 起始量时刻
        /// </summary>
        public Nullable<long> VolumeBeginTime { get; set; }
        /// <summary>
        /// 结束量
        /// </summary>
        public Nullable<int> VolumeEnd { get; set; }
        /// <summary>
        /// 结束量时刻
        /// </summary>
        public Nullable<long> VolumeEndTime { get; set; }
        /// <summary>
        /// 用水量
        /// </summary>
        public Nullable<int> VolumeUsed { get; set; }
        /// <summary>
        /// 充水量
        /// </summary>
        public Nullable<int> VolumeRecharged { get; set; }
        /// <summary>
        /// 充水时刻
        /// </summary>
        public Nullable<long> VolumeRechargedTime { get; set; }

        //每小时的数据

        //水量
        public Nullable<int> H00 { get; set; }
        /// <summary>
        /// The hourly volume series starts at H00. Each slot is an int, matching VolumeBegin and
        /// VolumeEnd, so differences between hours stay in whole units.
        /// </summary>
        public Nullable<int> H01 { get; set; }
        public Nullable<int> H02 { get; set; }
        public Nullable<int> H03 { get; set; }
        public Nullable<int> H04 { get; set; }
        public Nullable<int> H05 { get; set; }
        public Nullable<int> H06 { get; set; }
        public Nullable<int> H07 { get; set; }
        public Nullable<int> H08 { get; set; }
        public Nullable<int> H09 { get; set; }
        /// <summary>
        /// The slots are separate properties rather than an array, so code that walks the day hour
        /// by hour has to name each one or use reflection.
        /// </summary>
        public Nullable<int> H10 { get; set; }
        public Nullable<int> H11 { get; set; }
        public Nullable<int> H12 { get; set; }
        public Nullable<int> H13 { get; set; }
        public Nullable<int> H14 { get; set; }
        public Nullable<int> H15 { get; set; }
        public Nullable<int> H16 { get; set; }
        public Nullable<int> H17 { get; set; }
        public Nullable<int> H18 { get; set; }
        public Nullable<int> H19 { get; set; }
        public Nullable<int> H20 { get; set; }
        public Nullable<int> H21 { get; set; }
        public Nullable<int> H22 { get; set; }
        /// <summary>
        /// H23 ends the volume series; there is no slot 24 to hold a reading at the next midnight.
        /// </summary>
        public Nullable<int> H23 { get; set; }

        //时刻
        public Nullable<long> T00 { get; set; }
        /// <summary>
        /// The time series starts at T00. Each T slot is a long like VolumeBeginTime and marks the
        /// moment for the H slot with the same suffix.
        /// </summary>
        public Nullable<long> T01 { get; set; }
        public Nullable<long> T02 { get; set; }
        public Nullable<long> T03 { get; set; }
        public Nullable<long> T04 { get; set; }
        public Nullable<long> T05 { get; set; }
        public Nullable<long> T06 { get; set; }
        public Nullable<long> T07 { get; set; }
        public Nullable<long> T08 { get; set; }
        public Nullable<long> T09 { get; set; }
        public Nullable<long> T10 { get; set; }
        public Nullable<long> T11 { get; set; }
        public Nullable<long> T12 { get; set; }
        public Nullable<long> T13 { get; set; }
        public Nullable<long> T14 { get; set; }
        public Nullable<long> T15 { get; set; }
        public Nullable<long> T16 { get; set; }
        public Nullable<long> T17 { get; set; }
        public Nullable<long> T18 { get; set; }
        public Nullable<long> T19 { get; set; }
        public Nullable<long> T20 { get; set; }
        public Nullable<long> T21 { get; set; }
        public Nullable<long> T22 { get; set; }
        /// <summary>
        /// T23 closes the time series and pairs with H23, P23, TA23 and TB23.
        /// </summary>
        public Nullable<long> T23 { get; set; }

        //压力
        public Nullable<float> P00 { get; set; }
        /// <summary>
        /// Pressure is the only hourly series held as float, so it can carry fractions such as
        /// 1.25.
        /// </summary>
        public Nullable<float> P01 { get; set; }
        public Nullable<float> P02 { get; set; }
        public Nullable<float> P03 { get; set; }
        public Nullable<float> P04 { get; set; }
        public Nullable<float> P05 { get; set; }
        public Nullable<float> P06 { get; set; }
        public Nullable<float> P07 { get; set; }
        public Nullable<float> P08 { get; set; }
        public Nullable<float> P09 { get; set; }
        public Nullable<float> P10 { get; set; }
        public Nullable<float> P11 { get; set; }
        public Nullable<float> P12 { get; set; }
        public Nullable<float> P13 { get; set; }
        public Nullable<float> P14 { get; set; }
        public Nullable<float> P15 { get; set; }
        public Nullable<float> P16 { get; set; }
        public Nullable<float> P17 { get; set; }
        public Nullable<float> P18 { get; set; }
        public Nullable<float> P19 { get; set; }
        public Nullable<float> P20 { get; set; }
        public Nullable<float> P21 { get; set; }
        public Nullable<float> P22 { get; set; }
        /// <summary>
        /// This is the last pressure slot, and like the others it may stay null.
        /// </summary>
        public Nullable<float> P23 { get; set; }

        //温度A
        public Nullable<int> TA00 { get; set; }
        /// <summary>
        /// Temperature A slots are ints, unlike the float WD1 in TankBoxStatistic, so assigning a
        /// float reading here needs an explicit cast that drops the fraction.
        /// </summary>
        public Nullable<int> TA01 { get; set; }
        public Nullable<int> TA02 { get; set; }
        public Nullable<int> TA03 { get; set; }
        public Nullable<int> TA04 { get; set; }
        public Nullable<int> TA05 { get; set; }
        public Nullable<int> TA06 { get; set; }
        public Nullable<int> TA07 { get; set; }
        public Nullable<int> TA08 { get; set; }
        public Nullable<int> TA09 { get; set; }
        public Nullable<int> TA10 { get; set; }
        public Nullable<int> TA11 { get; set; }
        public Nullable<int> TA12 { get; set; }
        public Nullable<int> TA13 { get; set; }
        public Nullable<int> TA14 { get; set; }
        public Nullable<int> TA15 { get; set; }
        public Nullable<int> TA16 { get; set; }
        public Nullable<int> TA17 { get; set; }
        public Nullable<int> TA18 { get; set; }
        public Nullable<int> TA19 { get; set; }
        public Nullable<int> TA20 { get; set; }
        public Nullable<int> TA21 { get; set; }
        public Nullable<int> TA22 { get; set; }
        /// <summary>
        /// Closes the TA series; TB below repeats the same 24-slot int layout for the second
        /// temperature.
        /// </summary>
        public Nullable<int> TA23 { get; set; }

        //温度B
        public Nullable<int> TB00 { get; set; }
        /// <summary>
        /// The second temperature series is laid out exactly like TA, so TAnn and TBnn can be
        /// compared hour by hour.
        /// </summary>
        public Nullable<int> TB01 { get; set; }
        public Nullable<int> TB02 { get; set; }
        public Nullable<int> TB03 { get; set; }
        public Nullable<int> TB04 { get; set; }
        public Nullable<int> TB05 { get; set; }
        public Nullable<int> TB06 { get; set; }
        public Nullable<int> TB07 { get; set; }
        public Nullable<int> TB08 { get; set; }
        public Nullable<int> TB09 { get; set; }
        public Nullable<int> TB10 { get; set; }
        public Nullable<int> TB11 { get; set; }
        public Nullable<int> TB12 { get; set; }
        public Nullable<int> TB13 { get; set; }
        public Nullable<int> TB14 { get; set; }
        public Nullable<int> TB15 { get; set; }
        public Nullable<int> TB16 { get; set; }
        public Nullable<int> TB17 { get; set; }
        public Nullable<int> TB18 { get; set; }
        public Nullable<int> TB19 { get; set; }
        public Nullable<int> TB20 { get; set; }
        public Nullable<int> TB21 { get; set; }
        public Nullable<int> TB22 { get; set; }
        /// <summary>
        /// This is the final slot of the last series; any further per-hour measure would need
        /// another set of 24 properties.
        /// </summary>
        public Nullable<int> TB23 { get; set; }

    }
}
