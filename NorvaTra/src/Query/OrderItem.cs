/*
 * Names one sort key for a query: the field to sort on and its direction, consumed by OrderMapper.
 */
namespace NorvaTra.Query
{
    public class OrderItem
    {
        /// <summary>
        /// 排序检索字段名
        /// </summary>
        public string FieldName
        {
            get;
            set;
        }
        /// <summary>
        /// 排序方式[升序|降序]
        /// </summary>
        public OrderType Order
        {
            get;
            set;
        }
    }
}
