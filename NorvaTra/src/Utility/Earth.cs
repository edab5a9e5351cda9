using System;
using System.Linq;

namespace NorvaTra.Utility
{
    /// <summary>
    /// 地理相关算法
    /// </summary>
    public class Earth
    {
        /// <summary>
        /// 地球半径，单位KM
        /// </summary>
        public const double EARTH_RADIUS = 6378.137;
        /// <summary>
        /// 计算两个地理坐标之间的距离
        /// </summary>
        /// <param name="begin">点1</param>
        /// <param name="end">点2</param>
        /// <returns>两个地理参考点的距离</returns>
        public static double GetDistance(Point begin, Point end)
        {
            // This is the haversine formula on a sphere of EARTH_RADIUS, so the result is in
            // kilometres.
            double d = begin.RadLat - end.RadLat;
            double rad1 = begin.RadLng - end.RadLng;
            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(d / 2), 2) + Math.Cos(begin.RadLat) * Math.Cos(end.RadLat) * Math.Pow(Math.Sin(rad1 / 2), 2)));
            // The result is rounded to 4 decimal places, i.e. 0.1 m.
            return Math.Round(result * EARTH_RADIUS * (1e+4)) /(1e+4);
        }
        /// <summary>
        /// 计算两个地理坐标之间的几何中心
        /// </summary>
        /// <param name="begin">点1</param>
        /// <param name="end">点2</param>
        /// <returns>两个地理参考点的中心点</returns>
        public static Point GetMiddle(Point begin, Point end)
        {
            // These inputs are in radians. The midpoint below lies on the great circle between the
            // two points and is converted back to degrees.
            double lat1 = begin.RadLat;
            double lng1 = begin.RadLng;
            double lat2 = end.RadLat;
            double lng2 = end.RadLng;

            double Bx = Math.Cos(lat2) * Math.Cos(lng2 - lng1);
            double By = Math.Cos(lat2) * Math.Sin(lng2 - lng1);
            double lat3 = Math.Atan2(Math.Sin(lat1) + Math.Sin(lat2), Math.Sqrt((Math.Cos(lat1) + Bx) * (Math.Cos(lat1) + Bx) + By * By));
            double lng3 = lng1 + Math.Atan2(By, Math.Cos(lat1) + Bx);
            return new Point(lat3 * 180 / Math.PI, lng3 * 180 / Math.PI);
        }
        /// <summary>
        /// 点（pA）到线段（pB->pC）的距离
        /// 取余弦夹角（求角度）
        /// </summary>
        /// <param name="PA">目标地点</param>
        /// <param name="PB">第一个点</param>
        /// <param name="PC">第二个点</param>
        /// <returns></returns>
        public static double GetNearestDistance(Point PA, Point PB, Point PC)
        {
            // All three sides come from GetDistance and are in kilometres. 0.00001 km (1 cm) is
            // treated as coincident.
            double distanceBC = Earth.GetDistance(PB, PC);  //三角形边长
            if (distanceBC <= 0.00001)
            {
                return Earth.GetDistance(PA, PB);
            }
            double distanceAC = Earth.GetDistance(PA, PC);  //三角形边长
            if (distanceAC <= 0.00001)
            {
                return 0;
            }
            double distanceAB = Earth.GetDistance(PA, PB);  //三角形边长
            if (distanceAB <= 0.00001)
            {
                return 0;
            }
            // When the angle at C or at B is at least 90°, the foot of the perpendicular falls
            // outside the segment, so the distance to that endpoint is returned instead.
            if (distanceAB * distanceAB >= distanceAC * distanceAC + distanceBC * distanceBC)
            {
                return distanceAC; //钝角三角形，距离是PA到AC的距离
            }
            if (distanceAC * distanceAC >= distanceBC * distanceBC + distanceAB * distanceAB)
            {
                return distanceAB; //同上
            }
            //都是锐角三角形
            //海伦公式计算面积
            double p = (distanceBC + distanceAC + distanceAB) / 2;
            // Heron's formula gives the triangle area, and the height is 2·area divided by the
            // chosen base.
            double S = Math.Sqrt(p * (p - distanceBC) * (p - distanceAC) * (p - distanceAB));
            //PA到线段PB->PC的最近距离，其实就是0.5*底*高/0.5*底 的高
            return 2 * S / distanceBC;
        }
        /// <summary>
        /// GPS坐标转换，GPS经纬度和速度返回
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="lng"></param>
        /// <param name="lat"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        public static bool GetLngLatFromString(string loc, ref double lng, ref double lat, ref double speed)
        {
            // Speed is −1 whenever it is absent or cannot be parsed. The method still returns true
            // in that case.
            speed = -1;
            if (string.IsNullOrEmpty(loc))
                return false;
            // The expected order is longitude, then latitude, then optional speed. double.Parse
            // uses the current culture's number format.
            string[] sarrTemp = loc.Split(new char[] { ',' });
            if (sarrTemp.Length >= 2)
            {
                try
                {
                    // lng is assigned before lat is parsed, so it may already be changed when
                    // false is returned.
                    lng = double.Parse(sarrTemp[0]);
                    lat = double.Parse(sarrTemp[1]);
                    if (sarrTemp.Length >= 3)
                    { 
                        //速度取得 
                        try
                        {
                            speed = double.Parse(sarrTemp[2]);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    return false;
                }

            }
            return false;
        }
        /// <summary>
        /// 中国经纬度（粗略，但够用）
        /// </summary>
        private static Rectangle[] region = new Rectangle[] {
            new Rectangle(49.2204,79.4462,42.8899,96.33),
            new Rectangle(54.1415,109.6872,39.3742,135.0002),
            new Rectangle(42.8899,73.1246,29.5297,124.143255),
            new Rectangle(29.5297,82.9684,26.7186,97.0352),
            new Rectangle(29.5297,97.0253,20.414096,124.367395),
            new Rectangle(20.414096,107.975793,17.871542,111.744104)
        };
        /// <summary>
        /// 中国边界排除
        /// </summary>
        private static Rectangle[] exclude = new Rectangle[] {
            new Rectangle(25.398623,119.921265,21.785006,122.497559),
            new Rectangle(22.2840,101.8652,20.0988,106.6650),
            new Rectangle(21.5422,106.4525,20.4878,108.0510),
            new Rectangle(55.8175,109.0323,50.3257,119.1270),
            new Rectangle(55.8175,127.4568,49.5574,137.0227),
            new Rectangle(44.8922,131.2662,42.5692,137.0227)
        };
        /// <summary>
        /// 矩形
        /// </summary>
        private class Rectangle
        {
            /// <summary>
            /// 西边界
            /// </summary>
            public double West;
            /// <summary>
            /// 北边界
            /// </summary>
            public double North;
            /// <summary>
            /// 东边界
            /// </summary>
            public double East;
            /// <summary>
            /// 南边界
            /// </summary>
            public double South;

            /// <summary>
            /// 矩形（经度由小到大对传入参数进行排序）
            /// </summary>
            /// <param name="latitude1"></param>
            /// <param name="longitude1"></param>
            /// <param name="latitude2"></param>
            /// <param name="longitude2"></param>
            public Rectangle(double latitude1, double longitude1, double latitude2, double longitude2)
            {
                // Sorting the corners means West ≤ East and South ≤ North always hold. Rectangles
                // across the 180° meridian cannot be represented.
                West = Math.Min(longitude1, longitude2);
                North = Math.Max(latitude1, latitude2);
                East = Math.Max(longitude1, longitude2);
                South = Math.Min(latitude1, latitude2);
            }
        }
        /// <summary>
        /// 经纬度点是否在中国境内.
        /// </summary>
        /// <param name="pos">经纬度点</param>
        /// <returns>true: 是</returns>
        public static bool IsInsideChina(GeoPoint pos)
        {
            // A point counts only if it is in some region rectangle and in none of the exclude
            // rectangles. Points on an edge count as inside.
            for (int i = 0; i < region.Length; i++)
            {
                if (InRectangle(region[i], pos))
                {
                    for (int j = 0; j < exclude.Length; j++)
                    {
                        if (InRectangle(exclude[j], pos))
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断经纬度是否在矩形内
        /// </summary>
        /// <param name="rect">矩形</param>
        /// <param name="pos">经纬度</param>
        /// <returns></returns>
        private static bool InRectangle(Rectangle rect, GeoPoint pos)
        {
            return rect.West <= pos.lng && rect.East >= pos.lng && rect.North >= pos.lat && rect.South <= pos.lat;
        }
    }
    /// <summary>
    /// 经纬度
    /// </summary>
    public class GeoPoint
    {
        /// <summary>
        /// 纬度
        /// </summary>
        public double lat { set; get; }
        /// <summary>
        /// 经度
        /// </summary>
        public double lng { set; get; }
    }
    /// <summary>
    /// 地理坐标点
    /// </summary>
    public class Point
    {
        private double lat; //纬度
        private double lng;//经度

        /// <summary>
        /// The constructor fills the private lat and lng fields, which Lat, Lng, RadLat and RadLng
        /// read.
        /// </summary>
        public Point(double lat, double lng)
        {
            this.lat = lat;
            this.lng = lng;
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="pt"></param>
        public Point(Point pt)
        {
            lat = pt.lat;
            lng = pt.lng;
        }
        /// <summary>
        /// 纬度
        /// </summary>
        public double Lat { get { return lat; } set { lat = value; } }
        /// <summary>
        /// 经度
        /// </summary>
        public double Lng { get { return lng; } set { lng = value; } }
        /// <summary>
        /// 弧度纬度
        /// </summary>
        public double RadLat
        {
            get { return lat * Math.PI / 180.0; }
        }
        /// <summary>
        /// 弧度经度
        /// </summary>
        public double RadLng
        {
            get { return lng * Math.PI / 180.0; }
        }
    }
}
