/*
 * A business-layer pass-through that returns the takeaway delivery-platform types table from a
 * data-access object created with each instance.
 */
using Obneza.Generic;
using Obneza.Meal;

namespace Obneza.Meal
{
    /// <summary>
    /// 桌位-外卖业务逻辑类
    /// </summary>
    public class DiningTable4TakeAway
    {
        private IDiningTable4TakeAway Take = new DBDiningTable4TakeAway();

        /// <summary>
        /// 获取外卖订单配送平台数据
        /// </summary>
        /// <returns></returns>
        public Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetTakeAwayPlatTypes()
        {
           return  Take.GetTakeAwayPlatTypes();
        }
    }
}
