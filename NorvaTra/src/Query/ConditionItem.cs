namespace NorvaTra.Query
{
    /// <summary>
    /// 查询条件基类
    /// </summary>
    public class ConditionItem
    {
        /// <summary>
        /// 逻辑
        /// </summary>
        public ConditionLogic Logic
        {
            // How this condition joins its siblings. The meaning of ConditionLogic is defined
            // outside this type.
            get;
            set;
        }
    }
}
