// Stand-in for the outside web APIs the app calls (Baidu trace history, Google reverse geocoding)
// and for the backend's web page of a tank's status chart, answered from data.json.
using System.Globalization;
using System.Net;
using System.Text;
using NorvaTra.Utility;

namespace LorreNor.Server
{
    static class OutsideApi
    {
        public static void Map(WebApplication app, DataStore store)
        {
            // An entity's track points between start_time and end_time (Unix seconds), oldest
            // first, paged; an unknown entity gets status 3003 as the trace service answers.
            app.MapGet("/trace/v2/track/gethistory", (HttpRequest req) =>
            {
                if (string.IsNullOrEmpty(req.Query["ak"]))
                    return Api.Json(new { status = 101, message = "AK参数不存在" });
                var track = store.tracks.FirstOrDefault(t => t.entity_name == req.Query["entity_name"]);
                if (track == null)
                    return Api.Json(new { status = 3003, message = "entity不存在" });
                long start = req.Int("start_time"), end = req.Int("end_time");
                var points = track.points.Select(p =>
                {
                    var when = store.Day(p.daysAgo) + TimeSpan.Parse(p.time, CultureInfo.InvariantCulture);
                    return new
                    {
                        loc_time = new DateTimeOffset(when).ToUnixTimeSeconds(),
                        location = new[] { p.lng, p.lat },
                        create_time = when,
                        direction = 0,
                        speed = p.speed,
                    };
                }).Where(p => p.loc_time >= start && p.loc_time <= end).OrderBy(p => p.loc_time).ToList();
                int size = req.Int("page_size", 100), index = Math.Max(1, req.Int("page_index", 1));
                var page = points.Skip((index - 1) * size).Take(size).ToList();
                object Mark(dynamic p) => p == null ? null : new { longitude = p.location[0], latitude = p.location[1], coord_type = 1, loc_time = p.loc_time };
                // distance and toll_distance are fixed at 0 here, while the Baidu trace service
                // reports the mileage it computes over the track.
                return Api.Json(new
                {
                    status = 0,
                    message = "成功",
                    total = points.Count,
                    size = page.Count,
                    entity_name = track.entity_name,
                    distance = 0,
                    toll_distance = 0,
                    start_point = Mark(points.FirstOrDefault()),
                    end_point = Mark(points.LastOrDefault()),
                    points = page,
                });
            });

            // The address of the nearest known place within 50 km of latlng.
            app.MapGet("/maps/api/geocode/json", (HttpRequest req) =>
            {
                var key = store.parameters.FirstOrDefault(p => p.ParamName == "APP_GOOGLE_API_KEY")?.ParamValue;
                if (string.IsNullOrEmpty(key) || req.Query["key"] != key)
                    return Api.Json(new { results = new object[0], status = "REQUEST_DENIED" });
                var parts = ((string)req.Query["latlng"] ?? "").Split(',');
                if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                    return Api.Json(new { results = new object[0], status = "INVALID_REQUEST" });
                var here = new Point(lat, lng);
                // Only the places in data.json are known, so a point beyond 50 from all of them
                // gets ZERO_RESULTS, where Google resolves any point it holds address data for.
                var nearest = store.places.OrderBy(p => Earth.GetDistance(here, new Point(p.lat, p.lng))).FirstOrDefault();
                if (nearest == null || Earth.GetDistance(here, new Point(nearest.lat, nearest.lng)) > 50)
                    return Api.Json(new { results = new object[0], status = "ZERO_RESULTS" });
                return Api.Json(new
                {
                    results = new[] { new { formatted_address = nearest.formatted_address, place_id = $"{nearest.lat},{nearest.lng}" } },
                    status = "OK",
                });
            });

            // A small page of the tank's readings of its last days.
            app.MapGet("/ZGGL/StatusChart", (HttpRequest req) =>
            {
                var user = store.UserOfToken(req.Query["userToken"]);
                var tank = user == null ? null : store.TanksOf(user).FirstOrDefault(t => t.id == req.Int("tankId"));
                if (tank == null)
                    return Results.Content("<html><body>401</body></html>", "text/html; charset=utf-8", Encoding.UTF8, 401);
                bool en = req.Query["lang"] == "en";
                var html = new StringBuilder();
                html.Append("<html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(tank.tankName)).Append("</title></head><body><table>");
                html.Append(en ? "<tr><th>Date</th><th>Volume (L)</th><th>Used (L)</th><th>Refilled (L)</th></tr>" : "<tr><th>日期</th><th>液量(L)</th><th>用量(L)</th><th>充装(L)</th></tr>");
                foreach (var (day, row) in store.Daily(tank).OrderBy(d => d.day).TakeLast(14))
                    html.Append($"<tr><td>{day:yyyy-MM-dd}</td><td>{row.VolumeEnd}</td><td>{row.VolumeUsed}</td><td>{row.VolumeRecharged}</td></tr>");
                html.Append("</table></body></html>");
                return Results.Content(html.ToString(), "text/html; charset=utf-8");
            });
        }
    }
}
