/*
 * Query filters for tank instances. QueryTankInstanceCondition extends DynamicCondition with
 * filters for level state, type, class, online state, medium, address, hardware and firmware
 * versions, identifiers, geography and favorites. GeoConditionRange describes a geographic area
 * through a range type, a limit and a list of points.
 */
using NorvaTra.Query;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    public class QueryTankInstanceCondition : NorvaTra.Query.DynamicCondition
    {
        public List<int> liquidLevelState { get; set; }

        public List<int> ignoreTankList { get; set; }

        public List<int> tankTypes { get; set; }
        /// <summary>
        /// maxVolume, isTruckTankQuery and getUserClass are non-nullable, so when unset they read
        /// as 0 or false.
        /// </summary>
        public float maxVolume { get; set; }
        public string keyword { get; set; }

        /// <summary>
        /// Several filters come both as a single nullable value and as a list: classId and
        /// classIds, online and onlines, liquidMediumID and liquidMediumIDs.
        /// </summary>
        public int? classId { get; set; }

        public List<int> classIds { get; set; }
        public int? online { get; set; }
        public List<int> onlines { get; set; }
        public bool? deleted { get; set; }
        public List<int> status { get; set; }
        public string status1 { get; set; }
        public bool? transfered { get; set; }

        public int? liquidMediumID { get; set; }
        public List<int> liquidMediumIDs { get; set; }
        public string addrUnitLevel1 { get; set; }
        public string addrUnitLevel2 { get; set; }
        public string addrUnitLevel3 { get; set; }

        public List<AddressCondition> addresses { get; set; }
        public int? modelTypeID { get; set; }

        public int? tankId { get; set; }

        public bool isTruckTankQuery { get; set; }

        public string psnNo { get; set; }
        public string tankNo { get; set; }

        public int? maxFirewareVer { get; set; }
        public List<int> hardwareVer { get; set; }

        public bool getUserClass { get; set; }

        public string sort { get; set; }

        public GeoConditionRange geoRange { get; set; }

        public bool? favorite { get; set; }
    }

    public class GeoConditionRange
    {
        public GeoConditionRangeEnum rangeType { get; set; }
        public int? limit { get; set; }
        public List<GeoPoint> points { get; set; }
    }
}
