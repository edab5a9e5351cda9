namespace NorvaTra.Query
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class PageCondition
    {
        /// <summary>
        /// 每页数量
        /// </summary>
        public int pageSize { get; set; }
        /// <summary>
        /// 当前页
        /// </summary>
        public int pageIndex { get; set; }
    }
}
