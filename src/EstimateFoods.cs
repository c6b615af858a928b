/*
 * Manages estimate-food records by forwarding reads, saves and deletes to one data-access object
 * behind the IEstimateFoods interface. Most methods add no logic of their own. The two Update
 * overloads first look up an existing record with the same food, business hour and business date,
 * and throw before saving if the row would duplicate that key. DeleteBeforeCurrentBusinessDate
 * supplies the current business date from HsHotelEnvironment rather than taking it from the
 * caller.
 */
using System;
using System.Data.OleDb;
using System.Data;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.StockDAL;
namespace Obneza.Meal
{
    /// <summary>
    /// 沽清
    /// </summary>
    public class EstimateFoods
    {
        /// <summary>
        /// Created with each EstimateFoods instance, and every method of that instance calls
        /// through it.
        /// </summary>
        private IEstimateFoods iEstimateFoods = new DBEstimateFoods();

        /// <summary>
        /// 获取沽清列表
        /// </summary>
        public MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoods()
        {
            return iEstimateFoods.GetEstimateFoods();
        }

        public MealKitchenDataSet.V_EstimateFoodsRow GetAV_EstimateFood(Guid FoodId, int BusinessHourId, DateTime BusinessDate)
        {
            return iEstimateFoods.GetAV_EstimateFood(FoodId, BusinessHourId, BusinessDate);
        }

        /// <summary>
        /// 获取沽清列表
        /// </summary>
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods()
        {
            return iEstimateFoods.GetV_EstimateFoods();
        }

        /// <summary>
        /// 获取沽清列表
        /// </summary>
        /// <param name="FoodNo">菜品代号</param>
        /// <param name="BeginDate">起始营业日期</param>
        /// <param name="EndDate">结算营业日期</param>
        /// <returns></returns>
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods(string FoodNo,string businessHourNo, DateTime BeginDate, DateTime EndDate)
        {
            return iEstimateFoods.GetV_EstimateFoods(FoodNo,businessHourNo, BeginDate, EndDate);
        }

        public MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid Id)
        {
            return iEstimateFoods.GetAEstimateFood(Id);
        }

        public MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid FoodId, Int32 BusinessHourId, DateTime BusinessDate)
        {
            return iEstimateFoods.GetAEstimateFood(FoodId,BusinessHourId, BusinessDate);
        }

        public void Update(MealKitchenDataSet.EstimateFoodsRow mrow)
        {
            // The duplicate check treats food, business hour and business date together as a key
            // that one record at most may hold.
            MealKitchenDataSet.EstimateFoodsRow checkRow = GetAEstimateFood(mrow.FoodId, mrow.BusinessHourId, mrow.BusinessDate);
            if (checkRow != null)
            {
                // An Added row fails whenever a match exists. A Modified row fails only when the
                // match has a different Id, so re-saving the same record passes. Rows in any other
                // state skip the check and go straight to the data layer.
                if (mrow.RowState == DataRowState.Added || (mrow.RowState == DataRowState.Modified && mrow.Id != checkRow.Id))
                {
                    throw new Exception("此菜例已有沽清");
                }
            }

            iEstimateFoods.Update(mrow);

        }

        public void Update(MealKitchenDataSet.V_EstimateFoodsRow mrow)
        {
            // Applies the same key check as the other overload, but to a view row, still comparing
            // against the base estimate table.
            MealKitchenDataSet.EstimateFoodsRow checkRow = GetAEstimateFood(mrow.FoodId, mrow.BusinessHourId, mrow.BusinessDate);
            if (checkRow != null)
            {
                if (mrow.RowState == DataRowState.Added || (mrow.RowState == DataRowState.Modified && mrow.Id != checkRow.Id))
                {
                    throw new Exception("此菜例已有沽清");
                }
            }

            iEstimateFoods.Update(mrow);

        }

        public void Delete(Guid Id)
        {
            iEstimateFoods.Delete(Id);
        }

        public void DeleteBeforeCurrentBusinessDate()
        {
            // Which rows count as before this date is decided by the data layer.
            iEstimateFoods.DeleteBeforeCurrentBusinessDate(HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 获取沽清菜列表
        /// </summary>
        /// <param name="BusinessHourId">营业时段Id</param>
        /// <param name="BusinessDate">营业日期</param>
        /// <returns>沽清菜列表</returns>
        public MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoodList(Int32 BusinessHourId, DateTime BusinessDate)
        {
            return iEstimateFoods.GetEstimateFoodList(BusinessHourId, BusinessDate);
        }
    }
}
