namespace Obneza.HsHotelDAL.MealDAL.ChangedLogsTableAdapters
{
    /// <summary>
    /// The change logs of the data sent to the cloud: DataChangedLogs (dish and card-type rows)
    /// and ImageChangedLogs (dish pictures).
    /// </summary>
    public class DataChangedLogsTableAdapter : TableAdapterBase
    {
        public int? GetMaxId(string businessName)
        {
            return (int?)Scalar("select max(Id) from dbo.DataChangedLogs where BusinessName = @p0", businessName);
        }

        public int? GetMaxImageId(string businessName)
        {
            return (int?)Scalar("select max(Id) from dbo.ImageChangedLogs where BusinessName = @p0", businessName);
        }
    }
}
