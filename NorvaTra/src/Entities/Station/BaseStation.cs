using System;
using NorvaTra.Entities;

namespace NorvaTra.Entities.Station
{
	/// <summary>
	/// 资源站点
	/// </summary>
	public class BaseStation : UserClass
	{
	    /// <summary>
	    /// Adds stock and daily in/out figures to a UserClass station node.
	    /// </summary>
	    public string UserClassName { get; set; }

		public Nullable<int> Area { get; set; }

		/// <summary>
		/// 箱位容量
		/// </summary>
		public Nullable<int> TankBoxMaxStock { get; set; }

        /// <summary>
        /// 子项记录数量
        /// </summary>
		public Nullable<int> ChildItemCount { get; set; }

		/// <summary>
		/// 物理总容量
		/// </summary>
		public Nullable<int> PhysicalCapacityTotal { get; set; }

	    /// <summary>
	    /// 当前总库存
	    /// </summary>
		public Nullable<int> CurrentVolume { get; set; }

		/// <summary>
        /// 当日入库记录数
		/// </summary>
		public Nullable<int> TodayInItemCount { get; set; }

		/// <summary>
        /// 当日出库记录数
		/// </summary>
		public Nullable<int> TodayOutItemCount { get; set; }

		/// <summary>
		/// 当日累计入库量
		/// </summary>
		public Nullable<int> TodayInVolume { get; set; }

		/// <summary>
		/// 当日累计出库量
		/// </summary>
		public Nullable<int> TodayOutVolume { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public Nullable<NorvaTra.Entities.StationState> StationState { get; set; }

        public string TypeName
        {
            get
            {
                // A null nodeType becomes -1 before the cast, so Enum2Name gets a value outside
                // the defined members instead of a null.
                return ResourceEnumTrans.Enum2Name((ResourceDefine)(this.nodeType ?? -1));
            }
        }

        public string StationStateString
        {
            // A null StationState is mapped to -1 in the same way as TypeName.
            get { return ResourceEnumTrans.Enum2Name((NorvaTra.Entities.StationState)((int?)this.StationState ?? -1)); }
        }
	}
}
