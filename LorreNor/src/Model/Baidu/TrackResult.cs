/*
 * Data classes for a track query reply. TrackResult carries the status, message, counts,
 * distances, the start and end MarkPoint, and the list of SinglePoint entries. Neither class has
 * logic.
 */
using System.Collections.Generic;

namespace LorreNor.Model.Baidu
{
    public class MarkPoint
    {
        public double longitude { get; set; }
        public double latitude { get; set; }
        public int coord_type { get; set; }
        public int loc_time { get; set; }
    }

    public class TrackResult
    {
        public int status { get; set; }
        public string message { get; set; }
        public int total { get; set; }
        public int size { get; set; }
        public string entity_name { get; set; }
        public double distance { get; set; }
        public int toll_distance { get; set; }
        public MarkPoint start_point { get; set; }
        public MarkPoint end_point { get; set; }
        public List<SinglePoint> points { get; set; }
    }
}
