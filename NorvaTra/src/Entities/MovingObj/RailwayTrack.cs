/*
 * Holds one railway report row tied to a parent by the integer PJID; TLBGSJ is its only date and
 * is nullable, and every field besides id, PJID and TLBGSJ is a string.
 */
using System;

namespace NorvaTra.Entities.MovingObj
{
    public class RailwayTrack
    {
        public int id { get; set; }
        public int PJID { get; set; }
        public string TLBGBS { get; set; }
        public string TLBGZ { get; set; }
        public string TLBGJ { get; set; }
        public string TLBGCC { get; set; }
        public DateTime? TLBGSJ { get; set; }
        public string TLFZ { get; set; }
        public string TLFJ { get; set; }
        public string TLDZ { get; set; }
        public string TLDJ { get; set; }
        public string TLBGZDZ { get; set; }
        public string TLBGZJD { get; set; }
        public string TLBGZWD { get; set; }
    }
}
