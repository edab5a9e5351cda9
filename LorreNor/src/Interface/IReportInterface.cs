using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using NorvaTra.Entities;
using NorvaTra.Query;


namespace LorreNor.Interface
{
    /// <summary>
    /// Covers three reports: stock (report 1), withdrawal (report 2) and withdrawal volume (report
    /// 3). Report 1 is taken at a single reference time, report 2 takes no time argument, and
    /// report 3 spans begin to end. The _new variants take an AddressItem instead of an address
    /// string and return a PageResult instead of a plain List. GetIndexReport takes no token,
    /// unlike the rest. Every call wraps its data in ResponseMessage, so callers check the response
    /// before reading the data.
    /// </summary>
    public interface IReportInterface
    {
        /// <summary>
        /// 获取首页报表
        /// </summary>
        /// <returns>The index report.</returns>
        Task<ResponseMessage<IndexReport>> GetIndexReport();

        /// <summary>
        /// 获取库存报表
        /// </summary>
        /// <returns>The EIM report.</returns>
        /// <param name="strToken">String token.</param>
        /// <param name="userClassId">User class identifier.</param>
        /// <param name="mediumType">Medium type.</param>
        /// <param name="addr">Address.</param>
        /// <param name="refTime">Reference time.</param>
        Task<ResponseMessage<List<Report1Item>>> getReport1(string strToken, int userClassId, int mediumType, string addr, DateTime refTime);

        /// <summary>
        /// 获取提油报表
        /// </summary>
        /// <returns>The EIM report.</returns>
        /// <param name="strToken">String token.</param>
        /// <param name="userClassId">User class identifier.</param>
        /// <param name="mediumType">Medium type.</param>
        /// <param name="address">Address.</param>
        Task<ResponseMessage<List<Report2Item>>> getReport2(string strToken, int userClassId, int mediumType, string address);

         /// <summary>
        /// 提油量报表
        /// </summary>
        /// <param name="userClassId">User class identifier.</param>
        /// <param name="mediumType">Medium type.</param>
        /// <param name="addr">Address.</param>
        /// <param name="begin">Begin.</param>
        /// <param name="end">End.</param>
        Task<ResponseMessage<List<Report3Item>>> QueryReport3(string userToken, int userClassId, int mediumType, string addr, DateTime begin, DateTime end);

        /// <summary>
        /// 获取库存报表2
        /// </summary>
        /// <param name="userToken"></param>
        /// <param name="userClassId"></param>
        /// <param name="mediumType"></param>
        /// <param name="addr"></param>
        /// <param name="refTime"></param>
        /// <returns></returns>
        Task<ResponseMessage<PageResult<Report1Item>>> getReport1_new(string userToken, int userClassId, int mediumType, AddressItem addr, DateTime refTime);

        /// <summary>
        /// 获取提油报表
        /// </summary>
        /// <returns></returns>
        Task<ResponseMessage<PageResult<Report2Item>>> getReport2_new(string userToken, int userClassId, int mediumType, AddressItem addr);



        /// <summary>
        /// 提油量报表
        /// </summary>
        /// <param name="userClassId">User class identifier.</param>
        /// <param name="mediumType">Medium type.</param>
        /// <param name="addr">Address.</param>
        /// <param name="begin">Begin.</param>
        /// <param name="end">End.</param>
        Task<ResponseMessage<PageResult<Report3Item>>> getReport3_new(string userToken, int userClassId, int mediumType,AddressItem addr,  DateTime begin, DateTime end);
    }
}
