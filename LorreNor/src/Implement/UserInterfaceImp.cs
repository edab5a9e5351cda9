/*
 * Wraps the user-related REST endpoints: login, user and class details, password change, class
 * lists by permission, and system warnings. Each method makes a fresh REST client from
 * AbstractContent, sets a relative path, adds query parameters, and for most calls passes the
 * session token from GlobalContent. A null response is turned into a ResponseMessage with code
 * "400" and a message in Chinese and English, so callers always receive an object; otherwise the
 * server's response is returned unchanged. Login is the only method that changes instance state.
 */
using NorvaTra.Query;
using NorvaTra.Entities;
using LorreNor.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorvaTra;
using Plugin.XControlLib.Interface;
using Acr.UserDialogs;
using LorreNor.Model;
using Xamarin.Forms;

namespace LorreNor.Implement
{
    class UserInterfaceImp : IUserInterface
    {
        /// <summary>
        /// Set only by a successful Login on this instance; nothing else in this class reads them.
        /// </summary>
        private string _userName;
        
        private string _userPwd;

        /// <summary>
        /// Returns the server's response as is; a null body is reported as code "400" instead of
        /// null.
        /// </summary>
        public async Task<ResponseMessage<UserClass>> GetUserClassInfo(int classId)
        {
            ResponseMessage<UserClass> result = new ResponseMessage<UserClass>();

            string url = "/api/user/getuserclass";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("userToken", GlobalContent.Current.Token);
            rest.AddQueryString("id", classId.ToString());

            ResponseMessage<UserClass> res = await rest.Get<ResponseMessage<UserClass>>();
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return res;
        }

        public async Task<ResponseMessage<UserInfo>> GetUserDetail(int id)
        {
            ResponseMessage<UserInfo> result = new ResponseMessage<UserInfo>();

            string url = "/api/user/detail";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("userToken", GlobalContent.Current.Token);
            rest.AddQueryString("id", id.ToString());

            ResponseMessage<UserInfo> res = await rest.Get<ResponseMessage<UserInfo>>();
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return res;
        }

        /// <summary>
        /// Checks oldPwd against the password stored in the "Password" app setting before any
        /// request, so a wrong old password fails locally with code "400".
        /// </summary>
        public async Task<ResponseMessage> ChangePwd(string oldPwd, string newPwd1)
        {
            ResponseMessage result = new ResponseMessage();
            if (!App.AppSettings.GetValueOrDefault("Password", string.Empty, null).Equals(oldPwd))
            {
                result.code = "400";
                result.message = "旧密码校验错误！";
                result.message_en = "Old password is not correct!";
                return result;
            }

            string url = "/api/user/update";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("userToken", GlobalContent.Current.Token);
            // The new password travels in the query string with cp=true, while the body carries
            // only the current user's id and login name.
            rest.AddQueryString("cp", "true");
            rest.AddQueryString("password", newPwd1);

            UserInfo u = new UserInfo()
            {
                id = GlobalContent.Current.CurrentUser.Id,
                loginName = GlobalContent.Current.CurrentUser.LoginName
            };

            ResponseMessage<UserInfo> res = await rest.Post<ResponseMessage<UserInfo>>(u);
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            // These assignments fill the local result, but the method returns the server response
            // res.
            result.code = res.code;
            result.message = res.message;
            result.message_en = res.message_en;

            return res;
        }

        /// <summary>
        /// The popedom value is passed through unchanged as a query parameter to filter the class
        /// list.
        /// </summary>
        public async Task<ResponseMessage<List<UserClassSimple>>> GetPopedomClassListSimple(string popedom)
        {
            ResponseMessage<List<UserClassSimple>> result = new ResponseMessage<List<UserClassSimple>>();

            string url = "/api/user/popedom/getuserclasslistsimple";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("userToken", GlobalContent.Current.Token);
            rest.AddQueryString("popedom", popedom);

            ResponseMessage<List<UserClassSimple>> res = await rest.Get<ResponseMessage<List<UserClassSimple>>>();
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return res;
        }

        /// <summary>
        /// Unlike the other calls, the token comes from the caller rather than from GlobalContent.
        /// </summary>
        public async Task<ResponseMessage<List<WarningItem>>> GetWarningItems(
            string userToken, int top, int skip, string keyword = "", DateTime? begin = null, DateTime? end = null, int? parselect = null)
        {
            ResponseMessage<List<WarningItem>> result = new ResponseMessage<List<WarningItem>>();

            string url = "/api/sys/warning";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("userToken", userToken);
            rest.AddQueryString("top", top.ToString());
            rest.AddQueryString("skip", skip.ToString());
            rest.AddQueryString("keyword", keyword);
            // Dates go out as yyyy-MM-dd, so any time-of-day part is dropped; missing dates are
            // sent as empty values.
            rest.AddQueryString("begin", begin == null ? "" : ((DateTime)begin).ToString("yyyy-MM-dd"));
            rest.AddQueryString("end", end == null ? "" : ((DateTime)end).ToString("yyyy-MM-dd"));
            // parselect is added only when it has a value, so the server sees no such parameter
            // otherwise.
            if (parselect != null) rest.AddQueryString("parselect", parselect.ToString());

            ResponseMessage<List<WarningItem>> res = await rest.Get<ResponseMessage<List<WarningItem>>>();
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return res;
        }

        public async Task<ResponseMessage<UserTokenResponse>> Login(string name, string pwd)
        {
            ResponseMessage<UserTokenResponse> result = new ResponseMessage<UserTokenResponse>();

            // Sends the username and password as query parameters and needs no existing token.
            string url = "/api/auth/usertoken";
            IRestClient rest = AbstractContent.Current.restClient.NewInstance();
            rest.SetAddress(url);
            rest.AddQueryString("username", name);
            rest.AddQueryString("password", pwd);

            // Only a culture named exactly "en" selects English; "en-US" or any other name sends
            // "cn".
            if (App.ResLoader.GetCultureInfo().Name == "en")
                rest.AddQueryString("lang", "en");
            else
                rest.AddQueryString("lang", "cn");

            ResponseMessage<UserTokenResponse> res = await rest.Get<ResponseMessage<UserTokenResponse>>();
            if (res == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            // The credentials are kept only when the server reports success, so a failed attempt
            // leaves earlier values in place.
            if (res.IsOk())
            {
                _userName = name;
                _userPwd = pwd;
            }

            return res;
        }
    }
}
