/*
 * Describes a group node, which nodeType marks as organisation, group or station, with contact,
 * address and GPS data. BaseStation extends it, and tanks and users reference it.
 */
using System;
using System.Collections.Generic;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 资源分组；部门/服务站
    /// </summary>
    public class UserClass
    {
        public int id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string className { get; set; }
        /// <summary>
        /// 启用标记
        /// </summary>
        public bool enabled { get; set; }

        /// <summary>
        /// 类型；0=群组节点；1=分组节点；2=站点节点；
        /// </summary>
        public Nullable<int> nodeType { get; set; }

        /// <summary>
        /// 分组编码
        /// </summary>
        public string classCode { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> lastModifyDate { get; set; }
        public string contectMan { get; set; }
        public string mobileNo { get; set; }
        public string classAddr { get; set; }
        /// <summary>
        /// The address levels are nullable ints here, while TankInstance keeps its addrUnitLevel
        /// fields as strings.
        /// </summary>
        public Nullable<int> addrUnitLevel1 { get; set; }
        public Nullable<int> addrUnitLevel2 { get; set; }
        public Nullable<int> addrUnitLevel3 { get; set; }
        public string addrUnitFull { get; set; }
        public string gpsLocation { get; set; }
        /// <summary>
        /// Non-nullable, so a new object starts as not deleted, and delectedDate stays null until
        /// set.
        /// </summary>
        public bool deleted { get; set; }
        public string classMemo { get; set; }
        public Nullable<DateTime> delectedDate { get; set; }

        /// <summary>
        /// 站点名称简写
        /// </summary>
        public string shortName { get; set; }
        public bool hasPopedom { get; set; }

        /// <summary>
        /// UserInfo.userClass can point back to a group, so a graph with both links filled in is
        /// cyclic.
        /// </summary>
        public List<UserInfo> userList { get; set; }
    }
}
