using System.Collections.Generic;

namespace NorvaTra.Query
{
    /// <summary>
    /// 字段单项条件
    /// </summary>
    public class ConditionFieldItem:ConditionItem
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        public string FieldName
        {
            get;
            set;
        }

        /// <summary>
        /// 条件类型
        /// </summary>
        public ConditionOperator Operator
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 泛型字段查询条件
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public class ConditionFieldItem<TValue>:ConditionFieldItem
    {
        /// <summary>
        /// 比较值[单一比较值]
        /// </summary>
        public TValue Value
        {
            get;
            set;
        }

        /// <summary>
        /// 开始值[区间比较开始值]
        /// </summary>
        public TValue Begin
        {
            get;
            set;
        }
        /// <summary>
        /// 结束值[区间比较结束值]
        /// </summary>
        public TValue End
        {
            get;
            set;
        }
        /// <summary>
        /// 比较值列表[In查询]
        /// </summary>
        public List<TValue> Values
        {
            get;
            set;
        }
    }
}
