namespace NorvaTra.Query
{
    /// <summary>
    /// 条件操作符
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 0,

        /// <summary>
        /// 不等于
        /// </summary>
        NotEqual = 1,

        /// <summary>
        /// 大于
        /// </summary>
        GreatThan = 2,

        /// <summary>
        /// 大于等于
        /// </summary>
        GreatThanOrEqual = 3,

        /// <summary>
        /// 小于
        /// </summary>
        LessThan = 4,

        /// <summary>
        /// 小于等于
        /// </summary>
        LessThanOrEqual = 5,

        /// <summary>
        /// 在...之间
        /// </summary>
        Between = 6,

        /// <summary>
        /// 起始于
        /// </summary>
        StartsWith = 7,

        /// <summary>
        /// 不起始于
        /// </summary>
        NotStartsWith = 8,

        /// <summary>
        /// 结束于
        /// </summary>
        EndsWith = 9,

        /// <summary>
        /// 不结束于
        /// </summary>
        NotEndsWith = 10,

        /// <summary>
        /// 包含
        /// </summary>
        Contains = 11,

        /// <summary>
        /// 不包含
        /// </summary>
        NotContains = 12,

        /// <summary>
        /// Matches when the field value is one of a given set of values.
        /// </summary>
        In = 13,

        /// <summary>
        /// Matches when the field value is none of a given set of values.
        /// </summary>
        NotIn = 14,
        /// <summary>
        /// 如
        /// </summary>
        Like = 15,
    }
}
