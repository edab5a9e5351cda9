/*
 * Converts coordinates between WGS84, the GCJ-02 offset grid and Baidu's BD-09 system, all in
 * degrees. wgs2bd runs wgs2gcj and then gcj2bd, and bd2gcj goes back one step. Every array result
 * is ordered latitude then longitude, the reverse of the longitude-first GPS strings built in
 * DeviceRunningData. The shared constants a and ee describe the ellipsoid used to turn the
 * polynomial offsets into degrees.
 */
using System;

namespace NorvaTra.Utility
{
    /// <summary>
    /// GPS 坐标系转百度系
    /// </summary>
    public class GPS2BaiduCoord
    {
        /// <summary>
        /// 圆周率
        /// </summary>
        private static double pi = Math.PI;
        /// <summary>
        /// 椭球长轴
        /// </summary>
        private static double a = 6378245.0;
        /// <summary>
        /// 椭球偏心率平方
        /// </summary>
        private static double ee = 0.00669342162296594323;
        /// <summary>
        /// xPi
        /// </summary>
        public const double x_pi = Math.PI * 3000.0 / 180.0;
        /// <summary>
        ///  WGS84坐标转为百度坐标，输入与输出的单位是角度
        /// </summary>
        /// <param name="lat">纬度</param>
        /// <param name="lon">经度</param>
        /// <returns></returns>
        public static double[] wgs2bd(double lat, double lon)
        {
            // The GCJ result feeds gcj2bd as latitude then longitude.
            double[] s = wgs2gcj(lat, lon);
            return gcj2bd(s[0], s[1]);
        }

        /// <summary>
        /// Same as the array overload, but the results go to lat_new and lng_new.
        /// </summary>
        public static void wgs2bd(double lat, double lon,ref double lat_new,ref double lng_new)
        {
            double[] s = wgs2gcj(lat, lon);
            double[] res = gcj2bd(s[0], s[1]);
            lat_new= res[0];
            lng_new= res[1];
        }
        /// <summary>
        /// gcj到百度坐标转换
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public static double[] gcj2bd(double lat, double lon)
        {
            // Longitude is x and latitude y. The point is turned into radius z and angle theta,
            // each nudged by a small sinusoid, then shifted by fixed offsets.
            double x = lon, y = lat;
            double z = Math.Sqrt(x * x + y * y) + 0.00002 * Math.Sin(y * x_pi);
            double theta = Math.Atan2(y, x) + 0.000003 * Math.Cos(x * x_pi);
            double gg_lon = z * Math.Cos(theta) + 0.0065;
            double gg_lat = z * Math.Sin(theta) + 0.006;
            return new double[2] { gg_lat, gg_lon };
        }
        /// <summary>
        /// 百度转gcj
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public static double[] bd2gcj(double lat, double lon)
        {
            // The fixed offsets are removed first, so the perturbation is computed from shifted
            // coordinates; gcj2bd followed by bd2gcj is close to, not exactly, the identity.
            double x = lon - 0.0065, y = lat - 0.006;
            double z = Math.Sqrt(x * x + y * y) - 0.00002 * Math.Sin(y * x_pi);
            double theta = Math.Atan2(y, x) - 0.000003 * Math.Cos(x * x_pi);
            double gg_lon = z * Math.Cos(theta);
            double gg_lat = z * Math.Sin(theta);
            return new double[2] { gg_lat, gg_lon };

        }
        /// <summary>
        ///  WGS纬度坐标值转为GCJ纬度坐标值 输入与输出的单位是角度，转换的坐标系必须是都是84坐标系
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public static double[] wgs2gcj(double lat, double lon)
        {
            // The offset polynomials are centred on 105°E, 35°N. The transform helpers receive the
            // longitude offset as x and the latitude offset as y.
            double dLat = transformLat(lon - 105.0, lat - 35.0);
            double dLon = transformLon(lon - 105.0, lat - 35.0);
            double radLat = lat / 180.0 * pi;
            double magic = Math.Sin(radLat);
            magic = 1 - ee * magic * magic;
            double sqrtMagic = Math.Sqrt(magic);
            // Offsets are scaled by the meridian radius a(1-ee)/magic^1.5 for latitude, and by the
            // parallel radius a/sqrt(magic)·cos(lat) for longitude. Example: at 35°N, 105°E,
            // transformLat gives -100 and transformLon gives 300, which become about -0.0009° and
            // +0.0033°.
            dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * pi);
            // Near ±90° latitude the cosine nears zero, so dLon grows without bound.
            dLon = (dLon * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * pi);
            // The offset is applied to every input point; nothing here limits it to any region.
            double mgLat = lat + dLat;
            double mgLon = lon + dLon;
            return new double[2] { mgLat, mgLon };
        }
        /// <summary>
        /// 坐标变换
        /// </summary>
        /// <param name="x">经度偏移</param>
        /// <param name="y">纬度偏移</param>
        /// <returns></returns>
        private static double transformLat(double x, double y)
        {
            // Math.Abs keeps the square root real for points west of 105°E, where x is negative;
            // at x = y = 0 every sine vanishes and the result is -100.
            double ret = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y
            + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * pi)
            + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(y * pi)
            + 40.0 * Math.Sin(y / 3.0 * pi)) * 2.0 / 3.0;
            ret += (160.0 * Math.Sin(y / 12.0 * pi)
            + 320 * Math.Sin(y * pi / 30.0)) * 2.0 / 3.0;
            return ret;
        }
        /// <summary>
        /// 坐标变换
        /// </summary>
        /// <param name="x">经度偏移</param>
        /// <param name="y">纬度偏移</param>
        /// <returns></returns>
        private static double transformLon(double x, double y)
        {
            // Mirrors transformLat with different coefficients; at x = y = 0 the result is 300.
            double ret = 300.0 + x + 2.0 * y + 0.1 * x * x
            + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * pi)
            + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(x * pi)
            + 40.0 * Math.Sin(x / 3.0 * pi)) * 2.0 / 3.0;
            ret += (150.0 * Math.Sin(x / 12.0 * pi)
            + 300.0 * Math.Sin(x / 30.0 * pi)) * 2.0 / 3.0;
            return ret;
        }
    }
}
