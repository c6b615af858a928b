/*
 * Forwards meal-related reads and writes to a data-access object held in a field. These cover
 * historical bills for a business date, the payment rows of one bill, and the food-to-plate
 * correlation table, which can also be updated or deleted by plate UId. Each method passes its
 * arguments and results through unchanged, so returned tables, nulls and exceptions come straight
 * from the data layer.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class CommonInterface
    {
        /// <summary>
        /// The data-access object is created once for each CommonInterface instance and shared by
        /// all of its methods, and no other implementation can be supplied.
        /// </summary>
        private ICommonInterface iCommoninterface = new DBCommonInterface();

        /// <summary>
        /// 获取历史账单
        /// </summary>
        /// <param name="mBusiness"></param>
        /// <returns></returns>
        public InterfaceDataSet.Meal_History_BillsDataTable GetBillsByBusinessDate(DateTime mBusiness)
        {
            return iCommoninterface.GetBillsByBusinessDate(mBusiness);
        }

        /// <summary>
        /// 根据账单ID获取账单的支付方式
        /// </summary>
        /// <param name="BillId"></param>
        /// <returns></returns>
        public InterfaceDataSet.Meal_PaymentListDataTable GetPayMethodByBillId(Guid BillId)
        {
            return iCommoninterface.GetPayMethodByBillId(BillId);
        }

        /// <summary>
        /// 获取菜牌数据
        /// </summary>
        /// <returns></returns>
        public InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable GetAllPlateData()
        {
            return iCommoninterface.GetAllPlateData();
        }

        /// <summary>
        /// 更新菜牌数据
        /// </summary>
        /// <param name="mPlateAndFood"></param>
        public void UpdataPlateAndFood(InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable mPlateAndFood)
        {
            // The whole typed table is handed over, and the data layer decides which of its rows
            // get written.
            iCommoninterface.UpdataPlateAndFood(mPlateAndFood);
        }

        /// <summary>
        /// 根据天窗UId删除数据
        /// </summary>
        /// <param name="mPlateUId"></param>
        public void DeletePlateAndFoodByPlateUId(string mPlateUId)
        {
            // The plate is identified by a string here, while bills are looked up by Guid.
            iCommoninterface.DeletePlateAndFoodByPlateUId(mPlateUId);
        }
    }
}
