using System;
using Obneza.HsHotelDAL.HotelDAL.HotelLocalReports;
using Obneza.HsHotelDAL.HotelDAL.HotelLocalReports.DS4HotelSynthesizeDataSetTableAdapters;

namespace Obneza.Hotel
{
    /// <summary>
    /// The hotel's synthesized reports.
    /// </summary>
    public class SynthesizeReport
    {
        /// <summary>
        /// The day's business: sumAmountToday by business (DepartmentTypeName) and income type.
        /// </summary>
        public DS4HotelSynthesizeDataSet.ufnDailyBusinessReportDataTable GetHsHotelDailyBusinessReports(DateTime businessDate)
        {
            return new ufnDailyBusinessReportTableAdapter().GetData(businessDate);
        }
    }
}
