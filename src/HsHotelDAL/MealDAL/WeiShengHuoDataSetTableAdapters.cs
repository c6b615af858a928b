namespace Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters
{
    public class Meal_HocOperateLogsTableAdapter : TableAdapterBase
    {
        public int InsertHocOperateLog(string operateType, string operateTypeName, string operateMessage)
        {
            return Execute("insert into dbo.Meal_HocOperateLogs (OperateType, OperateTypeName, OperateMessage) values (@p0, @p1, @p2)",
                operateType, operateTypeName, operateMessage);
        }
    }
}
