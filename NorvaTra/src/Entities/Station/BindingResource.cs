using System;

namespace NorvaTra.Entities.Station
{
    /// <summary>
    /// 资源绑定/解绑定信息表
    /// </summary>   
    public class BindingResource
    {
        /// <summary>
        /// 容器类型
        /// </summary>
        public int ContainerType { get; set; }

        /// <summary>
        /// 容器ID
        /// </summary>
        public int ContainerID { get; set; }

        /// <summary>
        /// 所载资源类型（主要是车）
        /// </summary>
        public int PassengerType { get; set; }

        /// <summary>
        /// 所载资源ID（主要是车）
        /// </summary>
        public int PassengerID { get; set; }

        /// <summary>
        /// 绑定日期
        /// </summary>
        public DateTime BindingDate { get; set; }

        /// <summary>
        /// 绑定操作员
        /// </summary>
        public int BindingUserID { get; set; }

        /// <summary>
        /// 关系标记记录状态
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// 绑定说明
        /// </summary>
        public string BindingMemo { get; set; }

        /// <summary>
        /// 解绑日期
        /// </summary>
        public Nullable<DateTime> UnbindingDate { get; set; }

        /// <summary>
        /// 解绑备注
        /// </summary>
        public string UnbindingMemo { get; set; }

        /// <summary>
        /// 解除绑定的操作员
        /// </summary>
        public Nullable<int> UnbindingUserID { get; set; }

        /// <summary>
        /// 绑定时是否为主体
        /// </summary>
        public bool? IsMain { get; set; }

        /// <summary>
        /// These are station names or ticket numbers given as text, not ids; they can differ from
        /// ContainerID.
        /// </summary>
        public string BindingStation { get; set; }

        public string UnbindStation { get; set; }

        public string BindingTicketNo { get; set; }

        public string UnbindTicketNo { get; set; }

        /// <summary>
        /// 记录在库状况
        /// </summary>
        public string StatusString
        {
            get
            {
                // Only container types 5 and 6 have a stock status; any other type shows "N/A". An
                // item counts as out of stock once UnbindingDate is set, whatever Valid holds.
                if (this.ContainerType == 6 || this.ContainerType == 5)
                {
                    if (UnbindingDate.HasValue)
                        return "已出库";
                    else
                        return "在库";
                }
                return "N/A";
            }
        }

        /// <summary>
        /// 关联的储罐信息
        /// </summary>
        public TankInstance Tank { get; set; }

        /// <summary>
        /// 储罐基本信息
        /// </summary>
        public TankBoxStatistic Statistic { get; set; }
    }
}
