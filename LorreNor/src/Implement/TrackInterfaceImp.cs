/*
 * Implements the tracking interface with two lookups: reverse geocoding GPS coordinates into a
 * street address through the Google Geocoding API, and fetching an entity's track history from the
 * Baidu trace service. Addresses are cached in a static dictionary shared by every instance, and
 * the Google key is loaded once from a system parameter and then reused. Track history is
 * requested one day at a time, the pages are merged into a single TrackResult, and the requests
 * pause between days.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using NorvaTra.Entities;
using NorvaTra.Query;
using Newtonsoft.Json;
using Plugin.XControlLib.Helper;
using Plugin.XControlLib.Interface;
using LorreNor.Interface;
using LorreNor.Model;
using LorreNor.Model.Baidu;

namespace LorreNor.Implement
{
    class TrackInterfaceImp : ITrackInterface
    {
        /// <summary>
        /// Static, so once loaded from the server it is reused by every instance until the process
        /// ends.
        /// </summary>
        private static string google_key = "";

        /// <summary>
        /// Keyed by the coordinates rounded to five decimals; only successful lookups are stored,
        /// and the shown code only ever adds entries.
        /// </summary>
        private static Dictionary<string, string> cachedAddress = new Dictionary<string, string>();

        public async Task<string> GetGoogleAddressByGPS(double lng, double lat)
        {
            // N5 rounds to five decimals with the current culture's separators, e.g. 121.473701
            // becomes "121.47370", so nearby points that round alike share a cache entry.
            string key = string.Format("{0:N5},{1:N5}", lng, lat);

            try
            {
                if (cachedAddress.ContainsKey(key))
                {
                    return cachedAddress[key];
                }

                // Loads the key from the system parameter service when none is held yet; a failed
                // lookup leaves it unset, so the next call tries again.
                if (string.IsNullOrEmpty(google_key))
                {
                    ResponseMessage<SystemParameterItem> res = await GlobalContent.Current.sysClient.GetSystemParameter("APP_GOOGLE_API_KEY");
                    if (res.IsOk())
                    {
                        google_key = res.result.ParamValue;
                    }
                    else
                    {
                        google_key = "";
                    }
                }

                if (google_key == "")
                {
                    return "";
                } 

                // The Geocoding API expects latitude first, so lat and lng are swapped relative to
                // this method's parameters; the base URI can be overridden by the GoogleApiUri app
                // setting.
                string url = string.Format(
                    "{3}/maps/api/geocode/json?latlng={0},{1}&key={2}",
                    lat, lng, google_key, App.AppSettings.GetValueOrDefault("GoogleApiUri", "https://maps.googleapis.com"));
                AbstractContent.Current.restClient.NewInstance().SetAddress(url);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = await httpClient.GetAsync(url);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Only the first result's formatted_address is used.
                    GoogleGeoAdress geo = JsonConvert.DeserializeObject<GoogleGeoAdress>(response.Content.ReadAsStringAsync().Result);
                    if (geo != null && geo.results != null && geo.results.Count >= 1)
                    {
                        string curAddress = geo.results[0].formatted_address;

                        if (!string.IsNullOrEmpty(curAddress))
                        {
                            // Removes the "Unnamed Road, " prefix Google adds for roads without a
                            // name before caching and returning.
                            string address = curAddress.Replace("Unnamed Road, ", "");
                            cachedAddress[key] = address;
                            return address;
                        }
                        else
                        {
                            // The bracketed markers separate the failure cases for callers:
                            // "[NULL]" empty address, "[N/A]" no results, "[ERROR]" non-OK HTTP
                            // status, "[EX]" exception; none of them are cached.
                            return "[NULL]";
                        }
                    }
                    else
                    {
                        return "[N/A]";
                    }
                }
                else
                {
                    return "[ERROR]";
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GetGoogleAddressByGPS exception!" + e.ToString());
                return "[EX]";
            }
        }

        public async Task<TrackResult> GetMovingObjTrack(String entity_name, DateTime from, DateTime to, int page_index, int page_size)
        {
            string ak = "YOUR_BAIDU_AK";
            string service_id = "YOUR_BAIDU_SERVICE_ID";

            // Counts the calendar windows to request; (to - from).Days truncates partial days, so
            // the extra 1 covers the remainder.
            int days = (to - from).Days + 1;
            TrackResult result = new TrackResult();

            try
            {
                // 按天查询
                for (int i = 0; i <= days; i++)
                {
                    // Windows begin at from's time of day, not at midnight: from 1st 08:00 to 3rd
                    // 10:00 gives 1st 08:00-2nd 07:59:59, 2nd 08:00-3rd 07:59:59, then 3rd
                    // 08:00-10:00 after clamping, and the next window starts after to and ends the
                    // loop.
                    DateTime tmp_from = from.AddDays(i);
                    // Each day's window ends a second before the next one starts, so no point is
                    // fetched twice.
                    DateTime tmp_to = from.AddDays(i + 1).AddSeconds(-1);
                    if (tmp_to > to) tmp_to = to;

                    if (tmp_from > to) break;

                    // The Baidu query takes start and end as Unix timestamps.
                    int tmp_stime = tmp_from.DateTime2UnixTimestamp();
                    int tmp_etime = tmp_to.DateTime2UnixTimestamp();

                    // The same page_index and page_size apply to every day's request; the base URI
                    // can be overridden by the BaiduApiUri app setting.
                    string url = string.Format("{7}/trace/v2/track/gethistory?ak={0}&service_id={1}&page_index={2}&page_size={3}&start_time={4}&end_time={5}&entity_name={6}&is_processed=0",
                        ak, service_id, page_index, page_size, tmp_stime, tmp_etime, entity_name, App.AppSettings.GetValueOrDefault("BaiduApiUri", "https://api.map.baidu.com"));

                    IRestClient restClient = AbstractContent.Current.restClient.NewInstance();
                    restClient.SetAddress(url);

                    // A null response stops the loop and returns status -1 with a localized
                    // message, dropping points gathered from earlier days.
                    TrackResult result1 = await restClient.Get<TrackResult>();
                    if (result1 == null)
                    {
                        if (result == null) result = new TrackResult();

                        result.status = -1;
                        result.message = App.ResLoader["app_public_eagle_null"].Value;

                        return result;
                    }
                    else if (result1.status == 0)
                    {
                        // The first day sets the start point and the base fields; each later
                        // successful day moves end_point forward, adds its total and appends its
                        // points.
                        if (i == 0)
                        {
                            result = new TrackResult()
                            {
                                start_point = result1.start_point,
                                end_point = result1.end_point,
                                status = result1.status,
                                message = result1.message,
                                entity_name = result1.entity_name,
                                points = new List<SinglePoint>(),
                                total = result1.total,
                                size = result1.size
                            };
                            result.points.AddRange(result1.points);
                        }
                        else
                        {
                            result.end_point = result1.end_point;
                            result.total += result1.total;
                            result.points.AddRange(result1.points);
                        }
                    }
                    else
                    {
                        // Any non-zero Baidu status stops the loop and returns that status and
                        // message to the caller.
                        if (result == null) result = new TrackResult();

                        result.status = result1.status;
                        result.message = result1.message;

                        return result;
                    }

                    // Blocks the thread for half a second between daily requests.
                    Thread.Sleep(500);
                }

                return result;
            }
            catch (Exception ex)
            {
                // An exception also reports status -1, with the exception message appended to a
                // localized prefix.
                result.status = -1;
                result.message = App.ResLoader["app_public_eagle_api_exception"].Value + ex.Message;
                return result;
            }
        }
    }
}
