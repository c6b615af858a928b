/*
 * Serves data for an outside interface: historical bills by business date, a bill's payment lines,
 * and the mapping between dishes and plates. The mapping can be read whole, saved, or cleared for
 * one plate. Each method is a single call on a fresh adapter, with no state between calls.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ICommonInterface
    {
        InterfaceDataSet.Meal_History_BillsDataTable GetBillsByBusinessDate(DateTime mBusiness);
        InterfaceDataSet.Meal_PaymentListDataTable GetPayMethodByBillId(Guid BillId);
        InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable GetAllPlateData();
        void UpdataPlateAndFood(InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable mPlateAndFood);
        void DeletePlateAndFoodByPlateUId(string mPlateUId);
    }

    public class DBCommonInterface : ICommonInterface
    {
        public InterfaceDataSet.Meal_History_BillsDataTable GetBillsByBusinessDate(DateTime mBusiness)
        {
            return new Meal_History_BillsTableAdapter().GetDataByBusinessDate(mBusiness);
        }

        public InterfaceDataSet.Meal_PaymentListDataTable GetPayMethodByBillId(Guid BillId)
        {
            return new Meal_PaymentListTableAdapter().GetDataByBillId(BillId);
        }

        public InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable GetAllPlateData()
        {
            return new Meal_CorrelationFoodAndPlateTableAdapter().GetData();
        }

        public void UpdataPlateAndFood(InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable mPlateAndFood)
        {
            // Saves the added, changed and deleted mapping rows of the table in one adapter call.
            new Meal_CorrelationFoodAndPlateTableAdapter().Update(mPlateAndFood);
        }

        public void DeletePlateAndFoodByPlateUId(string mPlateUId)
        {
            // Removes every mapping row for that plate identifier.
            new Meal_CorrelationFoodAndPlateTableAdapter().DeleteByPlateUId(mPlateUId);
        }
    }
}
