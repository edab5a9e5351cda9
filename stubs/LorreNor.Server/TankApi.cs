// Stand-in for the product's backend (not in this repository): tank list, tank detail and
// running data, trucks and moving objects.
using NorvaTra;
using NorvaTra.Entities;
using NorvaTra.Entities.MovingObj;
using NorvaTra.Query;
using OrderType = NorvaTra.Query.OrderType;

namespace LorreNor.Server
{
    static class TankApi
    {
        /// <summary>The sort fields of "field;direction" (direction 1 ascending, 2 descending).</summary>
        static readonly OrderMapper<TankInstance> sorter = CreateSorter();

        static OrderMapper<TankInstance> CreateSorter()
        {
            var mapper = new OrderMapper<TankInstance>();
            mapper.AddMap("2", t => t.curT1);
            mapper.AddMap("3", t => t.curPercent);
            mapper.AddMap("4", t => t.currentVolume);
            mapper.AddMap("5", t => t.curPressure);
            return mapper;
        }

        /// <summary>Each id given for a level, from the country (0) down, must be the tank's id at that level.</summary>
        static bool InAddress(DataTank t, AddressCondition a)
        {
            var levels = new[] { a.addrUnitLevel0, a.addrUnitLevel1, a.addrUnitLevel2, a.addrUnitLevel3 };
            for (int i = 0; i < levels.Length; i++)
            {
                if (string.IsNullOrEmpty(levels[i]))
                    continue;
                if (t.address == null || t.address.Length <= i || t.address[i].ToString() != levels[i])
                    return false;
            }
            return true;
        }

        /// <summary>A truck's kind as the query names it: 1 trucks, 3 tank boxes, 4 other objects; 0 all.</summary>
        static readonly Dictionary<int, string> truckKinds = new Dictionary<int, string> { { 1, "1" }, { 3, "2" }, { 4, "3" } };

        public static void Map(WebApplication app, DataStore store)
        {
            app.MapPost("/api/tank/query", (HttpRequest req) => Api.AsUser(req, store, async user =>
            {
                var cond = await Api.Body<QueryTankInstanceCondition>(req) ?? new QueryTankInstanceCondition();
                IEnumerable<DataTank> tanks = store.TanksOf(user);
                if (!string.IsNullOrEmpty(cond.keyword))
                    tanks = tanks.Where(t => $"{t.tankName} {t.tankNo} {t.psnNo} {t.addrUnitFull}".Contains(cond.keyword, StringComparison.OrdinalIgnoreCase));
                if (cond.classIds != null && cond.classIds.Count > 0)
                {
                    var ids = cond.classIds.SelectMany(store.Subtree).ToHashSet();
                    tanks = tanks.Where(t => ids.Contains(t.userClassID));
                }
                if (cond.liquidMediumIDs != null && cond.liquidMediumIDs.Count > 0)
                    tanks = tanks.Where(t => t.liquidMediumID.HasValue && cond.liquidMediumIDs.Contains(t.liquidMediumID.Value));
                if (cond.liquidLevelState != null && cond.liquidLevelState.Count > 0)
                    tanks = tanks.Where(t => t.liquidLevelState.HasValue && cond.liquidLevelState.Contains(t.liquidLevelState.Value));
                if (cond.addresses != null && cond.addresses.Count > 0)
                    tanks = tanks.Where(t => cond.addresses.Any(a => InAddress(t, a)));
                if (cond.status != null && cond.status.Count > 0)
                    tanks = tanks.Where(t => cond.status.Contains(t.status));
                // 3 stands for every online state.
                if (cond.onlines != null && cond.onlines.Count > 0 && !cond.onlines.Contains(3))
                    tanks = tanks.Where(t => cond.onlines.Contains(t.online));
                if (cond.deleted.HasValue)
                    tanks = tanks.Where(t => t.deleted == cond.deleted.Value);

                var query = tanks.Select(store.Instance).OrderBy(t => t.id).AsQueryable();
                var sort = (cond.sort ?? "").Split(';');
                if (sort.Length == 2)
                    query = sorter.GetOrderQuery(new OrderItem { FieldName = sort[0], Order = sort[1] == "2" ? OrderType.Desc : OrderType.Asc }, query, 0);
                var all = query.ToList();
                int size = cond.pageSize > 0 ? cond.pageSize : 15;
                int index = Math.Max(1, cond.pageIndex);
                return Api.Ok(new PageResult<TankInstance>
                {
                    Result = all.Skip((index - 1) * size).Take(size).ToList(),
                    TotalCount = all.Count,
                    PageIndex = index,
                    PageSize = size,
                });
            }));

            app.MapGet("/api/tank/get", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var tank = store.TanksOf(user).FirstOrDefault(t => t.id == req.Int("tankId"));
                return tank == null ? Api.Fail("404", "没有该储罐", "No such tank") : Api.Ok(store.Instance(tank));
            }));

            app.MapGet("/api/tank/simplerunningdataex", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var tank = store.TanksOf(user).FirstOrDefault(t => t.id == req.Int("tankId"));
                if (tank == null)
                    return Api.Fail("404", "没有该储罐", "No such tank");
                var from = req.Date("begin")?.Date ?? DateTime.MinValue;
                var to = req.Date("end") ?? DateTime.MaxValue;
                return Api.Ok(store.Daily(tank).Where(d => d.day >= from && d.day <= to).OrderBy(d => d.day).Select(d => d.row).ToList());
            }));

            // Trucks and tank boxes of the class and the classes under it.
            app.MapPost("/api/truck/query", (HttpRequest req) => Api.AsUser(req, store, async user =>
            {
                var body = await Api.Body<TruckQuery>(req) ?? new TruckQuery();
                var classes = store.Subtree(body.classId);
                classes.IntersectWith(store.Subtree(user.userClassID));
                var rows = Trucks(store, classes, body.keyword, body.JkzxTypeID).ToList();
                return Api.Ok(new PageResult<TruckInstance> { Result = rows, TotalCount = rows.Count, PageIndex = 1, PageSize = rows.Count });
            }));

            app.MapGet("/api/movingobj/all", (HttpRequest req) => Api.AsUser(req, store, user =>
            {
                var classes = store.Subtree(user.userClassID);
                var asked = ((string)req.Query["classIds"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                if (asked.Count > 0)
                    classes.IntersectWith(req.Query["isRecursion"] == "0" ? asked : asked.SelectMany(store.Subtree));
                var ids = ((string)req.Query["ids"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var rows = Trucks(store, classes, req.Query["keyword"], req.Int("typeId"))
                    .Where(t => ids.Count == 0 || ids.Contains(t.ID))
                    .Select(t =>
                    {
                        double lng = 0, lat = 0, speed = 0;
                        bool located = NorvaTra.Utility.Earth.GetLngLatFromString(t.tankInfo?.gpsLocation, ref lng, ref lat, ref speed);
                        return new Obj
                        {
                            ID = t.ID,
                            InerID = t.CarNumber,
                            ObjCode = t.ID.ToString(),
                            ObjName = string.IsNullOrEmpty(t.CarNumber) ? t.TankName : t.CarNumber,
                            ObjType = int.Parse(t.JkzxTypeID),
                            UserClassID = t.ClassID ?? 0,
                            ClassName = t.userClassName,
                            ClassTree = t.userClassTree,
                            LastLng = located ? lng : (double?)null,
                            LastLat = located ? lat : (double?)null,
                            LastCoordUpdate = t.tankInfo?.currentVolumeUpated,
                        };
                    }).ToList();
                int size = req.Int("pageSize", rows.Count);
                int index = Math.Max(1, req.Int("pageIndex", 1));
                var page = req.Query["isPage"] == "1" ? rows.Skip((index - 1) * size).Take(size).ToList() : rows;
                return Api.Ok(new PageResult<Obj> { Result = page, TotalCount = rows.Count, PageIndex = index, PageSize = size });
            }));
        }

        static IEnumerable<TruckInstance> Trucks(DataStore store, HashSet<int> classes, string keyword, int kind)
        {
            foreach (var t in store.trucks.Where(t => classes.Contains(t.ClassID)))
            {
                if (kind != 0 && (!truckKinds.TryGetValue(kind, out var id) || id != t.JkzxTypeID))
                    continue;
                var tank = t.TankID.HasValue ? store.tanks.FirstOrDefault(x => x.id == t.TankID) : null;
                if (!string.IsNullOrEmpty(keyword) && !$"{t.CarNumber} {tank?.tankName} {tank?.psnNo}".Contains(keyword, StringComparison.OrdinalIgnoreCase))
                    continue;
                yield return new TruckInstance
                {
                    ID = t.ID,
                    CarNumber = t.CarNumber,
                    ClassID = t.ClassID,
                    JkzxTypeID = t.JkzxTypeID,
                    JkzxTypeName = t.JkzxTypeName,
                    MobileNo = t.MobileNo,
                    TankID = t.TankID,
                    TankName = tank?.tankName,
                    userClassName = store.Class(t.ClassID)?.className,
                    userClassTree = store.ClassTree(t.ClassID),
                    tankInfo = tank == null ? null : store.Instance(tank),
                };
            }
        }

        class TruckQuery
        {
            public int classId { get; set; }
            public string keyword { get; set; }
            public int JkzxTypeID { get; set; }
        }
    }
}
