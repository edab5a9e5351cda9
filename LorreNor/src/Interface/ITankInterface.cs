using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using NorvaTra.Entities;
using NorvaTra.Query;
using LorreNor.ViewModel;
using NorvaTra.Entities.MovingObj;

namespace LorreNor.Interface
{
    /// <summary>
    /// Tank list rows come back as TankViewModel, while GetTank returns the TankInstance entity.
    /// </summary>
    public interface ITankInterface
    {
        /// <summary>
        /// 查询储罐列表
        /// </summary>
        /// <returns>The tank list.</returns>
        /// <param name="condition">Condition.</param>
        Task<ResponseMessage<PageResult<TankViewModel>>> QueryTankList(QueryTankInstanceCondition condition);

        /// <summary>
        /// 获取储罐
        /// </summary>
        /// <returns>The tank.</returns>
        /// <param name="tankId">Tank identifier.</param>
        Task<ResponseMessage<TankInstance>> GetTank(int tankId);

        /// <summary>
        /// 获取储罐数据
        /// </summary>
        /// <returns>The tank daily running data ex.</returns>
        /// <param name="tankId">Tank identifier.</param>
        /// <param name="begin">Begin.</param>
        /// <param name="end">End.</param>
        Task<ResponseMessage<List<TankDailyRunningData>>> GetTankDailyRunningDataEx(int tankId, DateTime begin, DateTime end);
        
        /// <summary>
        /// Only userToken, keyword and ids are required. isRecursion defaults to 1, and the other
        /// filters and the paging values default to null.
        /// </summary>
        Task<ResponseMessage<PageResult<Obj>>> GetObjList(
            string userToken,
            string keyword,
            string ids,
            string classIds = null,
            int? typeId = null,
            int? isRecursion = 1,
            int? isPage = null,
            int? pageIndex = null,
            int? pageSize = null);


        /// <summary>
        /// classId is required, but JkzxTypeID may be null.
        /// </summary>
        Task<ResponseMessage<PageResult<TruckInstance>>> QueryTruckList(string userToken,int classId, string keyword, int? JkzxTypeID);

    }
}
