using System;

namespace NorvaTra
{
    /// <summary>
    /// 数学通用计算
    /// V1.0
    /// </summary>
    public class MathLogic
    {
        /// <summary>
        /// 计算球型罐容积
        /// </summary>
        /// <param name="D">直径(m)</param>
        /// <param name="H">罐内液体深度(m)</param>
        /// <returns></returns>
        public static double CalcVolumeOfSphericalTank(double D, double H)
        {
            // Depth above the diameter is out of range, and 0 is returned instead of a volume.
            if (H > D)
                return 0.0;
            double temp = H / D;
            // This is a spherical cap as a fraction of the sphere. With D=2 and H=1, temp=0.5,
            // giving π·8·(0.75−0.25)/6 ≈ 2.094, which is half of the full sphere's 4.189.
            return Math.PI * Math.Pow(D, 3.0) * (3.0 * temp * temp - 2.0 * temp * temp * temp) / 6.0;
        }
        /// <summary>
        /// 计算球形罐总容积
        /// </summary>
        /// <param name="D"></param>
        /// <returns></returns>
        public static double CalcVolumeOfSphericalTank(double D)
        {
            // Full volume is the cap volume at depth equal to the diameter.
            return CalcVolumeOfSphericalTank(D, D);
        }

        /// <summary>
        /// 计算子弹型罐容积
        /// </summary>
        /// <param name="D">直径(m)</param>
        /// <param name="L">筒体高度(m)</param>
        /// <param name="H">罐内液体深度(m)</param>
        /// <returns></returns>
        public static double CalcVolumeOfBulletTank(double D, double L, double H)
        {
            double temp1 = H / D;
            double temp2 = L / D;
            // Acos needs 1−2H/D in [−1,1], so H must lie in 0..D or the result is NaN. At H=D the
            // angle is 2π and its sine term is 0.
            double tempFi = 2 * Math.Acos(1 - 2 * temp1);
            return Math.PI * Math.Pow(D, 3.0) * (temp1 * temp1 * (3.0 - 2.0 * temp1) + temp2 * (tempFi - Math.Sin(tempFi)) / Math.PI / 2) / 3.0;
        }
        /// <summary>
        /// 计算子弹型罐总容积
        /// </summary>
        /// <param name="D">直径(m)</param>
        /// <param name="L">筒体高度(m)</param>
        /// <returns></returns>
        public static double CalcVolumeOfBulletTank(double D, double L)
        {
            return CalcVolumeOfBulletTank(D, L, D);
        }

        /// <summary>
        /// 计算立式罐容积
        /// </summary>
        /// <param name="D">直径(m)</param>
        /// <param name="L">筒体高度(m)</param>
        /// <param name="H">罐内液体深度(m)</param>
        /// <returns></returns>
        public static double CalcVolumeOfVerticalTank(double D, double L, double H)
        {
            // Depth and shell height are scaled by D, and each branch covers one band of H/D.
            double temp1 = H / D;
            double temp2 = L / D;
            // The lower band covers the first quarter-diameter of depth.
            if (temp1 >= 0 && temp1 < 0.25)
                return Math.PI * Math.Pow(D, 3.0) * (temp1 * temp1 - temp1 * temp1 * temp1 * 4.0 / 3.0);
            // The middle band is linear in depth and runs through the straight shell of height L.
            if (temp1 >= 0.25 && temp1 < (0.25 + temp2))
                return Math.PI / 4 * Math.Pow(D, 3.0) * (temp1 - 1.0 / 12);
            // The upper band covers the last quarter-diameter above the shell, up to the full depth.
            if (temp1 >= (0.25 + temp2) && temp1 <= (0.5 + temp2))
                return Math.PI / 4 * Math.Pow(D, 3.0) * (temp2 + 1.0 / 6 + 4.0 * (temp1 - temp2 - 0.25) * (0.25 - 4.0 / 3 * Math.Pow(temp1 - temp2 - 0.25, 2)));
            // Negative depth, or depth past L/D+0.5 diameters, returns 0.
            return 0.0;
        }
        /// <summary>
        /// 计算立式罐总容积
        /// </summary>
        public static double CalcVolumeOfVerticalTank(double D, double L)
        {
            // Full volume is taken at depth L + D/2.
            return CalcVolumeOfVerticalTank(D, L, L + D / 2.0);
        }
        /// <summary>
        /// BCD码转化为10进制数. 
        /// </summary>
        /// <param name="btBCD">待转换数组</param>
        /// <param name="nStart">起始位置</param>
        /// <param name="nLen">转换长度</param>
        /// <returns>转换得到的10进制数</returns>
        public static long BCDtoDec(byte[] btBCD, int nStart, int nLen)
        {
            long Dec = 0;
            // nLen is used as the end index, not as a count, and the exponent counts down from
            // nLen−1. Bytes {0x12,0x34} with nStart 0 and nLen 2 give 12·100 + 34 = 1234.
            for (int i = nStart; i < nLen; i++)
            {
                int temp = ((btBCD[i] >> 4) & 0x0f) * 10 + (btBCD[i] & 0x0f);
                // Each byte carries two decimal digits, so each position is worth a power of 100.
                Dec += (long)(temp * Math.Pow(100, nLen - 1 - i));
            }
            return Dec;
        }
        /// <summary>
        /// 将10进制数转换为BCD码
        /// </summary> 
        /// <param name="Dec">10进制数</param>
        /// <param name="nBytes">转换目标数组的长度</param>
        /// <returns>转换得到的BCD码</returns>
        public static byte[] DectoBCD(int Dec, int nBytes)
        {
            int temp;
            byte[] btBCD = new byte[nBytes];
            // Fills from the last byte backwards, two digits per byte. DectoBCD(1234, 2) gives
            // {0x12, 0x34}. Digits beyond 2·nBytes are dropped.
            for (int i = nBytes - 1; i >= 0; i--)
            {
                temp = Dec % 100;
                btBCD[i] = (byte)(((temp / 10 << 4) + temp % 10) & 0xFF);
                Dec /= 100;
            }
            return btBCD;
        }
        /// <summary>
        /// 通过缓液状态值获取缓液状态字符串
        /// </summary>
        /// <param name="fCurVolume"></param>
        /// <param name="fEffectCapacity"></param>
        /// <param name="fFulPercent"></param>
        /// <param name="fEmptyPercent"></param>
        /// <param name="nOrderDay"></param>
        /// <param name="nCriticalDay"></param>
        /// <param name="fAverageDayVolume"></param>
        /// <returns></returns>
        public static string GetLiquidLevelString(float fCurVolume, float fEffectCapacity,  float fFulPercent, float fEmptyPercent,int nOrderDay,int nCriticalDay, float fAverageDayVolume)
        {
            string strStatus = "";
            // This is the fill percentage. A zero capacity gives NaN, which passes no threshold, so
            // the capacity check below is reached.
            float fPer = fEffectCapacity > 0 ? fCurVolume * 100 / fEffectCapacity : float.NaN;
            // The full and empty thresholds are checked before the day-based levels, so they take
            // priority.
            if (fPer >= fFulPercent)
                strStatus = "液位高";
            else
                if (fPer < fEmptyPercent)
                    strStatus = "空液位";
                else
                    if (fEffectCapacity > 0)
                    {
                        // A threshold is the percentage of capacity that covers that many days of
                        // average use. Capacity 1000, 50 per day and 5 order days give 25%.
                        if (fPer > (100 * fAverageDayVolume * nOrderDay / fEffectCapacity))
                            strStatus = "液位正常";
                        else
                            if (fPer > (100 * fAverageDayVolume * nCriticalDay / fEffectCapacity))
                                strStatus = "订货液位";
                            else
                                strStatus = "关键液位";
                    }
                    else
                        strStatus = "N/A";
            return strStatus;
        }
    }
}
