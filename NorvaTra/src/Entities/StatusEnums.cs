/*
 * Defines the ResourceDefine codes and turns enum values into display names. ResourceEnumTrans
 * keeps one static dictionary per enum type, each built once when the class is first used, and one
 * Enum2Name overload per type that looks the value up in its dictionary. Every overload follows
 * the same pattern. It returns the mapped name when the value is found, and "N/A" followed by the
 * value's text when it is not. If an exception occurs, it logs to the console and returns a string
 * starting with "EX(".
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace NorvaTra.Entities
{
    /// <summary>
    /// Resource kinds with explicit, non-contiguous values: user groups below 100, yards, terminal,
    /// source and dock from 100 to 500, transport from 610 to 630, then tanks and tank boxes.
    /// </summary>
    public enum ResourceDefine
    {
        Unknown = 0,
        SystemUserGroup = 10,
        NormalUserGroup = 60,
        CustomUserGroup = 70,
        CarYard = 100,
        StockYard = 150,
        LNGTerminal = 160,
        LiquidSource = 200,
        Dock = 500,

        Ship = 610,
        Train = 620,
        TankTruck = 630,
        NormalTank = 900,
        TankBox = 1000
    }

    public class ResourceEnumTrans
    {
        /// <summary>
        /// Holds Chinese display names for all fourteen ResourceDefine members, so the fallback
        /// branch only runs for values cast from numbers outside the enum.
        /// </summary>
        static Dictionary<ResourceDefine, string> ResourceDefine_Names = new Dictionary<ResourceDefine, string>()
        {

          {ResourceDefine.Unknown, "N/A"},
          {ResourceDefine.SystemUserGroup, "系统用户组" },
          {ResourceDefine.NormalUserGroup, "一般用户组" },
          {ResourceDefine.CustomUserGroup, "终端用户组" },
          {ResourceDefine.CarYard, "车场" },
          {ResourceDefine.StockYard, "堆场"},
          {ResourceDefine.LNGTerminal, "LNG接收站"},
          {ResourceDefine.LiquidSource, "普通货源点"},
          {ResourceDefine.Dock, "码头"},
          {ResourceDefine.Ship, "船"},
          {ResourceDefine.Train, "火车"},
          {ResourceDefine.TankTruck, "槽车"},
          {ResourceDefine.NormalTank, "普通贮罐"},
          {ResourceDefine.TankBox, "罐箱"}
        };

        public static string Enum2Name(ResourceDefine vEnum)
        {
            try
            {
                // Checks the key set before indexing, so a value without an entry returns a
                // fallback instead of throwing KeyNotFoundException.
                if (ResourceDefine_Names.Keys.Contains(vEnum))
                {
                    return ResourceDefine_Names[vEnum];
                }
                else
                {
                    // A value outside the enum formats as its number; for example,
                    // (ResourceDefine)42 gives "N/A42".
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                // The exception is written to the console and swallowed, so the caller gets a
                // string instead of an exception.
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }


        /// <summary>
        /// Names for TankBoxStateInOrder, keyed by ten of its members. Any member without an entry
        /// falls back to "N/A" plus its text in Enum2Name.
        /// </summary>
        static Dictionary<TankBoxStateInOrder, string> TankBoxStateInOrder_Names = new Dictionary<TankBoxStateInOrder, string>()
        {

          {TankBoxStateInOrder.Error, "错误"},
          {TankBoxStateInOrder.Unknown, "未知" },
          {TankBoxStateInOrder.InBeginYard, "在出发堆场" },
          {TankBoxStateInOrder.UnTheTruck, "陆运中"},
          {TankBoxStateInOrder.UnTheShip, "水运中"},
          {TankBoxStateInOrder.UnTheTrain, "铁运中"},
          {TankBoxStateInOrder.InTheStock, "在码头"},
          {TankBoxStateInOrder.InTheTransStation, "在中转站"},
          {TankBoxStateInOrder.InTerminal, "在终端"},
          {TankBoxStateInOrder.InTargetYard, "到达目的地"}
        };
        /// <summary>
        /// Uses the same lookup pattern as the ResourceDefine overload, applied to
        /// TankBoxStateInOrder_Names. Overload resolution picks it by the argument's enum type.
        /// </summary>
        public static string Enum2Name(TankBoxStateInOrder vEnum)
        {
            try
            {
                if (TankBoxStateInOrder_Names.Keys.Contains(vEnum))
                {
                    return TankBoxStateInOrder_Names[vEnum];
                }
                else
                {
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }

        /// <summary>
        /// Names for nine OrderState members; any other value gets the "N/A" fallback in Enum2Name.
        /// </summary>
        static Dictionary<OrderState, string> OrderState_Names = new Dictionary<OrderState, string>()
        {

          {OrderState.Unknown, "未知"},
          {OrderState.ConfirmFailed, "平台拒单" },
          {OrderState.Deleted, "已删除"},
          {OrderState.NotReady, "未发送"},
          {OrderState.WaitingConfirm, "待下发确认"},
          {OrderState.Confirmed, "已经确认"},
          {OrderState.Scheduled, "已经首次配车" },
          {OrderState.OnTheWay, "已经首次起运" },
          {OrderState.Finished, "已经完"}

        };
        public static string Enum2Name(OrderState vEnum)
        {
            try
            {
                if (OrderState_Names.Keys.Contains(vEnum))
                {
                    return OrderState_Names[vEnum];
                }
                else
                {
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }

        /// <summary>
        /// Only three StationState members have names here: Unknown, Offline and Normal.
        /// </summary>
        static Dictionary<StationState, string> StationState_Names = new Dictionary<StationState, string>()
        {
            {StationState.Unknown, "未知" },
            {StationState.Offline, "离线" },
            {StationState.Normal, "正常" }

        };
        public static string Enum2Name(StationState vEnum)
        {
            try
            {
                if (StationState_Names.Keys.Contains(vEnum))
                {
                    return StationState_Names[vEnum];
                }
                else
                {
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }

        /// <summary>
        /// Six model types have names; any other value falls back to "N/A" plus its text.
        /// </summary>
        static Dictionary<TankModelType, string> TankModelType_Names = new Dictionary<TankModelType, string>()
        {
          {TankModelType.Vertical, "立式"},
          {TankModelType.Horizontal, "卧式"},
          {TankModelType.Spherical, "球形"},
          {TankModelType.TankForCar, "槽车专用"},
          {TankModelType.VerticalWithFlatBottom, "平底贮罐"},
          {TankModelType.ISOTankBox, "集装箱式罐箱"}
        };
        public static string Enum2Name(TankModelType vEnum)
        {
            try
            {
                if (TankModelType_Names.Keys.Contains(vEnum))
                {
                    return TankModelType_Names[vEnum];
                }
                else
                {
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }

        /// <summary>
        /// Names for five OrderType members, from Unknown to EmptyTankRecovery.
        /// </summary>
        static Dictionary<OrderType, string> OrderType_Names = new Dictionary<OrderType, string>()
        {
            {OrderType.Unknown, "未知"},
            {OrderType.TankBoxCarriage, "罐箱充装调拨"},
            {OrderType.EmptyTankBox2Terminal, "空罐充装配送"},
            {OrderType.FullTankBox2Terminal, "重罐终端配送"},
            {OrderType.EmptyTankRecovery, "空罐回收"}
        };
        /// <summary>
        /// Like the other overloads, this one only reads its dictionary. No dictionary in this
        /// class is written after initialization, so concurrent lookups only read shared state.
        /// </summary>
        public static string Enum2Name(OrderType vEnum)
        {
            try
            {
                if (OrderType_Names.Keys.Contains(vEnum))
                {
                    return OrderType_Names[vEnum];
                }
                else
                {
                    return string.Format("N/A{0}", vEnum);
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
                return string.Format("EX({0}", vEnum);
            }
        }

    }
}
