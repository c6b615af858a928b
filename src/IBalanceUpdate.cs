/*
 * Contract for balance-update logs, unified management info and food update logs. Each is read as
 * a typed BalanceUpdateDataSet table and written back either as a whole table or as one row.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public interface IBalanceUpdate
    {
        BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable GetTop10UpdateLogs();
        void UpdateLogs(BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable table);
        BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManage();
        int GetUnifiedManageData(Guid unifiedManageId);
        void UpDateFoodLogs(BalanceUpdateDataSet.Meal_FoodUpdateLogsRow row);
        void SaveLog(Guid changeId, int changeType, bool isDelete);
        BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetUnifiedManageByType(int unifiedType);
    }
}
