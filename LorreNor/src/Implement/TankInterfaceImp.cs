/*
 * Fetches tank, moving-object and truck data from the server and wraps each reply in a
 * ResponseMessage. GetTank uses RestSharp directly against GlobalContent.apiUri and parses the
 * body with Json.NET. The other methods take a fresh client from
 * AbstractContent.Current.restClient.NewInstance(). Every request carries
 * GlobalContent.Current.Token as userToken, and a null reply becomes a code "400" message. Only
 * GetTankDailyRunningDataEx and QueryTankList also turn exceptions into such a message, and
 * QueryTankList also reports them to support by email.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorvaTra.Entities;
using MovingObj = NorvaTra.Entities.MovingObj;
using NorvaTra.Query;
using RestSharp;
using RestSharp.Deserializers;
using Newtonsoft.Json;
using Plugin.XControlLib;
using Plugin.XControlLib.Interface;

namespace LorreNor.Implement
{
    class TankInterfaceImp : Interface.ITankInterface
    {
        /// <summary>
        /// Sends tankId as a query string. With no try/catch, network or JSON errors reach the
        /// caller, and a null from deserialization is replaced by a code "400" reply.
        /// </summary>
        public async Task<ResponseMessage<TankInstance>> GetTank(int tankId)
        {
            ResponseMessage<TankInstance> result = new ResponseMessage<TankInstance>();
            var client = new RestClient(GlobalContent.apiUri);
            var request = new RestRequest("/api/tank/get", Method.GET);
            request.AddParameter("userToken", GlobalContent.Current.Token, ParameterType.QueryString);
            request.AddParameter("tankId", tankId.ToString(), ParameterType.QueryString);
            var response = await client.ExecuteGetTaskAsync(request);
            ResponseMessage<TankInstance> obj = JsonConvert.DeserializeObject<ResponseMessage<TankInstance>>(response.Content);
            if (obj == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }
            return obj;

        }

        /// <summary>
        /// Sends tankId and the begin and end times, formatted to the second, as query strings. Any
        /// exception is caught and returned as code "400", with its message copied into both
        /// message and message_en.
        /// </summary>
        public async Task<ResponseMessage<List<TankDailyRunningData>>> GetTankDailyRunningDataEx(int tankId, DateTime begin, DateTime end)
        {
            ResponseMessage<List<TankDailyRunningData>> result = new ResponseMessage<List<TankDailyRunningData>>();
            try
            {
                string url = "/api/tank/simplerunningdataex";
                var restClient = AbstractContent.Current.restClient.NewInstance();
                restClient.SetAddress(url);
                restClient.AddQueryString("userToken", GlobalContent.Current.Token);
                restClient.AddQueryString("tankId", tankId.ToString());
                restClient.AddQueryString("begin", begin.ToString("yyyy-MM-dd HH:mm:ss"));
                restClient.AddQueryString("end", end.ToString("yyyy-MM-dd HH:mm:ss"));
                var list = await restClient.Get<ResponseMessage<List<TankDailyRunningData>>>();
                if (list == null)
                {
                    result.code = "400";
                    result.message = "返回数据为空";
                    result.message_en = "Response is null";
                    return result;
                }
                return list;
            }
            catch (Exception e)
            {
                result.code = "400";
                result.message = e.Message;
                result.message_en = e.Message;
                return result;
            }
        }


        /// <summary>
        /// POSTs the caller's condition object with the token in the query. An exception is mailed
        /// to support with its full text through GlobalHelperEx.SendEmailToSupport. It is then
        /// returned as code "400", with the message prefixed in Chinese and English.
        /// </summary>
        public async Task<ResponseMessage<PageResult<ViewModel.TankViewModel>>> QueryTankList(QueryTankInstanceCondition condition)
        {
            ResponseMessage<PageResult<ViewModel.TankViewModel>> result = new ResponseMessage<PageResult<ViewModel.TankViewModel>>();
            try
            {
                string url = "/api/tank/query";
                var restClient = AbstractContent.Current.restClient.NewInstance();
                restClient.SetAddress(url);
                restClient.AddQueryString("userToken", GlobalContent.Current.Token);
                ResponseMessage<PageResult<ViewModel.TankViewModel>> list = await restClient.Post<ResponseMessage<PageResult<ViewModel.TankViewModel>>>(condition);
                if (list == null)
                {
                    result.code = "400";
                    result.message = "返回数据为空";
                    result.message_en = "Response is null";
                    return result;
                }
                // An error reply is handed back with the server's code and message; a successful
                // one throws, and so lands in the catch, if it has a null result or Result list.
                if (list.IsOk()) foreach(ViewModel.TankViewModel vm in list.result.Result)
                {
                    if (vm.tankModel != null)
                    {
                        string str = vm.tankModel.typeID.ToString();
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                GlobalHelperEx.SendEmailToSupport("QueryTankList exception()", e.ToString());
                result.code = "400";
                result.message = "查询中出现异常:" + e.Message;
                result.message_en = "Exception throwed out: " + e.Message;
                return result;
            }
        }

        /// <summary>
        /// Builds the query from the optional filters. keyword is always sent, as an empty string
        /// when null or empty, and ids is sent as given. classIds is added only when non-empty, and
        /// typeId, isPage, pageIndex and pageSize only when they have a value. isRecursion is
        /// always added and defaults to 1; a null there is sent as an empty value, because a
        /// Nullable without a value prints as an empty string. For example, typeId 3 with pageIndex
        /// null adds typeId=3 and no pageIndex.
        /// </summary>
        public async Task<ResponseMessage<PageResult<MovingObj.Obj>>> GetObjList(string userToken, string keyword, string ids, string classIds=null, int? typeId = null, int? isRecursion = 1, int? isPage = null, 
            int? pageIndex = null, int? pageSize= null)
        {
            ResponseMessage<PageResult<MovingObj.Obj>> result = new ResponseMessage<PageResult<MovingObj.Obj>>();
            string url = "/api/movingobj/all";
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress(url);
            restClient.AddQueryString("userToken", GlobalContent.Current.Token);
            if (String.IsNullOrEmpty(keyword))
                keyword = "";
            restClient.AddQueryString("keyword", keyword.ToString());
            restClient.AddQueryString("ids", ids);
            if (!String.IsNullOrEmpty(classIds))
                restClient.AddQueryString("classIds", classIds);
            if (typeId.HasValue)
                restClient.AddQueryString("typeId", typeId.ToString());
            restClient.AddQueryString("isRecursion", isRecursion.ToString());
            if (isPage.HasValue)
                restClient.AddQueryString("isPage", isPage.ToString());
            if (pageIndex.HasValue)
                restClient.AddQueryString("pageIndex", pageIndex.ToString());
            if (pageSize.HasValue)
                restClient.AddQueryString("pageSize", pageSize.ToString());
         
            ResponseMessage<PageResult<MovingObj.Obj>> response_obj = await restClient.Get<ResponseMessage<PageResult<MovingObj.Obj>>>();
            if (response_obj == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return response_obj;
        }

        /// <summary>
        /// Sends classId, keyword and jkzxTypeID in a POST body instead of as query strings, with a
        /// null jkzxTypeID sent as 0.
        /// </summary>
        public async Task<ResponseMessage<PageResult<TruckInstance>>> QueryTruckList(string userToken, int classId, string keyword, int? jkzxTypeID)
        {
            ResponseMessage<PageResult<TruckInstance>> result = new ResponseMessage<PageResult<TruckInstance>>();
            string url = "/api/truck/query";
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress(url);
            restClient.AddQueryString("userToken", GlobalContent.Current.Token);

            var req = new QueryTruckListRequest() { classId = classId, keyword = keyword, JkzxTypeID = jkzxTypeID ?? 0 };
            var response_obj = await restClient.Post<ResponseMessage<PageResult<TruckInstance>>>(req);
            if (response_obj == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }

            return response_obj;
        }
    }

    /// <summary>
    /// Body object that QueryTruckList POSTs to /api/truck/query.
    /// </summary>
    internal class QueryTruckListRequest
    {
        public int classId { get; set; }
        public string keyword { get; set; }
        /// <summary>
        /// Holds 0 when the caller passed no type.
        /// </summary>
        public int JkzxTypeID { get; set; }
    }
}
