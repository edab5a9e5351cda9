/*
 * Fetches report data from the server's /api/report endpoints and returns each reply as a
 * ResponseMessage. GetIndexReport builds its own RestSharp client from GlobalContent.apiUri and
 * reads the token from GlobalContent.Current.Token. The other methods each take a fresh client
 * from AbstractContent.Current.restClient.NewInstance(), so no request state is shared between
 * calls. The plain report methods send every filter as a GET query string. The _new variants send
 * only userToken in the query and POST the filters as a condition object. Every method turns a
 * null reply into a code "400" message instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorvaTra.Entities;
using NorvaTra.Query;
using RestSharp;
using RestSharp.Deserializers;
using Newtonsoft.Json;
using Plugin.XControlLib;
using Plugin.XControlLib.Interface;

namespace LorreNor.Implement
{
    public class ReportInterfaceImp:LorreNor.Interface.IReportInterface
    {
        /// <summary>
        /// Times the GET with a stopwatch and writes the milliseconds to the console, then parses
        /// the raw body with Json.NET. Any exception, whether from the network or from parsing,
        /// comes back as code "400" with the exception text in message only.
        /// </summary>
        public async Task<ResponseMessage<IndexReport>> GetIndexReport()
        {
            ResponseMessage<IndexReport> result = new ResponseMessage<IndexReport>();
            try
            {
                var client = new RestClient(GlobalContent.apiUri);
                var request = new RestRequest("/api/report/index", Method.GET);
                request.AddParameter("userToken", GlobalContent.Current.Token, ParameterType.QueryString);
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                var response = await client.ExecuteGetTaskAsync(request);
                sw.Stop();
                System.Console.WriteLine("call /api/report/index_app cost: {0}", sw.ElapsedMilliseconds);
                ResponseMessage<IndexReport> obj = JsonConvert.DeserializeObject<ResponseMessage<IndexReport>>(response.Content);
                // A null from deserialization, for example a body holding JSON null, is replaced
                // by a code "400" reply carrying a Chinese message and its English form.
                if (obj == null)
                {
                    result.code = "400";
                    result.message = "返回数据为空";
                    result.message_en = "Response is null";
                    return result;
                }

                return obj;
            }
            catch (Exception ex)
            {
                result.code = "400";
                result.message = ex.Message;
                return result;
            }
        }
        /// <summary>
        /// Sends all five filters as query strings, with userClassId and mediumType passed as given
        /// and refTime formatted to the second. There is no try/catch here, so exceptions from the
        /// client reach the caller.
        /// </summary>
        public async Task<ResponseMessage<List<Report1Item>>> getReport1(string userToken, int userClassId, int mediumType, string addr, DateTime refTime)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report1");
            restClient.AddQueryString("userToken", userToken);
            restClient.AddQueryString("userClassId", userClassId.ToString());
            restClient.AddQueryString("mediumType", mediumType.ToString());
            restClient.AddQueryString("addr", addr);
            restClient.AddQueryString("refTime", refTime.ToString("yyyy-MM-dd HH:mm:ss"));
            var obj = await restClient.Get<ResponseMessage<List<Report1Item>>>();
            if (obj == null)
            {
                obj = new ResponseMessage<List<Report1Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;

        }

        /// <summary>
        /// Builds a Report1ConditionItem and adds each filter only when it is set: userClassId must
        /// be above 0, mediumType at least 0, and addr non-null with isOk() true. For example,
        /// userClassId 0 and mediumType -1 add nothing to classIDs or mediumTypes, so only the
        /// address and RefTime are sent.
        /// </summary>
        public async Task<ResponseMessage<PageResult<Report1Item>>> getReport1_new(string userToken, int userClassId, int mediumType, AddressItem addr, DateTime refTime)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report1new");
            restClient.AddQueryString("userToken", userToken);
            var condition = new Report1ConditionItem();
            if (userClassId > 0)
                condition.classIDs.Add(userClassId);
            if (mediumType >= 0)
                condition.mediumTypes.Add(mediumType);
            if (addr != null && addr.isOk() == true)
                condition.Addresses.Add(addr);
            condition.RefTime = refTime.ToString("yyyy-MM-dd HH:mm:ss");
            var obj = await restClient.Post<ResponseMessage<PageResult<Report1Item>>>(condition);
            if (obj == null)
            {
                obj = new ResponseMessage<PageResult<Report1Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;

        }

        /// <summary>
        /// Follows the same query-string pattern as getReport1 but sends no reference time, and
        /// address goes out under the name addr.
        /// </summary>
        public async Task<ResponseMessage<List<Report2Item>>> getReport2(string userToken, int userClassId, int mediumType, string address)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report2");
            restClient.AddQueryString("userToken", userToken);
            restClient.AddQueryString("userClassId", userClassId.ToString());
            restClient.AddQueryString("mediumType", mediumType.ToString());
            restClient.AddQueryString("addr", address);
            var obj = await restClient.Get<ResponseMessage<List<Report2Item>>>();
            if (obj == null)
            {
                obj = new ResponseMessage<List<Report2Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;
        }

        /// <summary>
        /// Unlike getReport1_new, userClassId goes into classIDs whatever its value, so 0 or a
        /// negative id is sent as a filter. mediumType and addr pass the same tests as there, and
        /// no time is sent.
        /// </summary>
        public async Task<ResponseMessage<PageResult<Report2Item>>> getReport2_new(string userToken, int userClassId, int mediumType, AddressItem addr)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report2new");
            restClient.AddQueryString("userToken", userToken);
            var condition = new Report2ConditionItem();
            condition.classIDs.Add(userClassId);
            if (mediumType >= 0)
                condition.mediumTypes.Add(mediumType);
            if (addr != null && addr.isOk() == true)
                condition.Addresses.Add(addr);
            var obj = await restClient.Post<ResponseMessage<PageResult<Report2Item>>>(condition);
            if (obj == null)
            {
                obj = new ResponseMessage<PageResult<Report2Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;
        }

        /// <summary>
        /// Dates are formatted as yyyy-MM-dd, so the time of day on begin and end is not sent. A
        /// begin at 18:30 reaches the server as that day only.
        /// </summary>
        public async Task<ResponseMessage<List<Report3Item>>> QueryReport3(string userToken, int userClassId, int mediumType, string addr, DateTime begin,
            DateTime end)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report3");
            restClient.AddQueryString("userToken", userToken);
            restClient.AddQueryString("userClassId", userClassId.ToString());
            restClient.AddQueryString("mediumType", mediumType.ToString());
            restClient.AddQueryString("addr", addr);
            restClient.AddQueryString("begin", begin.ToString("yyyy-MM-dd"));
            restClient.AddQueryString("end", end.ToString("yyyy-MM-dd"));
            var obj = await restClient.Get<ResponseMessage<List<Report3Item>>>();
            if (obj == null)
            {
                obj = new ResponseMessage<List<Report3Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;
            
        }

        /// <summary>
        /// POSTs a Report3ConditionItem built the same way as in getReport2_new, with classIDs
        /// always holding userClassId, plus begin and end as date-only strings.
        /// </summary>
        public async Task<ResponseMessage<PageResult<Report3Item>>> getReport3_new(string userToken, int userClassId, int mediumType, AddressItem addr,
            DateTime begin, DateTime end)
        {
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress("/api/report/report3new");
            restClient.AddQueryString("userToken", userToken);
            var condition = new Report3ConditionItem();
            condition.classIDs.Add(userClassId);
            if (mediumType >= 0)
                condition.mediumTypes.Add(mediumType);
            if (addr != null && addr.isOk() == true)
                condition.Addresses.Add(addr);
           
            condition.begin = begin.ToString("yyyy-MM-dd");
            condition.end = end.ToString("yyyy-MM-dd");
            var obj = await restClient.Post<ResponseMessage<PageResult<Report3Item>>>(condition);
            if (obj == null)
            {
                obj = new ResponseMessage<PageResult<Report3Item>>();
                obj.code = "400";
                obj.message = "返回数据为空";
                obj.message_en = "Response is null";
                return obj;
            }
            return obj;
        }
    }
}
