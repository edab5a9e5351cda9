// Stand-in for the product's backend (not in this repository): the home dashboard's report and
// the three reports, computed from the user's tanks and their daily history. A report row is one
// client (the tank's class) and one medium, with the figures of its tanks added up.
using NorvaTra.Entities;
using NorvaTra.Query;

namespace LorreNor.Server
{
    static class ReportApi
    {
        /// <summary>The filters of a report: classes (and those under them), media, and addresses whose ids the tank's address holds.</summary>
        class Filter
        {
            public List<int> classIDs = new List<int>();
            public List<int> mediumTypes = new List<int>();
            public List<AddressItem> Addresses = new List<AddressItem>();
            public string RefTime;
            public string begin;
            public string end;
        }

        static List<DataTank> Tanks(DataStore store, DataUser user, Filter f)
        {
            IEnumerable<DataTank> tanks = store.TanksOf(user);
            var classIds = f.classIDs.Where(id => id > 0).ToList();
            if (classIds.Count > 0)
            {
                var ids = classIds.SelectMany(store.Subtree).ToHashSet();
                tanks = tanks.Where(t => ids.Contains(t.userClassID));
            }
            if (f.mediumTypes.Count > 0)
                tanks = tanks.Where(t => t.liquidMediumID.HasValue && f.mediumTypes.Contains(t.liquidMediumID.Value));
            var addresses = f.Addresses.Where(a => a.isOk()).ToList();
            if (addresses.Count > 0)
                tanks = tanks.Where(t => addresses.Any(a => new[] { a.addrUnitLevel1, a.addrUnitLevel2, a.addrUnitLevel3 }
                    .Where(l => !string.IsNullOrEmpty(l)).All(l => t.address != null && t.address.Any(r => r.ToString() == l))));
            return tanks.ToList();
        }

        static IEnumerable<IGrouping<(int cls, int? medium), DataTank>> Clients(List<DataTank> tanks)
        {
            return tanks.GroupBy(t => (t.userClassID, t.liquidMediumID)).OrderBy(g => g.Key.userClassID).ThenBy(g => g.Key.liquidMediumID);
        }

        static IEnumerable<(DateTime day, TankDailyRunningData row)> Days(DataStore store, IEnumerable<DataTank> tanks, DateTime from, DateTime to)
        {
            return tanks.SelectMany(store.Daily).Where(d => d.day >= from && d.day < to);
        }

        /// <summary>Stock at a date: each client's volume at the end of that day (its latest reading before it, else now), what a refill needs, what was refilled that day and the order and critical levels.</summary>
        static List<Report1Item> Report1(DataStore store, DataUser user, Filter f)
        {
            var day = (DateTime.TryParse(f.RefTime, out var refTime) ? refTime : store.Now).Date;
            int n = 0;
            return Clients(Tanks(store, user, f)).Select(g =>
            {
                int volume = 0, required = 0, refilled = 0, order = 0, critical = 0;
                foreach (var t in g)
                {
                    var last = store.Daily(t).Where(d => d.day <= day).OrderBy(d => d.day).LastOrDefault();
                    int v = last.row == null || day >= store.Now.Date ? t.currentVolume ?? 0 : last.row.VolumeEnd ?? 0;
                    volume += v;
                    required += (int)(store.Model(t)?.effectCapacity ?? 0) - v;
                    refilled += store.Daily(t).Where(d => d.day == day).Sum(d => d.row.VolumeRecharged ?? 0);
                    order += (int)((t.averageDayVolume ?? 0) * (t.orderDays ?? 0));
                    critical += (int)((t.averageDayVolume ?? 0) * (t.criticalDays ?? 0));
                }
                return new Report1Item
                {
                    id = (++n).ToString(),
                    clientName = store.Class(g.Key.cls)?.className,
                    addrProve = g.First().addrUnitFull,
                    refDateAndHour = day,
                    liquidMediumIDStr = g.Key.medium?.ToString(),
                    curLiquidVolume = volume,
                    curReloadRequired = required,
                    curReloadToday = refilled,
                    curOrderLiquidLevelVolume = order,
                    curCriticalLiquidLevelVolume = critical,
                };
            }).ToList();
        }

        /// <summary>Use and refills: used today, yesterday, this week (from Monday), month and year; refilled in the same spans, with the number of refill days.</summary>
        static List<Report2Item> Report2(DataStore store, DataUser user, Filter f)
        {
            var today = store.Now.Date;
            var week = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            var month = new DateTime(today.Year, today.Month, 1);
            var year = new DateTime(today.Year, 1, 1);
            var tomorrow = today.AddDays(1);
            int n = 0;
            return Clients(Tanks(store, user, f)).Select(g =>
            {
                long Used(DateTime from, DateTime to) => Days(store, g, from, to).Sum(d => (long)(d.row.VolumeUsed ?? 0));
                long Refilled(DateTime from, DateTime to) => Days(store, g, from, to).Sum(d => (long)(d.row.VolumeRecharged ?? 0));
                long Refills(DateTime from, DateTime to) => Days(store, g, from, to).Count(d => (d.row.VolumeRecharged ?? 0) > 0);
                return new Report2Item
                {
                    id = ++n,
                    clientName = store.Class(g.Key.cls)?.className,
                    addrProve = g.First().addrUnitFull,
                    liquidMediumIDStr = g.Key.medium?.ToString(),
                    used_today = Used(today, tomorrow),
                    used_Yesterday = Used(today.AddDays(-1), today),
                    used_Week = Used(week, tomorrow),
                    used_Month = Used(month, tomorrow),
                    used_Year = Used(year, tomorrow),
                    reloaded_Today = Refilled(today, tomorrow),
                    reloaded_Week = Refilled(week, tomorrow),
                    reloaded_Month = Refilled(month, tomorrow),
                    reloaded_Year = Refilled(year, tomorrow),
                    reloaded_Day_Counts = Refills(today, tomorrow),
                    reloaded_Week_Counts = Refills(week, tomorrow),
                    reloaded_Month_Counts = Refills(month, tomorrow),
                    reloaded_Year_Counts = Refills(year, tomorrow),
                };
            }).ToList();
        }

        /// <summary>Monthly use in m³ for each month from begin's to end's, at most twelve.</summary>
        static List<Report3Item> Report3(DataStore store, DataUser user, Filter f)
        {
            var begin = DateTime.TryParse(f.begin, out var b) ? b : store.Now.AddMonths(-1);
            var end = DateTime.TryParse(f.end, out var e) ? e : store.Now;
            var first = new DateTime(begin.Year, begin.Month, 1);
            int months = Math.Min(12, (end.Year - first.Year) * 12 + end.Month - first.Month + 1);
            int n = 0;
            return Clients(Tanks(store, user, f)).Select(g => new Report3Item
            {
                id = (++n).ToString(),
                clientName = store.Class(g.Key.cls)?.className,
                addrProve = g.First().addrUnitFull,
                liquidMediumIDStr = g.Key.medium?.ToString(),
                valuesOfMonth = Enumerable.Range(0, Math.Max(0, months))
                    .Select(i => (Days(store, g, first.AddMonths(i), first.AddMonths(i + 1)).Sum(d => d.row.VolumeUsed ?? 0) / 1000.0).ToString("0.##"))
                    .ToArray(),
            }).ToList();
        }

        /// <summary>The filter of the older GET reports: one class, one medium (-1 for all) and one region id.</summary>
        static Filter Query(HttpRequest req)
        {
            var f = new Filter { RefTime = req.Query["refTime"], begin = req.Query["begin"], end = req.Query["end"] };
            f.classIDs.Add(req.Int("userClassId"));
            if (req.Int("mediumType", -1) >= 0)
                f.mediumTypes.Add(req.Int("mediumType"));
            if (!string.IsNullOrEmpty(req.Query["addr"]))
                f.Addresses.Add(new AddressItem { addrUnitLevel1 = req.Query["addr"] });
            return f;
        }

        static PageResult<T> Page<T>(List<T> rows)
        {
            return new PageResult<T> { Result = rows, TotalCount = rows.Count, PageIndex = 1, PageSize = rows.Count };
        }

        public static void Map(WebApplication app, DataStore store)
        {
            app.MapGet("/api/report/index", (HttpRequest req) => Api.AsUser(req, store, user => Api.Ok(Index(store, user))));

            app.MapPost("/api/report/report1new", (HttpRequest req) => Api.AsUser(req, store, async user => Api.Ok(Page(Report1(store, user, await Api.Body<Filter>(req))))));
            app.MapPost("/api/report/report2new", (HttpRequest req) => Api.AsUser(req, store, async user => Api.Ok(Page(Report2(store, user, await Api.Body<Filter>(req))))));
            app.MapPost("/api/report/report3new", (HttpRequest req) => Api.AsUser(req, store, async user => Api.Ok(Page(Report3(store, user, await Api.Body<Filter>(req))))));
            app.MapGet("/api/report/report1", (HttpRequest req) => Api.AsUser(req, store, user => Api.Ok(Report1(store, user, Query(req)))));
            app.MapGet("/api/report/report2", (HttpRequest req) => Api.AsUser(req, store, user => Api.Ok(Report2(store, user, Query(req)))));
            app.MapGet("/api/report/report3", (HttpRequest req) => Api.AsUser(req, store, user => Api.Ok(Report3(store, user, Query(req)))));
        }

        /// <summary>
        /// The dashboard: the user's tanks counted by state (error, stopped, offline, online, each
        /// tank in the first that holds), each tank's kind, physical volume and load, and the
        /// volume held per medium on each day of the last month.
        /// </summary>
        static IndexReport Index(DataStore store, DataUser user)
        {
            var tanks = store.TanksOf(user);
            long error = tanks.Count(t => t.status == 2);
            long stop = tanks.Count(t => t.status == 1);
            long offline = tanks.Count(t => t.status == 0 && t.online == 0);
            var monthAgo = store.Now.Date.AddMonths(-1);
            return new IndexReport
            {
                tankStatistic = new TankStatistic
                {
                    totalCount = tanks.Count,
                    errorCount = error,
                    stopCount = stop,
                    offlineCount = offline,
                    onlineCount = tanks.Count - error - stop - offline,
                    validCount = tanks.Count - error,
                },
                liquidLevelState = tanks.GroupBy(t => t.liquidLevelState ?? 0)
                    .Select(g => new IndexReportGroupItem<long> { Key = g.Key.ToString(), Value = g.Count() }).ToList(),
                tankList = tanks.Select(t => new SimpleTankInfo
                {
                    id = t.id,
                    gpsLocation = t.gpsLocation,
                    tankName = t.tankName,
                    psnNo = t.psnNo,
                    tankNo = t.tankNo,
                    type = store.Model(t)?.typeID ?? -1,
                    v = store.Model(t)?.calcCapacity,
                    o = t.currentVolume,
                }).ToList(),
                volumnByDate = tanks.Where(t => t.liquidMediumID.HasValue).GroupBy(t => t.liquidMediumID.Value).OrderBy(g => g.Key)
                    .Select(g => new IndexReportGroupItem<List<IndexReportDateLine<long>>>
                    {
                        Key = g.Key.ToString(),
                        Value = Days(store, g, monthAgo, store.Now.Date.AddDays(1)).GroupBy(d => d.day).OrderBy(d => d.Key)
                            .Select(d => new IndexReportDateLine<long> { date = d.Key, value = d.Sum(x => (long)(x.row.VolumeEnd ?? 0)) }).ToList(),
                    }).ToList(),
                updateTime = store.Now,
            };
        }
    }
}
