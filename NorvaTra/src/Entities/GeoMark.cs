/*
 * Data holders for map locations. GeoMark carries a mark's identity, class, type, audit fields,
 * status, address parts and contact data, and keeps its coordinates as strings. GeoPoint holds a
 * numeric lat/lng pair together with an id.
 */
using System;

namespace NorvaTra.Entities
{
    public class GeoMark
    {
        public int? ID { get; set; }

        public string MarkName { get; set; }

        public int? ClassID { get; set; }

        public int? MarkType { get; set; }

        public DateTime? CreateTime { get; set; }

        public int? Creator { get; set; }

        public int? Modifier { get; set; }

        public DateTime? ModifyTime { get; set; }

        public int? Status { get; set; }

        public string Property { get; set; }

        public string ExtProperty { get; set; }

        public string Address { get; set; }

        public string AddrUnitLevel1 { get; set; }
        public string AddrUnitLevel2 { get; set; }
        public string AddrUnitLevel3 { get; set; }
        public string AddrUnitFull { get; set; }
        public string Contact { get; set; }
        public string MobileNo { get; set; }

        /// <summary>
        /// Enable is a nullable signed byte rather than a bool, so it can hold values other than 0
        /// and 1, or null.
        /// </summary>
        public sbyte? Enable { get; set; }

        public string ClassName { get; set; }
        /// <summary>
        /// TotalFee is a plain double, so an unset value reads as 0 rather than null.
        /// </summary>
        public double TotalFee { get; set; }
        public string latitude { get; set; }
        public string lontitude { get; set; }
        
    }


    public class GeoPoint
    {
        public double lat { get; set; }
        public double lng { get; set; }

        public int id { get; set; }
    }
}
