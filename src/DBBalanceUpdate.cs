using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.BalanceUpdateDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The logs of changes to be passed on to the shared (统货) goods and the self-run restaurants.
    /// </summary>
    public class DBBalanceUpdate : IBalanceUpdate
    {
        public BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable GetTop10UpdateLogs()
        {
            return new Meal_BalanceUpdateLogsTableAdapter().GetTop10UpdateLogs();
        }

        public void UpdateLogs(BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable table)
        {
            new Meal_BalanceUpdateLogsTableAdapter().Update(table);
        }

        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManage()
        {
            return new Meal_UnifiedManageInfoTableAdapter().GetData();
        }

        /// <summary>
        /// The self-run restaurant of the shared goods; 0 when there is none.
        /// </summary>
        public int GetUnifiedManageData(Guid unifiedManageId)
        {
            return new Meal_UnifiedManageInfoTableAdapter().GetSelfSupportId(unifiedManageId) ?? 0;
        }

        /// <summary>
        /// Saves the row as it stands (added or changed).
        /// </summary>
        public void UpDateFoodLogs(BalanceUpdateDataSet.Meal_FoodUpdateLogsRow row)
        {
            new Meal_FoodUpdateLogsTableAdapter().Update((BalanceUpdateDataSet.Meal_FoodUpdateLogsDataTable)row.Table);
        }

        public void SaveLog(Guid changeId, int changeType, bool isDelete)
        {
            new Meal_BalanceUpdateLogsTableAdapter().InsertLog(changeId, changeType, isDelete);
        }

        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManageByType(int unifiedType)
        {
            return new Meal_UnifiedManageInfoTableAdapter().GetDataByType(unifiedType);
        }
    }
}
