/*
 * Maps caller-supplied sort field names to LINQ ordering calls on an IQueryable. AddMap registers
 * a key selector under an upper-cased name and pre-builds ascending, descending and then-by
 * variants. GetOrderQuery looks up an OrderItem's field, applying an OrderBy variant for idx 0 and
 * a ThenBy variant after that. Calls must run in sort-key order, each feeding its result to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NorvaTra.Query
{
    /// <summary>
    /// 实体排序映射器
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public class OrderMapper<TEntity>
    {
       /// <summary>
       /// Keys are stored upper-cased, so lookups ignore letter case.
       /// </summary>
       private Dictionary<string, OrderFuncItem> mapDic = new Dictionary<string, OrderFuncItem>();

        /// <summary>
        /// 添加排序字段映射
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="key"></param>
        /// <param name="map"></param>
        public void AddMap<TKey>(string key, Expression<Func<TEntity, TKey>> map)
        {
            // Adding a name twice, even in different case, makes Dictionary.Add throw. The
            // selector stays an expression so Queryable can translate it. Example: AddMap("name",
            // e => e.Name), then Desc at idx 0, gives query.OrderByDescending(e => e.Name).
            mapDic.Add(key.ToUpper(),new OrderFuncItem()
            {
                OrderBy = q => q.OrderBy(map),
                OrderByDesc = q => q.OrderByDescending(map),
                ThenBy = q => q.ThenBy(map),
                ThenByDesc = q => q.ThenByDescending(map)
            });
        }
        /// <summary>
        /// 获取排序表达式
        /// </summary>
        /// <param name="orderItem"></param>
        /// <param name="query"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public IQueryable<TEntity> GetOrderQuery(OrderItem orderItem, IQueryable<TEntity> query, int idx)
        {
            // An unknown or null field name returns the query untouched, so a bad key at idx 0
            // leaves nothing ordered for later then-by calls.
            if (!mapDic.ContainsKey((orderItem.FieldName??"").ToUpper()))
            {
                return query;
            }
            var itemFunc = mapDic[(orderItem.FieldName ?? "").ToUpper()];
            if (idx > 0)
            {
                // This cast only succeeds when query came from an earlier call that applied an
                // OrderBy; otherwise it yields null and ThenBy cannot run.
                var orderedQuery = query as IOrderedQueryable<TEntity>;
                // Any value other than Asc sorts descending.
                if (orderItem.Order == OrderType.Asc)
                {
                    orderedQuery = itemFunc.ThenBy(orderedQuery);
                }
                else
                {
                    orderedQuery = itemFunc.ThenByDesc(orderedQuery);
                }
                return orderedQuery;
            }
            else
            {
                IQueryable<TEntity> orderQuery = query;
                if (orderItem.Order == OrderType.Asc)
                {
                    orderQuery= itemFunc.OrderBy(orderQuery);
                }
                else
                {
                    orderQuery= itemFunc.OrderByDesc(orderQuery);
                }
                return orderQuery;
            }
        }
        /// <summary>
        /// 排序键编辑
        /// </summary>
        private class OrderFuncItem
        {
            /// <summary>
            /// 升序
            /// </summary>
            public Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> OrderBy { get; set; }
            /// <summary>
            /// 降序
            /// </summary>
            public Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> OrderByDesc { get; set; }
            /// <summary>
            /// 二级升序
            /// </summary>
            public Func<IOrderedQueryable<TEntity>, IOrderedQueryable<TEntity>> ThenBy { get; set; }
            /// <summary>
            /// 二级降序
            /// </summary>
            public Func<IOrderedQueryable<TEntity>, IOrderedQueryable<TEntity>> ThenByDesc { get; set; }
        }
    }
}
