/*
 * One timestamped report for the object whose ID is ObjID; every measurement is nullable, so a
 * report can carry a time without coordinates, speed or heading.
 */
using System;

namespace NorvaTra.Entities.MovingObj
{
    public class ObjTrack
    {
        public int ObjID { get; set; }
        public DateTime TimeStamp  { get; set; }
        public double? Lat  { get; set; }
        public double? Lng  { get; set; }
        public double? Speed  { get; set; }
        public double? Course  { get; set; }
        public double? Heading  { get; set; }
        public string NavState  { get; set; }
        public string ExtraMetadata  { get; set; }
        public DateTime? CreateDate { get; set; }
    }
}
