/*
 * Builds a per-tank stock and status record, either empty or filled from a TankInstance. Identity,
 * volume and capacity are copied straight across, while percent, two temperatures and pressure are
 * read from the JSON kept in the tank's runningDataMemo. Parsing is best effort, so a missing or
 * malformed memo leaves those fields null and construction still succeeds.
 */
using System;
using LitJson;

namespace NorvaTra.Entities.Station
{
    /// <summary>
    /// 储罐入库/出库明细（暂时设定拷贝其他的属性字段）
    /// </summary>
    public class TankBoxStatistic
    {
        /// <summary>
        /// 储罐id
        /// </summary>
        public int TankId { get; set; }

        /// <summary>
        /// 储罐名称
        /// </summary>
        public string TankName { get; set; }

        /// <summary>
        /// 资源ID
        /// </summary>
        public string PSNNo { get; set; }

        /// <summary>
        /// 上报ID
        /// </summary>
        public string TankNo { get; set; }

        /// <summary>
        /// 所属服务站
        /// </summary>
        public Nullable<int> UserClassID { get; set; }

        /// <summary>
        /// 储罐液位
        /// </summary>
        public Nullable<int> Volume { get; set; }

        /// <summary>
        /// 有效容量
        /// </summary>
        public Nullable<int> EffectCapacity { get; set; }

        /// <summary>
        /// 状态最后更新
        /// </summary>
        public Nullable<DateTime> UpdateTime { get; set; }

        /// <summary>
        /// 百分比
        /// </summary>
        public Nullable<float> Percent { get; set; }

        /// <summary>
        /// 温度1
        /// </summary>
        public Nullable<float> WD1 { get; set; }

        /// <summary>
        /// 温度2
        /// </summary>
        public Nullable<float> WD2 { get; set; }

        /// <summary>
        /// 压力
        /// </summary>
        public Nullable<float> Pressure { get; set; }

        /// <summary>
        /// 当前警告信息
        /// </summary>
        public string Warning { get; set; }

        /// <summary>
        /// 设备GPS位置
        /// </summary>
        public string GPSLocation { get; set; }

        /// <summary>
        /// 手动录入的GPS位置
        /// </summary>
        public string GPSLocationInputed { get; set; }

        #region // constructors
        /// <summary>
        /// The parameterless form leaves every property at its default, so all nullable fields are
        /// null.
        /// </summary>
        public TankBoxStatistic()
        {

        }

        /// <summary>
        /// Requires a non-null tank, because reading tank.id throws otherwise.
        /// </summary>
        public TankBoxStatistic(TankInstance tank)
        {
            TankId = tank.id;
            TankName = tank.tankName;
            PSNNo = tank.psnNo;
            TankNo = tank.tankNo;
            Volume = tank.currentVolume;
            UpdateTime = tank.currentVolumeUpated;
            if (tank.tankModel != null)
            {
                // The float capacity is truncated toward zero, so 12.7 becomes 12; with no model,
                // EffectCapacity stays null.
                EffectCapacity = (int?)tank.tankModel.effectCapacity;
            }
			
			//parse data manager from tank. 
			string memo = tank.runningDataMemo;
			if(!string.IsNullOrEmpty(memo))
			{
				try
				{
					// Expects an object whose GroupItem array has at least two entries. The first
					// entry's registers give percent and pressure, and the second gives the
					// temperatures; a missing key or a non-integer value throws into the catch
					// below.
					JsonData dataMgr = JsonMapper.ToObject(memo);
                    JsonData reg1 = dataMgr["GroupItem"][0]["RegisterItems"];
                    JsonData reg2 = dataMgr["GroupItem"][1]["RegisterItems"];


                    int _rjbfb = int.Parse(reg1["RJBFB"].ToString());

                    // Raw values are hundredths: RJBFB 8550 gives Percent 85.5, and YL 125 gives
                    // Pressure 1.25 below.
                    Percent = (float)_rjbfb / 100;
					// Fields are assigned one by one, so if WD2 cannot be read, Percent and WD1
					// keep their values while Pressure and Warning stay null.
					WD1 = int.Parse(reg2["WD1"].ToString());
					WD2 = int.Parse(reg2["WD2"].ToString());
					Pressure = ((float)int.Parse(reg1["YL"].ToString()))/100;
					Warning = "无";
				}
				catch(Exception)
				{
					//parse failed
				}
			}
        } 
        #endregion
    }
}
