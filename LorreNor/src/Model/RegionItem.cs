/*
 * Plain data for one region: ids, names in two languages, parent id and ParentIDS string, a type,
 * and optional Lat, Lng, X and Y values.
 */
namespace LorreNor.Model
{
    public class RegionItem
    {
        public int RegionID { get; set; }
        public string RegionName { get; set; }
        public string RegionNameEn { get; set; }
        public int ParentID { get; set; }
        public int RegionType { get; set; }
        public double? Lat { get; set; }
        public double? Lng { get; set; }

        public double? X { get; set; }
        public double? Y { get; set; }

        public string ParentIDS { get; set; }
    }
}
