/*
 * Contract for reading system parameters asynchronously, each result wrapped in a ResponseMessage:
 * a list of parameter groups chosen by one names string, or a single item by parameter name.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using NorvaTra.Entities;
using NorvaTra.Query;

namespace LorreNor.Interface
{
    public interface ISysInterface
    {
        /// <summary>
        /// 获取系统参数列表
        /// </summary>
        /// <returns>The par list.</returns>
        /// <param name="names">Names.</param>
        Task<ResponseMessage<List<ParItemGroup>>> GetParList(string names);
        Task<ResponseMessage<SystemParameterItem>> GetSystemParameter(string paramName);
    }
}
