/*
 * Builds a tree of query conditions: a group holds an ordered list of field conditions and nested
 * groups, each carrying its own Logic.
 */
using System.Collections.Generic;

namespace NorvaTra.Query
{
    /// <summary>
    /// 组合查询条件
    /// </summary>
    public class ConditionGroupItem:ConditionItem
    {
        /// <summary>
        /// Statement starts as an empty list so the Add methods can append at once; its public
        /// setter can still replace it.
        /// </summary>
        public ConditionGroupItem()
        {
            Statement = new List<ConditionItem>();
        }
        /// <summary>
        /// 查询字段列表
        /// </summary>
        public List<ConditionItem> Statement
        {
            get;
            set;
        }
        /// <summary>
        /// 添加字段查询条件
        /// </summary>
        /// <param name="fieldItem"></param>
        public void AddFieldCondition(ConditionFieldItem fieldItem)
        {
            Statement.Add(fieldItem);
        }
        /// <summary>
        /// 添加分组条件
        /// </summary>
        /// <param name="groupItem"></param>
        public void AddConditionGroup(ConditionGroupItem groupItem)
        {
            Statement.Add(groupItem);
        }
    }
}
