namespace NorvaTra
{
    /// <summary>
    /// 地址查询
    /// </summary>
    public class AddressCondition
    {
        /// <summary>
        /// 国家
        /// </summary>
        public string addrUnitLevel0 { get; set; }
        /// <summary>
        /// 省
        /// </summary>
        public string addrUnitLevel1 { get; set; }
        /// <summary>
        /// 市
        /// </summary>
        public string addrUnitLevel2 { get; set; }
        /// <summary>
        /// 区
        /// </summary>
        public string addrUnitLevel3 { get; set; }
    }
}
