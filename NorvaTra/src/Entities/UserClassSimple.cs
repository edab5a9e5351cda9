using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 单纯的部门分组信息
    /// </summary>
    public class UserClassSimple
    {
        /// <summary>
        /// Flat tree node; parent holds the parent node's id, so a tree is rebuilt by linking these
        /// ids.
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 启用标记
        /// </summary>
        public bool enabled { get; set; }

        public string className { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public bool deleted { get; set; }

        /// <summary>
        /// Parent group id as a plain int.
        /// </summary>
        public int parent { get; set; }

        /// <summary>
        /// /节点类型(0:组织节点;1:分组节点;2:站点节点)
        /// </summary>
        public Nullable<int> nodeType { get; set; }

        /// <summary>
        /// Whether the current user has rights on this node.
        /// </summary>
        public bool hasPopedom { get; set; }
    }
}
