/*
 * Asynchronous contract for users and organisations: login by name and password, unread warnings,
 * organisation lists and details, and password change. Every call returns a ResponseMessage, typed
 * except for ChangePwd.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using NorvaTra.Entities;
using NorvaTra.Query;
using LorreNor.Model;

namespace LorreNor.Interface
{
    /// <summary>
    /// GetWarningItems pages with top and skip; keyword defaults to an empty string and begin, end
    /// and parselect default to null, so callers may leave out those filters.
    /// </summary>
    public interface IUserInterface
    {
        // 用户登录
        Task<ResponseMessage<UserTokenResponse>> Login(string name, string pwd);

        // 获取未读的预警
        Task<ResponseMessage<List<WarningItem>>> GetWarningItems(
            string userToken,
            int top,
            int skip,
            string keyword = "",
            DateTime? begin = null,
            DateTime? end = null,
            int? parselect = null);

        /// <summary>
        /// 获取机构列表
        /// </summary>
        /// <returns></returns>
        Task<ResponseMessage<List<UserClassSimple>>> GetPopedomClassListSimple(string popedom);

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="oldPwd"></param>
        /// <param name="newPwd1"></param>
        /// <returns></returns>
        Task<ResponseMessage> ChangePwd(string oldPwd, string newPwd1);

        /// <summary>
        /// 获取机构信息
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        Task<ResponseMessage<UserClass>> GetUserClassInfo(int classId);
    }
}
