/*
 * Types for the third report, which spreads values over twelve slots per row. Report3ConditionItem
 * and Report3QueryCondition carry class, medium and address filters plus a begin and an end.
 * Report3Item is one result row, whose Value0 through Value11 read from the valuesOfMonth array.
 * Report3Response adds a Statistics list to a paged response.
 */
using NorvaTra.Query;
using System;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    public class Report3ConditionItem
    {
        public List<int> classIDs = new List<int>();
        public List<int> mediumTypes = new List<int>();
        public List<AddressItem> Addresses = new List<AddressItem>();
        /// <summary>
        /// begin and end are strings here, but they are nullable DateTime in Report3QueryCondition.
        /// </summary>
        public string begin = "";
        public string end = "";
    }

    public class Report3Item
    {
        public string id { get; set; }
        public string clientName { get; set; }
        public string addrProve { get; set; }
        public string liquidMediumIDStr { get; set; }
        public string liquidMedium
        {
            get
            {
                return PublicDefine.GetLiquidNameByIndex(liquidMediumIDStr);
            }
        }

        /// <summary>
        /// Value0 through Value11 each call getSpecialValue with their own fixed index, so they
        /// stay in step with the array without copying it.
        /// </summary>
        public string Value0
        {
            get
            {
                return getSpecialValue(0);
            }
        }
        public string Value1
        {
            get
            {
                return getSpecialValue(1);
            }
        }
        public string Value2
        {
            get
            {
                return getSpecialValue(2);
            }
        }
        public string Value3
        {
            get
            {
                return getSpecialValue(3);
            }
        }
        public string Value4
        {
            get
            {
                return getSpecialValue(4);
            }
        }
        public string Value5
        {
            get
            {
                return getSpecialValue(5);
            }
        }
        public string Value6
        {
            get
            {
                return getSpecialValue(6);
            }
        }
        public string Value7
        {
            get
            {
                return getSpecialValue(7);
            }
        }
        public string Value8
        {
            get
            {
                return getSpecialValue(8);
            }
        }
        public string Value9
        {
            get
            {
                return getSpecialValue(9);
            }
        }

        public string Value10
        {
            get
            {
                return getSpecialValue(10);
            }
        }

        public string Value11
        {
            get
            {
                return getSpecialValue(11);
            }
        }

        /// <summary>
        /// Set by the caller, and any length is accepted; slots past its end read as empty strings.
        /// </summary>
        public string[] valuesOfMonth;

        /// <summary>
        /// Returns the element at index, or "" when the array is null or too short. For example,
        /// with three elements, index 2 returns the third element and index 5 returns "". A null
        /// element is returned as null.
        /// </summary>
        string getSpecialValue(int index)
        {
            if (valuesOfMonth != null && valuesOfMonth.Length > index)
            {
                return valuesOfMonth[index];
            }
            else
            {
                return "";
            }

        }
    }

    public class Report3QueryCondition : DynamicCondition
    {
        public List<int> classIDs { get; set; }
        public List<int> mediumTypes { get; set; }
        public List<AddressCondition> Addresses { get; set; }
        public DateTime? begin { get; set; }
        public DateTime? end { get; set; }

    }

    public class Report3Response : ResponseMessage<PageResult<Report3Item>>
    {
        public List<Report3Item> Statistics { get; set; }
    }
}
