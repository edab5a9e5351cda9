/*
 * Sends JSON requests to a REST service and maps the replies into typed results. Failures are kept
 * in a per-instance ErrorResult that GetError returns. SetHost must come before SetAddress,
 * because Address is fixed from the host and path at that call. Every request method reads its
 * query parameters from QueryString. GET goes through HttpClient, while POST, PUT, DELETE and form
 * posts use WebClient or HttpWebRequest. A reply that starts with a 401 JSON body makes AutoLogin
 * call the static token callback shared by all instances, store the new userToken and resend.
 * Listed connection failures are retried up to HttpRetryMaxCount times.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Threading;
using Plugin.XControlLib.Interface;
using System.IO;
using Newtonsoft.Json.Converters;
using System.Diagnostics;
using System.Net.Http.Headers;
using ModernHttpClient;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Plugin.XControlLib
{
    public class MyRestClient : IRestClient
    {
        static readonly string TAG = "MyRestClient";
        /// <summary>
        /// Holds the last failure from the typed request methods, which reset it to null on entry,
        /// and GetError returns it. Concurrent calls on one instance share this field, so a later
        /// call's reset clears an earlier call's error.
        /// </summary>
        ErrorResult error = null;
        /// <summary>
        /// This is static, so one callback set through SetTokenExpairedDelegate serves every
        /// instance. AutoLogin awaits it for a new token when a reply starts with the 401 body.
        /// </summary>
        private static TokenExpiredDelegate _callbackOfTokenExpired;

        /// <summary>
        /// Keeps the path or absolute URL last passed to SetAddress. Address is derived from it
        /// once, at that call.
        /// </summary>
        private string _url;
        bool _useGzip;

        /// <summary>
        /// Writes and reads date-times as year, month and day, a space, then 24-hour hours, minutes
        /// and seconds, with no zone or fraction. Post&lt;TResult&gt;(object, string) and
        /// PostEx&lt;TResult&gt; use it to serialize request bodies, and Get&lt;TResult&gt; uses it
        /// to map replies. The other typed posts map replies with ISO date handling instead.
        /// </summary>
        private IsoDateTimeConverter timeConverter;
        /// <summary>
        /// Only Get() uses this client. Every other request builds its own WebClient or
        /// HttpWebRequest.
        /// </summary>
        private HttpClient _client;

        //共用
        private string HostURL = "";
        private string HostURLForUpload = "";

        //重试
        public int HttpRetryMaxCount = 3;//失败后重试次数

        /// <summary>
        /// Lasts for the life of the instance and every request method sends it. Nothing here
        /// clears it, so parameters added for earlier calls go out again on later ones.
        /// </summary>
        public NameValueCollection QueryString { get; private set; } = new NameValueCollection();

        public MyRestClient()
        {
            _useGzip = true;
            QueryString = new NameValueCollection();
            timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";

            _client = new HttpClient(new NativeMessageHandler());
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (_useGzip)
            {
                // The handler is passed with disposeHandler true, so it is released together with
                // the client. The Accept and gzip Accept-Encoding headers below are added to this
                // client, which is the one Get() sends through.
                _client = new HttpClient(new HttpGZipClientHandler(), true);
            }
            else
            {
                _client = new HttpClient();
            }
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
        }

        public IRestClient NewInstance()
        {
            // Only HostURL carries over. The copy starts with no address, no query parameters, no
            // error and the default retry count, while the static token callback stays shared.
            return new MyRestClient()
            {
                HostURL = this.HostURL,
            };
        }

        public void SetError(ErrorResult e)
        {
            error = e;
        }

        public ErrorResult GetError()
        {
            return error;
        }

        public void SetHost(string url)
        {
            HostURL = url;
        }

        public void SetAddress(string url)
        {
            this._url = url;//设置原始URL
            // An absolute http or https URL is used as given. Anything else is appended to HostURL
            // with no separator, so host "X/api/" and path "users" give "X/api/users", while host
            // "X/api" gives "X/apiusers". A null url throws at IndexOf.
            if (_url.IndexOf("http://") == 0 || _url.IndexOf("https://") == 0)//如果设置的URL包含http://或https://，则使用原始URL
            {
                Address = _url;
                return;
            }

            this.Address = HostURL + _url;
        }

        public void AddQueryString(List<KeyValuePair<string, string>> values)
        {
            // Each pair goes through AddQueryString(key, value), so a key that is already present
            // keeps its earlier value as well.
            foreach (KeyValuePair<string, string> p in values)
            {
                AddQueryString(p.Key, p.Value);
            }
        }

        public void AddQueryString(string key, string value)
        {
            // NameValueCollection.Add appends rather than replaces. Adding "id" with 1 and then
            // with 2 makes QueryString["id"] read "1,2".
            QueryString.Add(key, value);
        }

        /// <summary>
        /// Stays null until SetAddress runs. Every request method uses it as the target, and a
        /// later SetHost does not change it.
        /// </summary>
        public string Address { get; private set; }

        public async Task<TResult> Delete<TResult>()
        {
            // The null literal binds to the more specific Post<TResult>(string, string) overload,
            // so the DELETE goes out with an empty body.
            return await this.Post<TResult>(null, "DELETE");
        }

        public async Task<string> Get()
        {
            // Counts token renewals only. Each Get() call starts its own count, separate from the
            // transport retries in Get<TResult>.
            int nRetryCount = 0;
            Stopwatch sw;
            string response_str = null;
            while (true)
            {
                // Built again on every pass, so a retry after a token renewal sends the new token.
                string uri = Address;
                if (QueryString != null)
                {
                    // Setting Port to -1 drops the port from the built string, and only the part
                    // from '?' onward is taken, so the path stays exactly as Address holds it.
                    // FormUrlEncodedContent form-encodes keys and values, so key "q" with value "a
                    // b&c" becomes "q=a+b%26c".
                    UriBuilder ub = new UriBuilder(Address);//包括搜索参数
                    ub.Port = -1;
                    List<KeyValuePair<string, string>> nvc = new List<KeyValuePair<string, string>>();
                    foreach (string key in QueryString.Keys)
                    {
                        nvc.Add(new KeyValuePair<string, string>(key, QueryString[key]));
                    }
                    var content = new FormUrlEncodedContent(nvc);
                    string urlqs = content.ReadAsStringAsync().Result;
                    ub.Query = urlqs;
                    string builtUri = ub.ToString();
                    int sloc = builtUri.IndexOf("?");
                    if (sloc >= 0)
                    {
                        uri += builtUri.Substring(sloc);
                    }
                }
                HttpRequestMessage request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(uri),
                    Method = HttpMethod.Get,
                };

                sw = new Stopwatch();
                sw.Start();
                HttpResponseMessage response = await _client.SendAsync(request);
                sw.Stop();
                Console.WriteLine("get core _cost 1: {0}ms", sw.ElapsedMilliseconds);
                sw.Restart();
                // Any status other than 200, including 201 or 204, returns an empty string with no
                // retry. Get<TResult> then yields default(TResult) and leaves error unset.
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }
                // A reply still marked as gzip is buffered, its stream is wrapped in
                // HttpGZipContent, and the string is read from that wrapper.
                if (response.Content.Headers.ContentEncoding.Contains("gzip"))
                {
                    await response.Content.LoadIntoBufferAsync();
                    response.Content = new HttpGZipContent(await response.Content.ReadAsStreamAsync());
                }
                response_str = await response.Content.ReadAsStringAsync();
                sw.Stop();
                Console.WriteLine("get core _cost 2: {0}ms", sw.ElapsedMilliseconds);
                sw.Restart();

                // Only a body that begins with exactly {"code":"401","message": counts as an
                // expired session, so a leading space or another key order does not match. The
                // loop resends only when AutoLogin yields a non-empty token, at most
                // HttpRetryMaxCount times. Otherwise the 401 body itself is returned.
                if (response_str.IndexOf("{\"code\":\"401\",\"message\":") == 0 && nRetryCount < this.HttpRetryMaxCount && !String.IsNullOrEmpty(await this.AutoLogin()))
                {
                    nRetryCount++;
                    continue;
                }
                break;
            }
            sw.Stop();
            Console.WriteLine("get core _cost 3: {0}ms", sw.ElapsedMilliseconds);
            return response_str;
        }

        //通用Http GetMethod =========================================
        public async Task<TResult> Get<TResult>()
        {
            // An HttpRequestException is retried after 500 ms, while a WebException is retried at
            // once and only for the statuses CheckRequestRetry accepts. Both share one counter, so
            // with the default of 3 one call makes at most four Get() calls, not counting token
            // renewals inside Get().
            error = null;
            string data = "";

            int nRetryCount = 0;
            while (true)
            {
                try
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    data = await Get();
                    sw.Stop();
                    Console.WriteLine("Restful get _cost 1:{0}, address: {1}", sw.ElapsedMilliseconds, this.Address);
                    if (sw.ElapsedMilliseconds >= 9000)
                    {
                        Console.WriteLine("Warning!!! Call api is too slow...");
                    }
                    TResult re = default(TResult);

                    // An empty reply, from a non-200 status or an empty body, returns
                    // default(TResult) with error still null.
                    if (!string.IsNullOrEmpty(data))
                    {
                        sw.Restart();
                        // JToken.Parse throws on text that is not JSON. That exception is neither
                        // HttpRequestException nor WebException, so it reaches the caller. For an
                        // array reply, Children<JProperty>() is empty, so an array is mapped as
                        // data and never taken for an error.
                        var o = JToken.Parse(data);
                        var properties = o.Children<JProperty>();

                        sw.Stop();
                        Console.WriteLine("Restful get _cost 2:{0}", sw.ElapsedMilliseconds);
                        sw.Restart();

                        // An object that has both "code" and "errMsg" is taken as an error: it
                        // fills error and the result stays default. The posting methods look for
                        // "message" instead and keep mapping the body even after they find an
                        // error.
                        if (properties.FirstOrDefault(x => x.Name == "code") != null
                            && properties.FirstOrDefault(x => x.Name == "errMsg") != null)
                        {
                            error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResult>(data);
                        }
                        else
                        {
                            try
                            {
                                // A parse failure is logged and kept as the error, leaving re at
                                // default(TResult).
                                re = JsonConvert.DeserializeObject<TResult>(data, timeConverter);
                            }
                            catch (Exception ex) { System.Console.WriteLine("MyRestClient parse string to object exception: " + ex.ToString()); error = new ErrorResult() { code = "-1", msg = ex.Message }; }
                        }
                        sw.Stop();
                        Console.WriteLine("Restful get _cost 3:{0}", sw.ElapsedMilliseconds);
                    }
                    return re;
                }
                catch (HttpRequestException e)
                {
                    if (nRetryCount < this.HttpRetryMaxCount)
                    {
                        nRetryCount++;
                        // Waits 500 ms before each retry without blocking the calling thread.
                        await Task.Delay(500);
                        continue;
                    }
                    // Once the retries run out, the transport failure is reported with code "400",
                    // whatever its cause.
                    error = new ErrorResult();
                    error.code = "400";
                    error.msg = e.Message;
                    return default(TResult);
                }
                catch (WebException we)
                {
                    // Only ConnectionClosed, ConnectFailure and Timeout are resent. Any other
                    // status falls through to reading the error body.
                    if (nRetryCount < this.HttpRetryMaxCount && CheckRequestRetry(we))
                    {
                        nRetryCount++;
                        continue;
                    }
                    if (we.Response != null)
                    {
                        try
                        {
                            // Reads the server's error body and maps it into ErrorResult. Any
                            // failure while reading or mapping is dropped, which leaves the status
                            // fallback below.
                            string response = new System.IO.StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                            error = JsonConvert.DeserializeObject<ErrorResult>(response);
                        }
                        catch
                        {
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        // The fallback code is the numeric WebExceptionStatus value, so Timeout
                        // gives "14".
                        error.code = ((int)we.Status).ToString();
                        error.msg = we.Message;
                    }
                    return default(TResult);
                }
            }
        }

        public async Task<string> Post(string json, string method)
        {
            // One WebClient serves every pass, so the Content-Type header set here stays on each
            // resend. A non-success HTTP status makes UploadDataTaskAsync throw WebException,
            // which is not caught here and goes to the retry handling in the typed callers.
            var client = new WebClient();
           client.Headers.Add("Content-Type", "application/json;charset=UTF-8");
            byte[] data;
            // A null or empty json sends a zero-length body. Delete and the parameterless Put and
            // Post rely on this.
            if (string.IsNullOrEmpty(json))
            {
                data = new byte[] { };
            }
            else
            {
                data = Encoding.UTF8.GetBytes(json);
            }
            int nRetryCount = 0;
            string response;
            while (true)
            {
                // The query is rebuilt on every pass, so a resend after AutoLogin carries the new
                // userToken. Values are URL-encoded first; keys are not.
                client.QueryString.Clear();
                if (QueryString != null)
                    foreach (var p in QueryString.Keys)
                    {
                        client.QueryString.Add(p.ToString(), WebUtility.UrlEncode(QueryString[p.ToString()] ?? ""));
                    }
                byte[] datas = await client.UploadDataTaskAsync(Address, method, data);
                // An empty reply returns an empty string, which the typed callers turn into
                // default(TResult) without setting error.
                if (datas == null || datas.Length == 0)
                {
                    return "";
                }
                // The bytes are decoded as UTF-8 whatever charset the server names. The same 401
                // prefix check and renewal limit as in Get() follow.
                response = Encoding.UTF8.GetString(datas);

                //是否有SESSION过期了？
                if (response.IndexOf("{\"code\":\"401\",\"message\":") == 0 && nRetryCount < this.HttpRetryMaxCount && !String.IsNullOrEmpty(await this.AutoLogin()))
                {
                    nRetryCount++;
                    continue;
                }
                break;
            }
            return response;
        }

        public async Task<TResult> Post<TResult>()
        {
            // Posts an empty body. The null goes to the object overload, which serializes nothing
            // when the request is null.
            return await this.Post<TResult>(null);
        }

        public async Task<TResult> Post<TResult>(object request)
        {
            return await this.Post<TResult>(request, "POST");
        }
        public async Task<TResult> Post<TResult>(string request, string method)
        {
            Trace.WriteLine(string.Format("MyRestClient::Post(string,string), Method:{0}, Rquest: {1}", method, request));
            // The string becomes the body as it is, with no JSON serialization. A string held in
            // an object-typed variable binds to the overload below instead and is sent as a quoted
            // JSON string.
            error = null;
            string data = "";

            int nRetryCount = 0;

            while (true)
            {
                try
                {
                    data = await this.Post(request, method);
                    TResult re = default(TResult);
                    if (!string.IsNullOrEmpty(data))
                    {
                        // A top-level array has no properties and is mapped as it is. JToken.Parse
                        // throws on non-JSON text; only WebException is caught, so that exception
                        // reaches the caller.
                        var o = JToken.Parse(data);
                        var properties = o.Children<JProperty>();
                        // When the reply has both "code" and "message", error is filled but
                        // mapping continues, so the caller can get both a result and an error. A
                        // later mapping failure replaces that error with code "-1".
                        if (properties.FirstOrDefault(x => x.Name == "code") != null)
                        {
                            if (properties.FirstOrDefault(x => x.Name == "message") != null)
                            {
                                error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResult>(data);
                            }
                        }
                        // For string results, the raw reply text is returned as it is, even when
                        // it was recognized as an error above.
                        if (typeof(TResult) == typeof(string))
                        {
                            re = (TResult)(object)data;
                        }
                        else
                        {
                            try
                            {
                                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
                                {
                                    DateFormatHandling = DateFormatHandling.IsoDateFormat
                                };
                                re = JsonConvert.DeserializeObject<TResult>(data, jsonSerializerSettings);
                            }
                            catch (Exception ex)
                            {
                                error = new ErrorResult();
                                error.code = "-1";
                                error.msg = ex.Message;
                            }
                        }
                    }
                    return re;
                }
                catch (WebException we)
                {
                    // A retry resends at once with no delay, and only for the statuses
                    // CheckRequestRetry accepts. An HTTP error status arrives as ProtocolError and
                    // is not retried.
                    if (nRetryCount < this.HttpRetryMaxCount && CheckRequestRetry(we))
                    {
                        nRetryCount++;
                        continue;
                    }
                    if (we.Response != null)
                    {
                        try
                        {
                            string response = new System.IO.StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                            error = JsonConvert.DeserializeObject<ErrorResult>(response);
                        }
                        catch
                        {
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        error.code = ((int)we.Status).ToString();
                        error.msg = we.Message;
                    }
                    return default(TResult);
                }
            }
        }

        public async Task<TResult> Post<TResult>(object request, string method)
        {
            Trace.WriteLine(string.Format("MyRestClient::Post(string,string), Method:{0}, Rquest: {1}", method, request));

            error = null;
            string data = "";

            int nRetryCount = 0;

            while (true)
            {
                try
                {
                    string json = "";
                    // A null request sends an empty body. Any other value, strings included, is
                    // serialized to JSON with the fixed date format of timeConverter.
                    if (request != null)
                    {
                        json = JsonConvert.SerializeObject(request, timeConverter);
                    }

                    data = await this.Post(json, method);
                    TResult re = default(TResult);
                    if (!string.IsNullOrEmpty(data))
                    {
                        // Reply handling matches Post<TResult>(string, string): "code" plus
                        // "message" marks an error, string results get the raw text, and other
                        // types are mapped with ISO date handling.
                        var o = JToken.Parse(data);
                        var properties = o.Children<JProperty>();
                        if (properties.FirstOrDefault(x => x.Name == "code") != null)
                        {
                            if (properties.FirstOrDefault(x => x.Name == "message") != null)
                            {
                                error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResult>(data);
                            }
                        }
                        if (typeof(TResult) == typeof(string))
                        {
                            re = (TResult)(object)data;
                        }
                        else
                        {
                            try
                            {
                                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
                                {
                                    DateFormatHandling = DateFormatHandling.IsoDateFormat
                                };
                                re = JsonConvert.DeserializeObject<TResult>(data, jsonSerializerSettings);
                            }
                            catch (Exception ex)
                            {
                                error = new ErrorResult();
                                error.code = "-1";
                                error.msg = ex.Message;
                            }
                        }
                    }
                    return re;
                }
                catch (WebException we)
                {
                    if (nRetryCount < this.HttpRetryMaxCount && CheckRequestRetry(we))
                    {
                        nRetryCount++;
                        continue;
                    }
                    if (we.Response != null)
                    {
                        try
                        {
                            string response = new System.IO.StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                            error = JsonConvert.DeserializeObject<ErrorResult>(response);
                        }
                        catch
                        {
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        error.code = ((int)we.Status).ToString();
                        error.msg = we.Message;
                    }
                    return default(TResult);
                }
            }
        }

        public async Task<TResult> Put<TResult>()
        {
            // Calls Put<TResult>(object) with null, which sends PUT with an empty body.
            return await Put<TResult>(null);
        }

        public Task<TResult> Put<TResult>(object request)
        {
            // Returns the Post task directly, so PUT replies are handled exactly like POST
            // replies.
            return this.Post<TResult>(request, "PUT");
        }

        /// <summary>
        /// Decides which WebExceptions Get&lt;TResult&gt;, the Post&lt;TResult&gt; overloads and
        /// both PostEx methods resend. ProtocolError, which is the status for HTTP error replies,
        /// returns false, as do name-resolution and secure-channel failures.
        /// </summary>
        protected bool CheckRequestRetry(WebException e)
        {
            if (e.Status == WebExceptionStatus.ConnectionClosed //服务器关闭连接
                || e.Status == WebExceptionStatus.ConnectFailure
                || e.Status == WebExceptionStatus.Timeout
            )
            {
                return true;
            }
            return false;
        }

        public static string CombineUrl(string baseUrl, params string[] url)
        {
            // Joins segments with one '/' between them: CombineUrl("a", "/b", "c") gives "a/b" and
            // then "a/b/c". Only one leading '/' is stripped, so "//b" yields "a//b". Null or
            // empty segments are skipped, and a null baseUrl throws as soon as a segment is
            // appended.
            string re = baseUrl;
            if (url != null)
            {
                foreach (string s in url)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        var p = s;
                        if (p.StartsWith("/"))
                        {
                            p = p.Substring(1);
                        }
                        if (!re.EndsWith("/"))
                        {
                            re += "/";
                        }
                        re += p;
                    }
                }
            }
            return re;
        }

        /// <summary>
        /// Values are encoded, as in Get and Post, so a value holding '&amp;' or '=' stays one
        /// parameter.
        /// </summary>
        private string getUrlAndQueryString()
        {
            // Parameters go after any query already in Address, with keys unencoded and values
            // form-encoded, so {a: "x y", b: "1&2"} gives "a=x+y&b=1%262". PostMultiPartForm and
            // PostForm call this on every pass, so a renewed userToken is picked up.
            UriBuilder ub = new UriBuilder(Address);
            string qs = "";
            foreach (string key in QueryString.Keys)
            {
                if (!string.IsNullOrEmpty(qs))
                {
                    qs += "&";
                }
                qs += key + "=" + WebUtility.UrlEncode(QueryString[key] ?? "");
            }
            if (!string.IsNullOrEmpty(qs))
            {
                if (!string.IsNullOrEmpty(ub.Query))
                {
                    ub.Query += "&";
                }
                ub.Query += qs;
            }
            return ub.Uri.ToString();
        }

        public async Task<bool> Download(string savePath)
        {
            // Query values are encoded and added to the WebClient, which sends them with Address.
            // The result only says whether any bytes came back, and an HTTP error status throws a
            // WebException that is not caught here.
            WebClient wc = new WebClient();
            if (QueryString != null)
            {
                foreach (string s in QueryString.Keys)
                {
                    wc.QueryString.Add(s, WebUtility.UrlEncode(QueryString[s] ?? ""));
                }
            }
            Uri u = new Uri(Address);
            byte[] bdata = await wc.DownloadDataTaskAsync(Address);
            if (bdata == null || bdata.Length == 0)
            {
                return false;
            }
            return true;
        }

        protected void AddAuth(WebClient client)
        {

        }

        protected void AddAuth(HttpWebRequest wr)
        {

        }

        public void AddQueryString(IEnumerable<KeyValuePair<string, string>> values)
        {
            // Same as the List overload. A List argument binds to that overload instead, with the
            // same effect.
            foreach (KeyValuePair<string, string> p in values)
            {
                AddQueryString(p.Key, p.Value);
            }
        }

        public async Task<string> PostEx(string json, string method, Dictionary<string, string> headers)
        {
            // Unlike Post(string, string), this builds a fresh WebClient on each pass with only
            // the caller's headers, so no Content-Type is set unless headers supplies one. headers
            // must not be null, because the foreach would throw a NullReferenceException that is
            // not caught.
            error = null;
            // One counter covers both token renewals and transport retries, so with the default of
            // 3 they share three resends.
            int nRetryCount = 0;
            while (true)
            {

                try
                {
                    WebClient client = new WebClient();
                    foreach (var item in headers)
                    {
                        client.Headers.Add(item.Key, item.Value);
                    }
                    if (QueryString != null)
                        foreach (var p in QueryString.Keys)
                        {
                            client.QueryString.Add(p.ToString(), WebUtility.UrlEncode(QueryString[p.ToString()] ?? ""));
                        }
                    byte[] data = null;
                    if (string.IsNullOrEmpty(json))
                    {
                        data = new byte[] { };
                    }
                    else
                    {
                        data = Encoding.UTF8.GetBytes(json);
                    }
                    AddAuth(client);
                    byte[] respon = await client.UploadDataTaskAsync(Address, method, data);
                    if (respon == null || respon.Length == 0)
                    {
                        return "";
                    }

                    string response = Encoding.UTF8.GetString(respon);

                    //是否有SESSION过期了？
                    if (response.IndexOf("{\"code\":\"401\",\"message\":") == 0 && nRetryCount < HttpRetryMaxCount && !string.IsNullOrEmpty(await AutoLogin()))
                    {
                        nRetryCount++;
                        continue;
                    }
                    return response;
                }
                catch (WebException we)
                {
                    if (nRetryCount < HttpRetryMaxCount && CheckRequestRetry(we))
                    {
                        nRetryCount++;
                        Console.WriteLine("1秒后进行第{0}次重试... ...", nRetryCount);
                        // Waits one second before each retried transport failure, without
                        // blocking the thread.
                        await Task.Delay(1000);
                        continue;
                    }
                    if (we.Response != null)
                    {
                        try
                        {
                            string response = new System.IO.StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                            error = JsonConvert.DeserializeObject<ErrorResult>(response);
                        }
                        catch
                        {
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        error.code = ((int)we.Status).ToString();
                        error.msg = we.Message;
                    }
                    // Once the retries run out, the failure is kept in error and also returned as
                    // the serialized ErrorResult instead of being thrown, so callers get JSON text
                    // either way.
                    return JsonConvert.SerializeObject(error);
                }
            }
        }

        public async Task<TResult> PostEx<TResult>(object request, string method, Dictionary<string, string> headers)
        {
            error = null;
            string data = "";

            int nRetryCount = 0;

            while (true)
            {
                try
                {
                    string json = "";
                    if (request != null)
                    {
                        json = JsonConvert.SerializeObject(request, timeConverter);
                    }


                    // With null headers the request goes through Post(string, string), whose
                    // WebExceptions are caught below. With headers it goes through PostEx, which
                    // catches its own and returns the serialized ErrorResult as text, and that
                    // text is then mapped here like any reply.
                    if (headers == null)
                    {
                        data = await this.Post(json, method);
                    }
                    else
                    {
                        data = await PostEx(json, method, headers);
                    }
                    TResult re = default(TResult);
                    if (!string.IsNullOrEmpty(data))
                    {
                        var o = JToken.Parse(data);
                        var properties = o.Children<JProperty>();
                        if (properties.FirstOrDefault(x => x.Name == "code") != null)
                        {
                            if (properties.FirstOrDefault(x => x.Name == "message") != null)
                            {
                                error = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorResult>(data);
                            }
                        }

                        if (typeof(TResult) == typeof(string))
                        {
                            re = (TResult)(object)data;
                        }
                        else
                        {
                            try
                            {
                                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings
                                {
                                    DateFormatHandling = DateFormatHandling.IsoDateFormat
                                };
                                re = JsonConvert.DeserializeObject<TResult>(data, jsonSerializerSettings);
                            }
                            catch (Exception ex)
                            {
                                error = new ErrorResult();
                                error.code = "-1";
                                error.msg = ex.Message;
                            }
                        }
                    }
                    return re;
                }
                catch (WebException we)
                {
                    if (nRetryCount < HttpRetryMaxCount && CheckRequestRetry(we))
                    {
                        nRetryCount++;
                        continue;
                    }
                    if (we.Response != null)
                    {
                        try
                        {
                            string response = new System.IO.StreamReader(we.Response.GetResponseStream()).ReadToEnd();
                            error = JsonConvert.DeserializeObject<ErrorResult>(response);
                        }
                        catch
                        {
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        error.code = ((int)we.Status).ToString();
                        error.msg = we.Message;
                    }
                    return default(TResult);
                }
            }
        }

        public async Task<string> PostMultiPartForm(IList<FileBinaryData> files, string paramName, string contentType, IDictionary<string, string> nvc, string cookie)
        {
            // Each pass starts over with a new URL from getUrlAndQueryString, a new boundary and a
            // new request. Any exception, including the one raised for a non-200 status, is
            // retried after one second, on the same counter as 401 renewals. The result is the
            // reply body or the serialized ErrorResult.
            error = null;
            int nRetryCount = 0;
            while (true)
            {
                try
                {
                    string url = getUrlAndQueryString();
                    // The boundary is a run of dashes followed by the hex of the current tick
                    // count, so it changes on each pass.
                    string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                    // Each part delimiter starts with CRLF, which ends the previous part's data.
                    // Before the first part, that CRLF is an empty preamble line.
                    byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");

                    HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
                    AddAuth(wr);
                    // A custom contentType replaces the multipart type only when it is a multipart
                    // type itself; it is also used as each file part's Content-Type below.
                    wr.ContentType = "multipart/form-data; boundary=" + boundary;
                    if (!string.IsNullOrEmpty(contentType) && contentType.StartsWith("multipart/"))
                    {
                        wr.ContentType = string.Format("{0}; boundary={1}", contentType, boundary);
                    }
                    wr.Method = "POST";
                    wr.Headers["Cookie"] = cookie;
                    // Builds a log copy of the body, with file bytes replaced by their count,
                    // which goes to Trace after sending.
                    StringBuilder sb = new StringBuilder();
                    System.IO.Stream rs = await wr.GetRequestStreamAsync();

                    if (nvc != null)
                    {
                        // Field values are written as raw, unencoded text. Each part is its
                        // delimiter, its header, a blank line, then the value.
                        string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                        foreach (string key in nvc.Keys)
                        {
                            rs.Write(boundarybytes, 0, boundarybytes.Length);
                            string formitem = string.Format(formdataTemplate, key, nvc[key]);
                            sb.Append(formitem);
                            byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                            rs.Write(formitembytes, 0, formitembytes.Length);
                        }
                    }
                    
                    if (files != null && files.Count > 0)
                    {
                        foreach (FileBinaryData fbd in files)
                        {
                            // Entries with null BinaryData are skipped entirely. The part name is
                            // paramName followed by the entry's Tag, so "file" and "1" give
                            // "file1".
                            if (fbd.BinaryData != null)
                            {
                                rs.Write(boundarybytes, 0, boundarybytes.Length);
                                string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n", paramName + fbd.Tag, fbd.FileName, contentType);
                                byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
                                rs.Write(headerbytes, 0, headerbytes.Length);
                                sb.Append(header);

                                rs.Write(fbd.BinaryData, 0, fbd.BinaryData.Length);
                                sb.Append(string.Format("[Total {0} bytes]", fbd.BinaryData.Length));
                            }
                        }
                        sb.Append("\r\n--" + boundary + "--\r\n");
                        // The closing delimiter ends with "--". Both branches write it, so the
                        // body is closed even when there are no files.
                        byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                        rs.Write(trailer, 0, trailer.Length);
                    }
                    else 
                    {
                        byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                        sb.Append("--" + boundary + "--\r\n");
                        rs.Write(trailer, 0, trailer.Length);
                    }
                    rs.Close();

                    string responseString = string.Empty;
                    Trace.WriteLine(string.Format("Post Form Data, URL: {0}\r\n{1}", url, sb.ToString()));
                    // GetResponseAsync throws WebException for HTTP error statuses. Other non-200
                    // successes, such as 201, reach the throw below and are retried like failures.
                    WebResponse webresp = await wr.GetResponseAsync();
                    HttpWebResponse httpResponse = webresp as HttpWebResponse;
                    StreamReader sr = new StreamReader(webresp.GetResponseStream());
                    responseString = sr.ReadToEnd();
                    sr.Close();
                    Trace.WriteLine("Response:\r\n " + responseString);
                    if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // When the 401 body comes back and no renewal happens, that body is
                        // returned as the result.
                        if (responseString.IndexOf("{\"code\":\"401\",\"message\":") == 0)
                        {
                            if (nRetryCount < HttpRetryMaxCount && !string.IsNullOrEmpty(await AutoLogin()))
                            {
                                nRetryCount++;
                                continue;
                            }
                        }
                        return responseString;
                    }
                    else
                    {
                        throw new Exception(string.Format("Http 调用失败！HttpStatus: {0}, Response: {1}", httpResponse == null ? "NULL" : httpResponse.StatusCode.ToString(), responseString));
                    }
                }
                catch (Exception e)
                {
                    // Resends the whole form after one second, whatever the exception type.
                    if (nRetryCount < HttpRetryMaxCount)
                    {
                        nRetryCount++;
                        Console.WriteLine("1秒后进行第{0}次重试... ...", nRetryCount);
                        await Task.Delay(1000);
                        continue;
                    }
                    if (e is WebException)
                    {
                        WebException webex = e as WebException;
                        if (webex.Response != null)
                        {
                            try
                            {
                                string response = new System.IO.StreamReader(webex.Response.GetResponseStream()).ReadToEnd();
                                error = JsonConvert.DeserializeObject<ErrorResult>(response);
                            }
                            catch
                            {
                            }
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        // The code "-" marks a failure whose error body could not be mapped.
                        error.code = "-";
                        error.msg = e.Message;
                    }
                    return JsonConvert.SerializeObject(error);
                }
            }
        }

        public async Task<TResult> PostMultiPartForm<TResult>(IList<FileBinaryData> files, string paramName, string contentType, IDictionary<string, string> nvc, string cookie)
        {
            // On failure PostMultiPartForm returns the serialized ErrorResult, so the failure is
            // mapped into TResult here instead of being thrown. Only an empty reply throws.
            string response = await PostMultiPartForm(files, paramName, contentType, nvc, cookie);
            if (!String.IsNullOrEmpty(response))
            {
                return JsonConvert.DeserializeObject<TResult>(response);
            }
            else
            {
                throw new Exception("调用API返回内容为空，调用失败！");
            }
        }

        private bool updateToken(string token)
        {
            // Changes the token only where the query already has a "userToken" key, and never adds
            // one. The indexer replaces every value under that key. The key check is
            // case-sensitive, while the collection's own lookups ignore case.
            if (String.IsNullOrEmpty(token))
            {
                return false;
            }
            if (QueryString != null)
            {
                if (QueryString.AllKeys.Contains("userToken"))
                {
                    QueryString["userToken"] = token;
                    return true;
                }
            }
            return false;
        }

        public async Task<TResult> PostForm<TResult>(string contentType, IDictionary<string, string> nvc, string cookie)
        {
            // A non-empty contentType replaces the form content type outright. After the final
            // failure this returns default(TResult) with error set.
            error = null;
            int nRetryCount = 0;
            while (true)
            {
                HttpWebRequest wr = null;
                try
                {
                    string url = getUrlAndQueryString();


                    wr = (HttpWebRequest)WebRequest.Create(url);
                    AddAuth(wr);
                    wr.ContentType = "application/x-www-form-urlencoded";
                    if (!string.IsNullOrEmpty(contentType))
                    {
                        wr.ContentType = contentType;
                    }
                    wr.Method = "POST";
                    wr.Headers["Cookie"] = cookie;
                    StringBuilder sb = new StringBuilder();
                    System.IO.Stream rs = await wr.GetRequestStreamAsync();
                    if (nvc != null)
                    {
                        // Each field is written as key=value&, with values URL-encoded, keys not,
                        // and the trailing '&' kept, so {a: "1", b: "x y"} gives "a=1&b=x+y&". A
                        // null nvc sends an empty body.
                        string formdataTemplate = "{0}={1}&";
                        string formitem = "";
                        foreach (string key in nvc.Keys)
                        {
                            formitem += string.Format(formdataTemplate, key, WebUtility.UrlEncode(nvc[key]));
                        }
                        byte[] allitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                        rs.Write(allitembytes, 0, allitembytes.Length);
                    }
                    rs.Close();
                    string responseString = string.Empty;
                    Trace.WriteLine(string.Format("Post Form Data, URL: {0}\r\n{1}", url, sb.ToString()));
                    WebResponse webresp = await wr.GetResponseAsync();
                    HttpWebResponse httpResponse = webresp as HttpWebResponse;
                    StreamReader sr = new StreamReader(webresp.GetResponseStream());
                    responseString = sr.ReadToEnd();
                    sr.Close();
                    Trace.WriteLine("Response:\r\n " + responseString);
                    if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        if (!String.IsNullOrEmpty(responseString))
                        {
                            if (responseString.IndexOf("{\"code\":\"401\",\"message\":") == 0)
                            {
                                if (nRetryCount < HttpRetryMaxCount && !string.IsNullOrEmpty(await AutoLogin()))
                                {
                                    nRetryCount++;
                                    continue;
                                }
                            }
                            return JsonConvert.DeserializeObject<TResult>(responseString);
                        }
                        else
                        {
                            // A 200 reply with an empty body throws here. Since that exception is
                            // not a JsonException, the form is sent again.
                            throw new Exception("调用API返回内容为空，调用失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("Http 调用失败！HttpStatus: {0}, Response: {1}", httpResponse == null ? "NULL" : httpResponse.StatusCode.ToString(), responseString));
                    }
                }
                catch (Exception e)
                {
                    // Retries run without delay for any exception but a JSON mapping failure on a
                    // 200 reply, which would post the form again.
                    if (nRetryCount < HttpRetryMaxCount && !(e is JsonException))
                    {
                        nRetryCount++;
                        continue;
                    }
                    if (e is WebException)
                    {
                        WebException webex = e as WebException;
                        if (webex.Response != null)
                        {
                            try
                            {
                                string response = new System.IO.StreamReader(webex.Response.GetResponseStream()).ReadToEnd();
                                error = JsonConvert.DeserializeObject<ErrorResult>(response);
                            }
                            catch
                            {
                            }
                        }
                    }
                    if (error == null)
                    {
                        error = new ErrorResult();
                        // Used when no error body could be mapped, for transport and mapping
                        // failures alike.
                        error.code = "-1";
                        error.msg = e.Message;
                    }
                    return default(TResult);
                }
                finally
                {
                    wr = null;
                }
            }
        }

        private async Task<string> AutoLogin()
        {
            // Without a callback this returns null, so every caller stops retrying and keeps the
            // 401 body. A non-empty token is written only into this instance's userToken
            // parameter; other instances keep their old value until they renew on their own.
            if (MyRestClient._callbackOfTokenExpired != null)
            {
                string newToken = await MyRestClient._callbackOfTokenExpired.Invoke();
                if (!string.IsNullOrEmpty(newToken))
                {
                    this.updateToken(newToken);
                }
                return newToken;
            }
            return null;
        }

        public void SetTokenExpairedDelegate(TokenExpiredDelegate callback)
        {
            // Replaces any earlier callback for all instances at once. Passing null turns renewal
            // off everywhere.
            _callbackOfTokenExpired = callback;
        }
    }
}
