/*
 * Defines the response envelope: a result code with a message and an English message, an optional
 * typed result, and a paged variant adding totals. The Json.NET property order puts code first and
 * message second.
 */
using System;
using System.Collections.Generic;

namespace NorvaTra.Query
{
    public class ResponseMessage<TResult>:ResponseMessage
    {
        /// <summary>
        /// Order 3 places result after code and message in the JSON; message_en shares the same
        /// order value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(Order = 3)]
        public TResult result
        {
            get;
            set;
        }
    }
    /// <summary>
    /// 响应报文
    /// </summary>
    public class ResponseMessage
    {
        public ResponseMessage()
        {
            // A new response starts with code 0, which IsOk counts as success.
            code = "0";
            message = "";
        }
        /// <summary>
        /// 处理结果代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(Order = 1)]
        public string code
        {
            get;
            set;
        }
        /// <summary>
        /// 处理结果消息
        /// </summary>
        [Newtonsoft.Json.JsonProperty(Order = 2)]
        public string message
        {
            get;
            set;
        }
        /// <summary>
        /// 处理消息（英文）
        /// </summary>
        [Newtonsoft.Json.JsonProperty(Order = 3)]
        public string message_en
        {
            get;
            set;
        }
        /// <summary>
        /// 是否成功
        /// </summary>
        /// <returns></returns>
        public bool IsOk()
        {
            // A null or empty code is failure; otherwise only exactly 0 or 200 succeed, so 201 or
            // " 0" return false.
            if (string.IsNullOrEmpty(code))
                return false;
            return code.Equals("0") || code.Equals("200");
        }
    }

    /// <summary>
    /// 带分页查询条件结果
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    public class PaggingResponse<TResult>:ResponseMessage<List<TResult>>
    {
        /// <summary>
        /// 总计条数
        /// </summary>
        public int totalCount
        {
            get;
            set;
        }
        /// <summary>
        /// 每页个数
        /// </summary>
        public int pageSize
        {
            get;
            set;
        }
        /// <summary>
        /// 当前页数
        /// </summary>
        public int pageIndex
        {
            get;
            set;
        }
    }
}
