namespace NorvaTra.Entities
{
    /// <summary>
    /// 消息条数实体
    /// </summary>
    public class WarningItemCounter
    {
        /// <summary>
        /// msgCount is the total number of messages, and unreaded counts the part of them not yet
        /// read.
        /// </summary>
        public int msgCount { get; set; }
        public int unreaded { get; set; } //未读数
    }
}
