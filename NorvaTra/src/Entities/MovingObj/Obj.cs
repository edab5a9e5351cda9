/*
 * Describes one moving object: its identifiers, class and name, plus its last known time, position
 * and speed.
 */
using System;

namespace NorvaTra.Entities.MovingObj
{
    public class Obj
    {
        public int ID { get; set; }
		public string InerID { get; set; }
		public string ObjCode { get; set; }
		public int UserClassID { get; set; }
        public string ClassName { get; set; }
        public string ClassTree { get; set; }
		public string ObjName { get; set; }
		public int ObjType { get; set; }
		public string ObjCallSign { get; set; }
		public string ObjMemo { get; set; }
		public string ExtraMetadata { get; set; }
		/// <summary>
		/// The last-known fields are nullable, so an object with no recorded position can still be
		/// represented.
		/// </summary>
		public DateTime? LastCoordUpdate { get; set; }
        public double? LastLng { get; set; }
        public double? LastLat { get; set; }
        public double? LastSpeed { get; set; }
    }
}
