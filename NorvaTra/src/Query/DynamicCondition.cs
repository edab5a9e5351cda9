/*
 * Carries a paged query whose condition tree is built in ActualCondition and sent as JSON through
 * Condition.
 */
using Newtonsoft.Json;

namespace NorvaTra.Query
{
    /// <summary>
    /// 动态查询条件
    /// </summary>
    public class DynamicCondition:PageCondition
    {
        public DynamicCondition()
        {
            ActualCondition = new ConditionGroupItem();
        }
        /// <summary>
        /// 动态查询条件
        /// </summary>
        public JsonData Condition
        {
            get;
            set;
        }
        /// <summary>
        /// 实际查询条件
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public ConditionGroupItem ActualCondition
        {
            get;
            protected set;
        }
        public virtual void Update()
        {
            // Condition is a snapshot: edits to ActualCondition after Update are not seen until
            // Update runs again. ActualCondition itself is skipped by the JSON and XML
            // serializers.
            Condition =new JsonData() { Data = Newtonsoft.Json.Linq.JObject.FromObject(ActualCondition)};
        }

    }
}
