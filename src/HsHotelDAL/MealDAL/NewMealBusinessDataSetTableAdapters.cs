using System;

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    public class Meal_ArrangedTablesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where BillId = @p0", billId);
        }

        /// <summary>
        /// The same from the table sessions moved to history at day end.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_History_ArrangedTables where BillId = @p0", billId);
        }
    }
}
