using System;
using Obneza.HsHotelDAL.MealDAL;
using System.Data.SqlClient;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐区表
    /// </summary>
    public class DiningArea
    {
        /// <summary>
        /// 获取当前编号
        /// </summary>
        /// <param name="CurrentValue"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // CurrentValue is passed by reference, so the value written by DBDiningArea reaches
            // the caller. The error text comes from it unchanged.
            return new DBDiningArea().GetCurrentNo(ref CurrentValue, out ErrorMsg);
        }

        /// <summary>
        /// 获取餐区信息
        /// </summary>
        /// <returns></returns>
        public AreasManageDataSet.DiningAreasDataTable GetDiningAreas()
        {
            // Each method creates a new DBDiningArea for a single call. This class holds no state
            // between calls.
            return new DBDiningArea().GetDiningAreas();
        }

        /// <summary>
        /// 编辑 Area
        /// </summary>
        /// <param name="diningAreas"></param>
        /// <returns></returns>
        public int Update(AreasManageDataSet.DiningAreasDataTable diningAreas)
        {
            // Passes the whole table to the data layer and returns the count it reports. Which
            // rows are written depends on each row's state in the table.
            return new DBDiningArea().Update(diningAreas);
        }

        /// <summary>
        /// 获取单个Area
        /// </summary>
        /// <param name="diningAreaId"></param>
        /// <returns></returns>
        public AreasManageDataSet.DiningAreasRow GetADiningArea(Guid diningAreaId)
        {
            // The row comes directly from the data layer. This method adds no lookup or checks of
            // its own.
            return new DBDiningArea().GetADiningArea(diningAreaId);
        }

        /// <summary>
        /// 获取Area视图
        /// </summary>
        /// <returns></returns>
        public AreasManageDataSet.V_DiningAreasDataTable GetAV_DiningAreas()
        {
            return new DBDiningArea().GetAV_DiningAreas();
        }



        /// <summary>
        /// 根据Id删除DiningAreas表
        /// </summary>
        /// <param name="DiningAreasId"></param>
        /// <returns></returns>
        public int DeleteDiningAreasById(Guid DiningAreasId)
        {

            // Returns the data layer's result as is, so a caller can compare it with zero to tell
            // whether a row was removed.
            return new DBDiningArea().DeleteDiningAreasById(DiningAreasId);
        }


        /// <summary>
        /// 返回一条记录
        /// </summary>
        /// <param name="DiningAreasId"></param>
        /// <returns></returns>
        public AreasManageDataSet.V_DiningAreasDataTable GetV_DiningAreasById(Guid DiningAreasId)
        {
            // Returns a table, not a single row, so the caller must handle the case where it has
            // no rows.
            return new DBDiningArea().GetV_DiningAreasById(DiningAreasId);
        }
        /// <summary>
        /// 通过管理区域返回
        /// </summary>
        /// <param name="manageRegionId"></param>
        /// <returns></returns>
        public AreasManageDataSet.V_DiningAreasDataTable GetDiningAreasByMRegionId(Guid manageRegionId)
        {
            // Filters the view by management region. The region id is passed through without
            // checks.
            return new DBDiningArea().GetDiningAreasByMRegionId(manageRegionId);
        }
    }
}
