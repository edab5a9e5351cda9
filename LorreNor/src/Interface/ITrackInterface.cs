/*
 * Location contract: turns a longitude/latitude pair into an address string and fetches a named
 * entity's paged track between two times.
 */
using System;
using System.Threading.Tasks;
using LorreNor.Model.Baidu;
namespace LorreNor.Interface
{
    public interface ITrackInterface
    {
        //获取google地图的地址经纬度
        Task<string> GetGoogleAddressByGPS(double lng, double lat);

        //获取百度服务端轨迹
        Task<TrackResult> GetMovingObjTrack(string entity_name, DateTime from, DateTime to, int page_index, int page_size);

    }
}
