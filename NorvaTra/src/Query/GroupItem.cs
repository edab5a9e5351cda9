using System.Collections.Generic;

namespace NorvaTra.Query
{
    /// <summary>
    /// 实体分组结果
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TEntity"></typeparam>
    public class GroupItem<TKey, TEntity>:GroupItem
    {
        /// <summary>
        /// 分组数据集合
        /// </summary>
        public List<TEntity> ResultList
        {
            get;
            set;
        }
        /// <summary>
        /// 分组关键字
        /// </summary>
        public TKey Key
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Non-generic base so that counts can be read without knowing the key and entity types.
    /// </summary>
    public class GroupItem
    {
        /// <summary>
        /// 记录统计
        /// </summary>
        public int Count
        {
            get;
            set;
        }
    }
}
