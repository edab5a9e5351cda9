/*
 * Types for the first report. Report1ConditionItem and Report1QueryCondition carry class, medium
 * and address filters plus a reference time. Report1Item is one result row, and Report1Response
 * adds a Statistics list to a paged response.
 */
using NorvaTra.Query;
using System;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    public class Report1ConditionItem
    {
        /// <summary>
        /// Each list and RefTime start out initialized, so a new condition item has empty lists and
        /// an empty string instead of nulls.
        /// </summary>
        public List<int> classIDs = new List<int>();
        public List<int> mediumTypes = new List<int>();
        public List<AddressItem> Addresses = new List<AddressItem>();
        public string RefTime = "";
    }

    public class Report1Item
    {
        public string id { get; set; }
        public string clientName { get; set; }
        public string addrProve { get; set; }

        public DateTime? refDateAndHour { get; set; }

        public string liquidMediumIDStr { get; set; }

        public int? curLiquidVolume { get; set; }
        public int? curReloadRequired { get; set; }
        public string curLiquidLevelState { get; set; }

        public int? curReloadToday { get; set; }
        public int? curOrderLiquidLevelVolume { get; set; }

        public int? curCriticalLiquidLevelVolume { get; set; }

        /// <summary>
        /// Derived from liquidMediumIDStr on every read; for example, "1" gives "LOX" and an
        /// unknown value gives "N/A".
        /// </summary>
        public string liquidMedium
        {
            get
            {
                return PublicDefine.GetLiquidNameByIndex(liquidMediumIDStr);
            }
        }
    }


    public class Report1Response : ResponseMessage<PageResult<Report1Item>>
    {
        public List<Report1Item> Statistics { get; set; }
    }

    public class Report1QueryCondition : DynamicCondition
    {
        public List<int> classIDs { get; set; }
        public List<int> mediumTypes { get; set; }
        public List<AddressCondition> Addresses { get; set; }
        public DateTime? RefTime { get; set; }

    }
}
