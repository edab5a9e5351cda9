using System;

namespace NorvaTra.Entities.Station
{
	/// <summary>
	/// 资源站点统计信息结果集
	/// </summary>	
	public class BaseStationStatistic
	{
	    /// <summary>
	    /// Flat result row holding the same figures as BaseStation, without the group fields.
	    /// </summary>
	    public int id { get; set; }
        public string className { get; set; }
        public string shortName { get; set; }

        /// <summary>
        /// 子项记录数量
        /// </summary>
        public Nullable<int> childItemCount { get; set; }

        /// <summary>
        /// 物理总容量
        /// </summary>
        public Nullable<int> physicalCapacityTotal { get; set; }

        /// <summary>
        /// 当前总库存
        /// </summary>
        public Nullable<int> currentVolume { get; set; }

        /// <summary>
        /// 当日入库记录数
        /// </summary>
        public Nullable<int> todayInItemCount { get; set; }

        /// <summary>
        /// 当日出库记录数
        /// </summary>
        public Nullable<int> todayOutItemCount { get; set; }

        /// <summary>
        /// 当日累计入库量
        /// </summary>
        public Nullable<int> todayInVolume { get; set; }

        /// <summary>
        /// 当日累计出库量
        /// </summary>
        public Nullable<int> todayOutVolume { get; set; }

	}
}
