/*
 * Types for the second report, which holds usage and reload figures per client and medium.
 * Report2ConditionItem and Report2QueryCondition carry class, medium and address filters.
 * Report2Item is one result row, and Report2Response adds a Statistics list to a paged response.
 */
using NorvaTra.Query;
using System;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    public class Report2ConditionItem
    {
        public List<int> classIDs = new List<int>();
        public List<int> mediumTypes = new List<int>();
        public List<AddressItem> Addresses = new List<AddressItem>();
    }

    public class Report2Item
    {
        public int id { get; set; }
        public string clientName { get; set; }
        public string addrProve { get; set; }
        public string liquidMediumIDStr { get; set; }
        /// <summary>
        /// Computed on every read from liquidMediumIDStr through PublicDefine, so it is never null;
        /// for example, "0" gives "LNG".
        /// </summary>
        public string liquidMedium
        {
            get
            {
                return PublicDefine.GetLiquidNameByIndex(liquidMediumIDStr);
            }
        }

        /// <summary>
        /// used_today and used_Yesterday are nullable long, while the week, month and year usage
        /// figures are nullable decimal.
        /// </summary>
        public Nullable<long> used_today { get; set; }
        public Nullable<long> used_Yesterday { get; set; }
        public Nullable<decimal> used_Week { get; set; }
        public Nullable<decimal> used_Month { get; set; }
        public Nullable<decimal> used_Year { get; set; }
        public Nullable<decimal> reloaded_Today { get; set; }//今日加注
        public Nullable<decimal> reloaded_Week { get; set; }//本周加注
        public Nullable<decimal> reloaded_Month { get; set; }//本月加注
        public Nullable<decimal> reloaded_Year { get; set; }//本年加注
        /// <summary>
        /// The count fields are plain long values, so a row with no reloads shows 0 rather than
        /// null, unlike the nullable amount fields.
        /// </summary>
        public long reloaded_Week_Counts { get; set; }      //本周加注次数
        public long reloaded_Month_Counts { get; set; }     //本月加注次数
        public long reloaded_Year_Counts { get; set; }      //本年加注次数
        public long reloaded_Day_Counts { get; set; }      //本日加注次数

    }

    public class Report2QueryCondition : DynamicCondition
    {
        public List<int> classIDs { get; set; }
        public List<int> mediumTypes { get; set; }
        public List<AddressCondition> Addresses { get; set; }

    }

    public class Report2Response : ResponseMessage<PageResult<Report2Item>>
    {
        public List<Report2Item> Statistics { get; set; }
    }
}
