// Stand-in for the product's backend (not in this repository): the data it serves, read from
// data.json beside the program, with the rules shared by its endpoints (who may see what, tokens,
// the tanks as the app's own NorvaTra types).
using System.Collections.Concurrent;
using Newtonsoft.Json;
using NorvaTra.Entities;

namespace LorreNor.Server
{
    public class DataUser
    {
        public int id { get; set; }
        public string loginName { get; set; }
        public string password { get; set; }
        public string userName { get; set; }
        public string mobileNo { get; set; }
        public string emailAddr { get; set; }
        public int userClassID { get; set; }
        public string actorName { get; set; }
    }

    public class DataClass : UserClass
    {
        public int parent { get; set; }
    }

    public class DataTank
    {
        public int id { get; set; }
        public int modelID { get; set; }
        public string tankName { get; set; }
        public string tankNo { get; set; }
        public string psnNo { get; set; }
        public int userClassID { get; set; }
        public int? liquidMediumID { get; set; }
        /// <summary>Region ids from the country down to the district.</summary>
        public int[] address { get; set; }
        public string addrUnitFull { get; set; }
        public string gpsLocation { get; set; }
        public int? currentVolume { get; set; }
        public float? curPressure { get; set; }
        public float? curT1 { get; set; }
        public float? curPercent { get; set; }
        public int? liquidLevelState { get; set; }
        /// <summary>1 while the device reports, 0 when it has gone quiet.</summary>
        public int online { get; set; }
        /// <summary>0 in use, 1 stopped, 2 in error.</summary>
        public int status { get; set; }
        public bool deleted { get; set; }
        public float? averageDayVolume { get; set; }
        public float? orderDays { get; set; }
        public float? criticalDays { get; set; }
        public string mobileNo { get; set; }
        public int updatedHoursAgo { get; set; }
        public DeviceRunningData runningData { get; set; }
        /// <summary>[daysAgo, volume at the day's end, used, refilled].</summary>
        public List<int[]> daily { get; set; } = new List<int[]>();
    }

    public class DataTruck
    {
        public int ID { get; set; }
        public string CarNumber { get; set; }
        public int ClassID { get; set; }
        public string JkzxTypeID { get; set; }
        public string JkzxTypeName { get; set; }
        public string MobileNo { get; set; }
        public int? TankID { get; set; }
    }

    public class DataAlert
    {
        public int ID { get; set; }
        public int TankID { get; set; }
        public double hoursAgo { get; set; }
        public int WarningLevel { get; set; }
        public string MsgTitle { get; set; }
        public string MsgContent { get; set; }
        public string MsgTag { get; set; }
    }

    public class DataTrackPoint
    {
        public int daysAgo { get; set; }
        public string time { get; set; }
        public double lng { get; set; }
        public double lat { get; set; }
        public double speed { get; set; }
    }

    public class DataTrack
    {
        public string entity_name { get; set; }
        public List<DataTrackPoint> points { get; set; }
    }

    public class DataPlace
    {
        public double lat { get; set; }
        public double lng { get; set; }
        public string formatted_address { get; set; }
    }

    public class DataStore
    {
        public List<DataUser> users { get; set; }
        public List<DataClass> classes { get; set; }
        public List<TankModel> models { get; set; }
        public List<DataTank> tanks { get; set; }
        public List<DataTruck> trucks { get; set; }
        public List<DataAlert> alerts { get; set; }
        public List<ParItemGroup> parameterGroups { get; set; }
        public List<SystemParameterItem> parameters { get; set; }
        public List<DataTrack> tracks { get; set; }
        public List<DataPlace> places { get; set; }

        /// <summary>The moment the relative times of the data count back from.</summary>
        [JsonIgnore]
        public DateTime Now { get; } = DateTime.Now;

        [JsonIgnore]
        public ConcurrentDictionary<string, int> Tokens { get; } = new ConcurrentDictionary<string, int>();

        public static DataStore Load(string path)
        {
            var store = JsonConvert.DeserializeObject<DataStore>(File.ReadAllText(path));
            foreach (var c in store.classes)
            {
                c.enabled = true;
                c.hasPopedom = true;
            }
            return store;
        }

        public string IssueToken(DataUser user)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = user.id;
            return token;
        }

        public DataUser UserOfToken(string token)
        {
            return token != null && Tokens.TryGetValue(token, out var id) ? users.FirstOrDefault(u => u.id == id) : null;
        }

        /// <summary>The class and every class under it.</summary>
        public HashSet<int> Subtree(int classId)
        {
            var ids = new HashSet<int> { classId };
            bool grew = true;
            while (grew)
            {
                grew = false;
                foreach (var c in classes)
                    if (ids.Contains(c.parent) && ids.Add(c.id))
                        grew = true;
            }
            return ids;
        }

        public DataClass Class(int id) => classes.FirstOrDefault(c => c.id == id);

        /// <summary>"\\平台组织\\华北区域公司": the names from the root down to the class.</summary>
        public string ClassTree(int classId)
        {
            var names = new List<string>();
            for (var c = Class(classId); c != null; c = Class(c.parent))
                names.Insert(0, c.className);
            return "\\" + string.Join("\\", names);
        }

        /// <summary>The tanks of the user's class and the classes under it.</summary>
        public List<DataTank> TanksOf(DataUser user)
        {
            var ids = Subtree(user.userClassID);
            return tanks.Where(t => !t.deleted && ids.Contains(t.userClassID)).ToList();
        }

        public TankModel Model(DataTank tank) => models.FirstOrDefault(m => m.id == tank.modelID);

        public DateTime Day(int daysAgo) => Now.Date.AddDays(-daysAgo);

        /// <summary>The tank as the app's TankInstance, with its model and running data.</summary>
        public TankInstance Instance(DataTank t)
        {
            var cls = Class(t.userClassID);
            string Level(int i) => t.address != null && t.address.Length > i ? t.address[i].ToString() : null;
            return new TankInstance
            {
                id = t.id,
                modelID = t.modelID,
                tankName = t.tankName,
                tankNo = t.tankNo,
                psnNo = t.psnNo,
                userClassID = t.userClassID,
                userClassName = cls?.className,
                userClassTree = ClassTree(t.userClassID),
                classTree = ClassTree(t.userClassID),
                liquidMediumID = t.liquidMediumID,
                addrUnitLevel1 = Level(1),
                addrUnitLevel2 = Level(2),
                addrUnitLevel3 = Level(3),
                addrUnitFull = t.addrUnitFull,
                gpsLocation = t.gpsLocation,
                currentVolume = t.currentVolume,
                currentVolumeUpated = Now.AddHours(-t.updatedHoursAgo),
                curPressure = t.curPressure,
                curT1 = t.curT1,
                curPercent = t.curPercent,
                liquidLevelState = t.liquidLevelState,
                averageDayVolume = t.averageDayVolume,
                orderDays = t.orderDays,
                criticalDays = t.criticalDays,
                mobileNo = t.mobileNo,
                deleted = t.deleted,
                enabled = t.status != 1,
                tankModel = Model(t),
                runningData = t.runningData,
            };
        }

        /// <summary>The tank's daily rows as TankDailyRunningData; OccurDate is the day as yyyyMMdd.</summary>
        public IEnumerable<(DateTime day, TankDailyRunningData row)> Daily(DataTank t)
        {
            foreach (var d in t.daily)
            {
                var day = Day(d[0]);
                yield return (day, new TankDailyRunningData
                {
                    TankID = t.id,
                    OccurDate = long.Parse(day.ToString("yyyyMMdd")),
                    VolumeEnd = d[1],
                    VolumeUsed = d[2],
                    VolumeRecharged = d[3],
                    VolumeBegin = d[1] + d[2] - d[3],
                });
            }
        }
    }
}
