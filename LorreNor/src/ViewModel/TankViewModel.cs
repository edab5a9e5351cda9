/*
 * Adds display strings and a color to a tank record for binding, turning nullable readings into
 * text with "N/A" fallbacks. The static level helper maps a numeric level state through the
 * LiquidLevel enum to localized short labels from App.ResLoader. The volume text shows either a
 * pressure-based quantity or a volume, percent and weight summary, chosen by the tank model type.
 */
using NorvaTra.Entities;
using NorvaTra.Query;
using System;
using Xamarin.Forms;

namespace LorreNor.ViewModel
{
	public class TankViewModel : TankInstance
	{
		/// <summary>
		/// Null gives "NULL" and Unknown gives "N/A". Any value the switch does not name, such as
		/// Empty, or a failed label lookup, falls through to the number itself.
		/// </summary>
		public static string GetLiquidLevlShortString(int? levelId)
		{
			try
			{
                if (!levelId.HasValue) return "NULL";
                switch ((LiquidLevel)levelId.Value)
                {
					case LiquidLevel.Critical:
						return App.ResLoader["app_public_liquidlevel_critical_s"].Value;
					case LiquidLevel.Full:
						return App.ResLoader["app_public_liquidlevel_full_s"].Value;
					case LiquidLevel.Normal:
						return App.ResLoader["app_public_liquidlevel_normal_s"].Value;
					case LiquidLevel.OrderLevel:
						return App.ResLoader["app_public_liquidlevel_order_s"].Value;
					case LiquidLevel.Unknown:
						return "N/A";
				}
			}
			catch (Exception)
			{
			}
			return levelId.Value.ToString();
		}
		public string levelTypeString
		{
			get
			{
				return GetLiquidLevlShortString(this.liquidLevelState);
			}
		}
		public Color levelTypeColor
		{
			get
			{
				// Null and Unknown are red, Empty is blue, Full is green and every other state is
				// black.
				if (!this.liquidLevelState.HasValue) return Color.Red;
				switch (this.liquidLevelState.Value)
				{
					case (int)LiquidLevel.Unknown:
						return Color.Red;
					case (int)LiquidLevel.Empty:
						return Color.Blue;
					case (int)LiquidLevel.Full:
						return Color.Green;
					default:
						return Color.Black;
				}
			}
		}
		public string lastOnline 
		{
			get 
			{
				if (!currentVolumeUpated.HasValue) return "N/A";
				return currentVolumeUpated.Value.ToString("yyyy-MM-dd HH:mm:ss"); 
			}
		}
		public string liquidVolume
		{
			get
			{
                if (currentVolume == null)
                    return "N/A";

                if(tankModel!=null && tankModel.typeID==(int)TankModelType.TubeBox)//液化气罐
                {
                    // Pressure is in thousandths of MPa, as CurPressureMPa shows, and the fill
                    // rate is pressure over 20 MPa, capped at 100%. Example: curPressure 10000 is
                    // 10 MPa, giving 50%, and with calcCapacity 40000 the quantity is 40 × 10000 /
                    // 100 = 4000.
                    var mass = tankModel.calcCapacity / 1000.0 * curPressure / 100;
                    double? levelRate = curPressure / 1000.0 / 20.0;
                    if (levelRate > 1)
                        levelRate = 1;
                    return string.Format("{0:N2}Nm³ {1:N2}%", mass, levelRate * 100);
                }
                else//天然气
                {
                    // Without a tank model there is no capacity to show.
                    if (tankModel == null)
                        return "N/A";
                    // Volume and capacity are both divided by 1000 for m³, and the percent is
                    // their ratio. Example: 25000 of 50000 shows 25.00/50.00m³(50.00%...), and the
                    // weight in t is the medium density times 25.
                    if (currentVolume != null && currentVolume >= 0)
                    {
                        if (liquidMediumID == null)
                            return string.Format("{0:N2}/{1:N2}m³({2:N2}%, N/A Media)", currentVolume / 1000.0, tankModel.calcCapacity / 1000.0, currentVolume * 100.0 / tankModel.calcCapacity);
                        else
                        {
                            var weight = GlobalHelperEx.GetMediumDensity(liquidMediumID.Value) * currentVolume / 1000.0;
                            return
                                string.Format("{0:N2}/{1:N2}m³({2:N2}%,{3:N2}t)",
                                            currentVolume / 1000.0, tankModel.calcCapacity / 1000.0,
                                            currentVolume * 100.0 / tankModel.calcCapacity, weight);
                        }
                    }
                    // Reached for a negative volume, where only the capacity is shown.
                    return string.Format("N/A/{0:N2}m³ N/A %)", tankModel.calcCapacity / 1000.0);
                }
			}
		}
		public string CurAddress
		{
			get
			{
				// A GPS address takes precedence over the unit address. When both are empty the
				// result is N/A.
				if (!string.IsNullOrEmpty(gpsAddrFull)) return gpsAddrFull;
				if (string.IsNullOrEmpty(addrUnitFull)) return "N/A";
				return addrUnitFull;
			}
		}
		
		public string CurPressureMPa
		{
			get
			{
				if (curPressure == null) return "N/A";
				return $"{curPressure / 1000.0:N2}MPa";
			}
		}
		public string CurTemperature
		{
			get
			{
				if (this.curT1 == null) return "N/A";
                // A reading of exactly 0 is shown as "-", distinct from a missing reading.
                if (curT1 == 0) return "-";

                return $"{curT1}℃"; 
			}
		}

		public string CurMediumType
		{
			get
			{
				if (liquidMediumID == null) return "N/A";
				return GlobalHelperEx.GetMediumTypeName(liquidMediumID.Value);
			}
		}
	}
}
