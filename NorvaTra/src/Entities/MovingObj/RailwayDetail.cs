/*
 * Combines one railway record with three linked objects: a RailwayTrack, a TankInstance and a
 * TankBoxStatistic. The int? fields BGID and TANKID may be null.
 */
using System;
using NorvaTra.Entities.Station;

namespace NorvaTra.Entities.MovingObj
{
    public class RailwayDetail
    {
        public int id { get; set; }
        public string PJHM { get; set; }
        public DateTime QDZWSJ { get; set; }
        public string QDFZ { get; set; }
        public string QDDZ { get; set; }
        public int? BGID { get; set; }
        public RailwayTrack LastTrack { get; set; }
        public int? TANKID { get; set; } // 当前在用的罐箱实例
        public TankInstance Tank { get; set; }
        public TankBoxStatistic Statistic { get; set; } // 本次汇总
    }
}
