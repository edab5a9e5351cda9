/*
 * Holds one track point: its location array, time stamps, direction, speed and object name. It has
 * no logic.
 */
using System;

namespace LorreNor.Model.Baidu
{
    public class SinglePoint
    {
        public int loc_time { get; set; }
        public double[] location { get; set; }
        public DateTime create_time { get; set; }
        public int direction { get; set; }
        public string object_name { get; set; }
        public double speed { get; set; }
    }
}
