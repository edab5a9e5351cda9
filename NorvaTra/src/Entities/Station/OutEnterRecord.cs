using System;

namespace NorvaTra.Entities.Station
{
    /// <summary>
    /// 资源站入出库核心记录表
    /// </summary>
    public class OutEnterRecord
    {
        /// <summary>
        /// 是资源绑定/解绑（0=绑定；1=解绑）
        /// </summary>
        public int IsBinding { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime BindingDate { get; set; } 

        /// <summary>
        /// 绑定操作员
        /// </summary>
        public int BindingUserID { get; set; }

        /// <summary>
        /// 解绑日期
        /// </summary>
        public Nullable<DateTime> UnbindingDate { get; set; }

        /// <summary>
        /// 解除绑定的操作员
        /// </summary>
        public Nullable<int> UnbindingUserID { get; set; }

        /// <summary>
        /// 站点信息
        /// </summary>
        public BaseStation Station { get; set; }

    }
}
