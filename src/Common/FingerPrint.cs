using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    public class FingerPrint
    {
        /// <summary>
        /// The enrolled fingerprints (three templates each) with their employee's number and name.
        /// </summary>
        public EmployeeDataSet.FingerPrintDataTable GetFingerPrints()
        {
            return new FingerPrintTableAdapter().GetData();
        }
    }
}
