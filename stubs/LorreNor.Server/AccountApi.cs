// Stand-in for the product's backend (not in this repository): sign-in, users, classes, system
// parameters and alerts, and the helpers every endpoint uses to answer in the app's own types.
using Newtonsoft.Json;
using NorvaTra.Entities;
using NorvaTra.Query;

namespace LorreNor.Server
{
    static class Api
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" };

        public static IResult Json(object value)
        {
            return Results.Content(JsonConvert.SerializeObject(value, Settings), "application/json; charset=utf-8");
        }

        public static IResult Ok<T>(T result)
        {
            return Json(new ResponseMessage<T> { code = "0", message = "", message_en = "", result = result });
        }

        public static IResult Fail(string code, string message, string messageEn)
        {
            return Json(new ResponseMessage { code = code, message = message, message_en = messageEn });
        }

        public static async Task<T> Body<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync(), Settings);
        }

        public static int Int(this HttpRequest request, string name, int fallback = 0)
        {
            return int.TryParse(request.Query[name], out var value) ? value : fallback;
        }

        public static DateTime? Date(this HttpRequest request, string name)
        {
            return DateTime.TryParse(request.Query[name], out var value) ? value : (DateTime?)null;
        }

        /// <summary>Runs handler for the user whose token the request carries; a token this server did not issue gets code 401.</summary>
        public static async Task<IResult> AsUser(HttpRequest request, DataStore store, Func<DataUser, Task<IResult>> handler)
        {
            var user = store.UserOfToken(request.Query["userToken"]);
            if (user == null)
                return Fail("401", "用户令牌无效，请重新登录", "The user token is not valid, please sign in again");
            return await handler(user);
        }

        public static Task<IResult> AsUser(HttpRequest request, DataStore store, Func<DataUser, IResult> handler)
        {
            return AsUser(request, store, u => Task.FromResult(handler(u)));
        }

        public static UserInfo Info(DataStore store, DataUser u)
        {
            return new UserInfo
            {
                id = u.id,
                loginName = u.loginName,
                userName = u.userName,
                mobileNo = u.mobileNo,
                emailAddr = u.emailAddr,
                userClassID = u.userClassID,
                classTree = store.ClassTree(u.userClassID),
                actorName = u.actorName,
                status = 1,
                createDate = store.Now.Date,
            };
        }
    }

    static class AccountApi
    {
        public static void Map(WebApplication app, DataStore store)
        {
            app.MapGet("/api/auth/usertoken", (HttpRequest req) =>
            {
                var user = store.users.FirstOrDefault(u => u.loginName == req.Query["username"]);
                if (user == null || user.password != req.Query["password"])
                    return Api.Fail("403", "用户名或密码错误", "Wrong user name or password");
                return Api.Ok(new { token = store.IssueToken(user), userInfo = Api.Info(store, user) });
            });

            app.MapGet("/api/user/popedom/getuserclasslistsimple", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var ids = store.Subtree(user.userClassID);
                return Api.Ok(store.classes.Where(c => ids.Contains(c.id)).Select(c => new UserClassSimple
                {
                    id = c.id,
                    className = c.className,
                    parent = c.parent,
                    nodeType = c.nodeType,
                    enabled = true,
                    hasPopedom = true,
                }).ToList());
            }));

            app.MapPost("/api/user/update", (HttpRequest req) => Api.AsUser(req, store, async user =>
            {
                var body = await Api.Body<UserInfo>(req);
                if (body == null || body.id != user.id)
                    return Api.Fail("403", "只能修改本人的信息", "Only your own account can be changed");
                if (req.Query["cp"] == "true")
                {
                    string password = req.Query["password"];
                    if (string.IsNullOrEmpty(password))
                        return Api.Fail("400", "新密码不能为空", "The new password must not be empty");
                    user.password = password;
                }
                return Api.Ok(Api.Info(store, user));
            }));

            app.MapGet("/api/user/getuserclass", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var id = req.Int("id");
                var cls = store.Subtree(user.userClassID).Contains(id) ? store.Class(id) : null;
                return cls == null ? Api.Fail("404", "没有该组织", "No such class") : Api.Ok<UserClass>(cls);
            }));

            app.MapGet("/api/user/detail", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var ids = store.Subtree(user.userClassID);
                var found = store.users.FirstOrDefault(u => u.id == req.Int("id") && ids.Contains(u.userClassID));
                return found == null ? Api.Fail("404", "没有该用户", "No such user") : Api.Ok(Api.Info(store, found));
            }));

            app.MapGet("/api/sys/getparlist", (HttpRequest req) =>
            {
                var names = ((string)req.Query["names"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                return Api.Ok(store.parameterGroups.Where(g => names.Contains(g.itemType)).ToList());
            });

            app.MapGet("/api/sys/parameter", (HttpRequest req) =>
            {
                var item = store.parameters.FirstOrDefault(p => p.ParamName == req.Query["paramName"]);
                return item == null ? Api.Fail("404", "没有该参数", "No such parameter") : Api.Ok(item);
            });

            // The user's alerts created within the days from begin to end, whose text holds the
            // keyword, newest first; skip rows, then top rows.
            app.MapGet("/api/sys/warning", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var tanks = store.TanksOf(user).ToDictionary(t => t.id);
                var from = req.Date("begin")?.Date ?? DateTime.MinValue;
                var to = req.Date("end")?.Date.AddDays(1) ?? DateTime.MaxValue;
                string keyword = req.Query["keyword"];
                var rows = store.alerts
                    .Where(a => tanks.ContainsKey(a.TankID))
                    .Select(a => new WarningItem
                    {
                        ID = a.ID,
                        TankID = a.TankID,
                        UserID = user.id,
                        UserName = user.userName,
                        LoginName = user.loginName,
                        CreatedDate = store.Now.AddHours(-a.hoursAgo),
                        WarningLevel = (WarningItem.MessageWarningLevel)a.WarningLevel,
                        MsgTitle = a.MsgTitle,
                        MsgContent = a.MsgContent,
                        MsgTag = a.MsgTag,
                        tankName = tanks[a.TankID].tankName,
                        tankNo = tanks[a.TankID].tankNo,
                    })
                    .Where(w => w.CreatedDate >= from && w.CreatedDate < to)
                    .Where(w => string.IsNullOrEmpty(keyword) || $"{w.MsgTitle} {w.MsgContent} {w.MsgTag} {w.tankName}".Contains(keyword, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(w => w.CreatedDate)
                    .Skip(req.Int("skip"))
                    .Take(req.Int("top", 50))
                    .ToList();
                return Api.Ok(rows);
            }));
        }
    }
}
