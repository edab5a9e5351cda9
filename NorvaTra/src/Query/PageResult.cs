using System.Collections.Generic;

namespace NorvaTra.Query
{
    /// <summary>
    /// 分页查询结果
    /// </summary>
    public class PageResult<TEntity>
    {
        /// <summary>
        /// 数据集合
        /// </summary>
        public List<TEntity> Result
        {
            get;
            set;
        }
        /// <summary>
        /// 记录统计
        /// </summary>
        public int TotalCount
        {
            get;
            set;
        }
        /// <summary>
        /// 分页数量
        /// </summary>
        public int PageSize
        {
            get;
            set;
        }
        /// <summary>
        /// 当前页面
        /// </summary>
        public int PageIndex
        {
            get;
            set;
        }
    }
}
