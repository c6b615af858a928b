/*
 * Reads and writes the mapping between plates and dishes, and reads past bills and their payment
 * lines. Each method passes SQL and ordered arguments to TableAdapterBase.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters
{
    public class Meal_CorrelationFoodAndPlateTableAdapter : TableAdapterBase
    {
        public InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable GetData()
        {
            return GetData<InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable>("select * from dbo.Meal_CorrelationFoodAndPlate");
        }

        public int Update(InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable table)
        {
            return Update(table, "Meal_CorrelationFoodAndPlate");
        }

        public int DeleteByPlateUId(string plateUId)
        {
            // Deletes directly in the database, so a Meal_CorrelationFoodAndPlateDataTable loaded
            // earlier still holds the row until it is read again.
            return Execute("delete from dbo.Meal_CorrelationFoodAndPlate where PlateUId = @p0", plateUId);
        }
    }

    public class Meal_History_BillsTableAdapter : TableAdapterBase
    {
        public InterfaceDataSet.Meal_History_BillsDataTable GetDataByBusinessDate(DateTime businessDate)
        {
            // .Date drops the time part. For example, a value of 18:45 on a day matches the bills
            // stored under that day.
            return GetData<InterfaceDataSet.Meal_History_BillsDataTable>("select * from dbo.Meal_History_Bills where BusinessDate = @p0 order by PayDatetime", businessDate.Date);
        }
    }

    public class Meal_PaymentListTableAdapter : TableAdapterBase
    {
        public InterfaceDataSet.Meal_PaymentListDataTable GetDataByBillId(Guid billId)
        {
            return GetData<InterfaceDataSet.Meal_PaymentListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0", billId);
        }
    }
}
