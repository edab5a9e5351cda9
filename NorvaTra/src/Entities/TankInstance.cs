/*
 * Describes one storage tank: identity and location, level, pressure and temperature limits,
 * dates, latest readings, model and raw device data, plus linked group records. TankBoxStatistic
 * copies its id, names, currentVolume and update time, truncates tankModel.effectCapacity and
 * parses runningDataMemo as JSON. Instances sort by orderLevel through CompareTo.
 * curBindingStation, userClassInfo and tankModel hold whole objects alongside the plain id and
 * name fields.
 */
using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 储罐实例信息
    /// </summary>
    [Serializable]
    public class TankInstance : IComparable
    {
        #region simple model properties

        /// <summary>
        /// Read as TankId by TankBoxStatistic; the tank's model is referenced separately through
        /// modelID and tankModel.
        /// </summary>
        public int id { get; set; }
        public int modelID { get; set; }
        public string tankName { get; set; }
        public string tankNo { get; set; }
        public string psnNo { get; set; }
        public Nullable<int> userClassID { get; set; }
        public string classTree { get; set; }

        /// <summary>
        /// 绑定站点,如果此站点为空，使用所属站点信息
        /// </summary>
        public UserClass curBindingStation { get; set; }

        //上限百分比
        public Nullable<Single> fullLevelPercent { get; set; }
        //下限百分比
        public Nullable<Single> emptyLevelPercent { get; set; }

        //预计用水天数
        public Nullable<Single> orderDays { get; set; }
        //最低启用天数
        public Nullable<Single> criticalDays { get; set; }

        //压力项下限
        public Nullable<Single> pressureMin { get; set; }
        //压力项上限
        public Nullable<Single> pressureMax { get; set; }

        //日计划用水量
        public Nullable<Single> assignedDayVolume { get; set; }

        public string addrUnitLevel1 { get; set; }
        public string addrUnitLevel2 { get; set; }
        public string addrUnitLevel3 { get; set; }

        public string gpsLocation { get; set; }
        public string gpsLocationOrigin { get; set; }
        public string tankAddr { get; set; }
        /// <summary>
        /// Nullable, so an unset flag is null rather than false, and callers must decide how to
        /// treat it.
        /// </summary>
        public Nullable<bool> enabled { get; set; }

        public int creatorID { get; set; }

        /// <summary>
        /// All date fields here are nullable and stay null until set, unlike creatorID, which
        /// defaults to 0.
        /// </summary>
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> setupDate { get; set; }
        public Nullable<DateTime> firstChargeDate { get; set; }
        public Nullable<DateTime> lastChargeDate { get; set; }
        /// <summary>
        /// 修改人ID
        /// </summary>
        public Nullable<int> menderID { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public Nullable<DateTime> menderDate { get; set; }
        /// <summary>
        /// 删除标记
        /// 1 = deleted; 0 = effective
        /// </summary>
        public Nullable<bool> deleted { get; set; }
        /// <summary>
        /// 删除时间
        /// </summary>
        public Nullable<DateTime> deletedDate { get; set; }

        public Nullable<DateTime> lastReorderDate { get; set; }
        public Nullable<DateTime> lastCriticalDate { get; set; }
        public Nullable<DateTime> lastEmptyDate { get; set; }
        public Nullable<Single> averageDayVolume { get; set; }

        /// <summary>
        /// 当前水量
        /// attention:(单位:...)
        /// </summary>
        public Nullable<int> currentVolume { get; set; }
        public string tankMemo { get; set; }
        /// <summary>
        /// Copied together with currentVolume into TankBoxStatistic, where it becomes UpdateTime.
        /// </summary>
        public Nullable<DateTime> currentVolumeUpated { get; set; }

        public bool isSpecial { get; set; }

        public Nullable<int> liquidMediumID { get; set; }
        public Nullable<int> measureRangeID { get; set; }
        public Nullable<int> smsFrequency { get; set; }
        public Nullable<int> liquidLevelState { get; set; }
        public Nullable<Single> tempMin { get; set; }
        public Nullable<Single> tempMax { get; set; }

        public string addrUnitFull { get; set; }
        public string userMemo { get; set; }


        public string mobileNo { get; set; }
        public string tankCarNo { get; set; }

        //温度1
        public Nullable<float> curT1 { get; set; }
        //温度2
        public Nullable<float> curT2 { get; set; }
        //压力
        public Nullable<float> curPressure { get; set; }
        //液位
        public Nullable<float> curPercent { get; set; }
        #endregion

        #region complex properties
        /// <summary>
        /// 包含储罐的型号
        /// </summary>
        public virtual TankModel tankModel { get; set; }

        /// <summary>
        /// 水箱数据
        /// </summary>
        public DeviceRunningData runningData { get; set; }

        /// <summary>
        /// 水箱数据备注,用于记录下位机传入的原始信息,用以数据分析
        /// </summary>
        public string runningDataMemo { get; set; }

        /// <summary>
        /// 用户输入的GPS信息
        /// </summary>
        public string gpsLocationInputed { get; set; }

        /// <summary>
        /// 定制液位属性
        /// </summary>
        public string liquidLevel { get; set; }
        #endregion

        #region 定制

        //数据状态标识
        public Nullable<int> dataVersion { get; set; }

        /// <summary>
        /// The numeric versions sit next to string forms below; both are stored, and nothing here
        /// derives one from the other.
        /// </summary>
        public Nullable<int> hardwareVer { get; set; }
        public Nullable<int> firewareVer { get; set; }

        public string hardwareVerStr { get; set; }

        public string firewareVerStr { get; set; }

        /// <summary>
        /// 储罐优先顺序
        /// </summary>
        private int _orderlevel;

        /// <summary>
        /// Sort key for CompareTo, with 0, 1 and 8 as the documented values; an ascending List.Sort
        /// puts 0 first, then 1, then 8.
        /// </summary>
        public int orderLevel
        {
            //0=临时借用的储罐；1=正常工作的储罐；8=新装的
            get { return this._orderlevel; }
            // Accepts any int; values other than 0, 1 and 8 still sort by plain numeric order.
            set { this._orderlevel = value; }
        }

        public Nullable<DateTime> lastDataErrorDate { get; set; }

        #endregion

        public string userClassName { get; set; }
        public string userClassTree { get; set; }

        /// <summary>
        /// Orders only by orderLevel. Levels 1 against 8 return -1, 8 against 1 return 1, and equal
        /// levels return 0, so no other field breaks ties and a sort may reorder equal tanks.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = 0;
            try
            {
                // A non-TankInstance argument fails this cast, and a null argument fails on
                // other.orderLevel; either failure is caught and rethrown as a general Exception.
                TankInstance other = (TankInstance)obj;
                if (this.orderLevel > other.orderLevel)
                {
                    result = 1;
                }
                else if (this.orderLevel < other.orderLevel)
                {
                    result = -1;
                }
                else
                {
                    result = 0;
                }
            }
            catch (Exception e)
            {
                throw new Exception("Compare Exception", e.InnerException);
            }
            return result;
        }

        /// <summary>
        /// Holds a whole group object, separate from userClassID and userClassName, so these can
        /// disagree if only one is updated.
        /// </summary>
        public UserClass userClassInfo { get; set; }

        #region 添加的客户端处理方法 =====================

        public bool parChanged { get; set; }

        #endregion

        #region 水箱转移标记（0=未转移，1=已转移）

        /// <summary>
        /// 水箱转移标记
        /// </summary>
        public bool Transfered { get; set; }

        #endregion 水箱转移标记（0=未转移，1=已转移）


        #region 提供GPS格式的转换的便利结果

        /// <summary>
        /// Both GPS address strings are plain settable values; nothing in this type converts
        /// gpsLocation into them.
        /// </summary>
        public string gpsAddrFull { get; set; }

        public string gpsAddrLocation { get; set; }

        #endregion
    }
}
