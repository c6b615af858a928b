namespace Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters
{
    public class KitchenFoodsLogsTableAdapter : TableAdapterBase
    {
        public int Update(MealKitchenDataSet.KitchenFoodsLogsRow row)
        {
            return Update(row.Table, "KitchenFoodsLogs");
        }
    }
}
