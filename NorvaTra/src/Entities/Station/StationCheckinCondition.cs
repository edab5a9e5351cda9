namespace NorvaTra.Entities.Station
{
    /// <summary>
    /// 用于站点转移（入库、出库）的几个参数实体
    /// </summary>
    public class StationCheckinCondition
    {
        /// <summary>
        /// 站点类型
        /// </summary>
        public int stationType { get; set; }

        /// <summary>
        /// 站点id
        /// </summary>
        public int stationId { get; set; }

        /// <summary>
        /// 箱体类型(1=储罐,2=车辆)
        /// </summary>
        public int objType { get; set; }

        /// <summary>
        /// 箱体List,多个ID之间用逗号隔开
        /// </summary>
        public string objIds { get; set; }

        /// <summary>
        /// 备注说明
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 绑定站点（入库用，记录当前真实的站点，这个有可能与stationId不一样）
        /// </summary>
        public string bindingStation { get; set; }

        /// <summary>
        /// 解绑站点（入库用，记录当前真实的站点，这个有可能与stationId不一样）
        /// </summary>
        public string unbindStation { get; set; }

        /// <summary>
        /// bindingTicketNo is used for check-in and unbindTicketNo for check-out.
        /// </summary>
        public string bindingTicketNo { get; set; }

        public string unbindTicketNo { get; set; }
    }
}
