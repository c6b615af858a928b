using System;

namespace Obneza.HsHotelDAL.HotelDAL.HotelLocalReports.DS4HotelSynthesizeDataSetTableAdapters
{
    /// <summary>
    /// The day's business report (db/schema.sql): income by business and income type, and the
    /// payments under 结算方式, of the bills settled with that business date.
    /// </summary>
    public class ufnDailyBusinessReportTableAdapter : TableAdapterBase
    {
        public DS4HotelSynthesizeDataSet.ufnDailyBusinessReportDataTable GetData(DateTime businessDate)
        {
            return GetData<DS4HotelSynthesizeDataSet.ufnDailyBusinessReportDataTable>("select * from dbo.ufnDailyBusinessReport(@p0)", businessDate.Date);
        }
    }
}
