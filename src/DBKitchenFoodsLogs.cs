using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IKitchenFoodsLogs
    {
        void UpdateHurryFoodsLogs(MealKitchenDataSet.KitchenFoodsLogsRow row);
    }

    public class DBKitchenFoodsLogs : IKitchenFoodsLogs
    {
        /// <summary>
        /// Writes the kitchen log entry (hurried or served dish).
        /// </summary>
        public void UpdateHurryFoodsLogs(MealKitchenDataSet.KitchenFoodsLogsRow row)
        {
            new KitchenFoodsLogsTableAdapter().Update(row);
        }
    }
}
