/*
 * Describes one stretch of a moving object's trip between a begin station and an end station, each
 * held as a nullable ID and a name, optionally tied to an order and a step.
 */
using System;

namespace NorvaTra.Entities.MovingObj
{
    public class TrackSegment
    {
        public int ID { get; set; }
        public int ObjID { get; set; }
        public string SegmentCode { get; set; }
        public string SegmentTitle { get; set; }
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// Nullable, unlike BeginTime, so a segment can be held with only a start time.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public string TheMemo { get; set; }
        public int? OrderID { get; set; }
        public int? StepID { get; set; }
        public int? BeginStatonID { get; set; }
        public string BeginStationName { get; set; }
        public int? EndStationID { get; set; }
        public string EndStationName { get; set; }
        public DateTime? PlanArriveTime { get; set; }
    }
}
