/*
 * Holds a web user account with login, contact, status and role data, linked to its group both by
 * userClassID and by the userClass object.
 */
using System;
using System.Collections.Generic;
namespace NorvaTra.Entities
{
    /// <summary>
    /// web用户信息
    /// </summary>
    public class UserInfo
    {
        public int id { get; set; }
        public string loginName { get; set; }
        public string password { get; set; }
        /// <summary>
        /// 性别；true=男；false=女
        /// </summary>
        public Nullable<bool> sex { get; set; }
        /// <summary>
        /// 账号状态；0=正常；非0=不可用
        /// </summary>
        public Nullable<int> status { get; set; }
        public string userName { get; set; }
        public string mobileNo { get; set; }
        public string emailAddr { get; set; }
        public Nullable<DateTime> expireDate { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is 0 rather than absent.
        /// </summary>
        public int userClassID { get; set; }
        /// <summary>
        /// Also non-nullable: when never set it holds DateTime.MinValue, unlike the nullable login
        /// and expiry dates.
        /// </summary>
        public DateTime createDate { get; set; }
        public Nullable<int> userType { get; set; }
        public string userActor { get; set; }
        public Nullable<DateTime> lastLoginTime { get; set; }

        /// <summary>
        /// 最后登录地址
        /// </summary>
        public string lastLoginIP { get; set; }
        public string actorName { get; set; }
        public string classTree { get; set; }

        /// <summary>
        /// Can be null even when userClassID is set, since the two properties are filled
        /// independently.
        /// </summary>
        public UserClass userClass{ get; set; }

        /// <summary>
        /// 用户头像的URL
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// 用户的角色
        /// </summary>
        public List<BradavanUserRole>  RoleList{ get; set; }
    }
}
