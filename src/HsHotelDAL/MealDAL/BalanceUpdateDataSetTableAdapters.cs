/*
 * Keeps a log of changes: InsertLog adds a row, and the readers return only rows with IsUpdate
 * false, lowest Id first. Once a caller flags rows and saves them through Update, those rows no
 * longer appear in later reads. The second adapter reads unified management records, and the third
 * only saves food update log tables.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.BalanceUpdateDataSetTableAdapters
{
    public class Meal_BalanceUpdateLogsTableAdapter : TableAdapterBase
    {
        public BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable GetTop10UpdateLogs()
        {
            // Because limit 10 follows order by Id, this returns the ten lowest Ids that are still
            // not IsUpdate. Repeated calls return the same rows until those rows are flagged and
            // saved.
            return GetData<BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable>("select * from dbo.Meal_BalanceUpdateLogs where not IsUpdate order by Id limit 10");
        }

        /// <summary>
        /// The changes logged on the day that are not yet passed on.
        /// </summary>
        public BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable GetOneDayNoUpdate(DateTime day)
        {
            // day.Date drops the time, and @p0 is used for both bounds, giving the range from that
            // midnight up to the next one. A call made at 14:30 still covers the whole day.
            return GetData<BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable>("select * from dbo.Meal_BalanceUpdateLogs where not IsUpdate and LogDateTime >= @p0 and LogDateTime < @p0 + interval '1 day' order by Id", day.Date);
        }

        public int InsertLog(Guid changeId, int changeType, bool isDelete)
        {
            // Only ChangeId, ChangeType and IsDelete are written, so the other columns take
            // whatever the table gives them.
            return Execute("insert into dbo.Meal_BalanceUpdateLogs (ChangeId, ChangeType, IsDelete) values (@p0, @p1, @p2)", changeId, changeType, isDelete);
        }

        public int Update(BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable table)
        {
            return Update(table, "Meal_BalanceUpdateLogs");
        }
    }

    public class Meal_UnifiedManageInfoTableAdapter : TableAdapterBase
    {
        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetData()
        {
            return GetData<BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable>("select * from dbo.Meal_UnifiedManageInfo order by UnifiedType, UnifiedName");
        }

        public BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable GetDataByType(int unifiedType)
        {
            return GetData<BalanceUpdateDataSet.Meal_UnifiedManageInfoDataTable>("select * from dbo.Meal_UnifiedManageInfo where UnifiedType = @p0 order by UnifiedName", unifiedType);
        }

        public int? GetSelfSupportId(Guid id)
        {
            return (int?)Scalar("select SelfSupportId from dbo.Meal_UnifiedManageInfo where Id = @p0", id);
        }
    }

    public class Meal_FoodUpdateLogsTableAdapter : TableAdapterBase
    {
        public int Update(BalanceUpdateDataSet.Meal_FoodUpdateLogsDataTable table)
        {
            return Update(table, "Meal_FoodUpdateLogs");
        }
    }
}
