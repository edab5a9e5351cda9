namespace NorvaTra.Query
{
    /// <summary>
    /// 条件逻辑
    /// </summary>
    public enum ConditionLogic
    {
        /// <summary>
        /// 与
        /// </summary>
        And = 0,

        /// <summary>
        /// 或
        /// </summary>
        Or = 1
    }
}
