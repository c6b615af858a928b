using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.GRReportDesignDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// The report templates kept in the database (BillsRL), each by its name and system ("Meal"):
    /// a stored template takes the place of the file of the same name.
    /// </summary>
    public class GRReportDesign
    {
        private readonly BillsRLTableAdapter billsRLTableAdapter = new BillsRLTableAdapter();

        public GRReportDesignDataSet.BillsRLDataTable GetGRReportBillByName(string billName, string systemName)
        {
            return billsRLTableAdapter.GetDataByName(billName, systemName);
        }

        /// <summary>
        /// The stored template as it was saved (the serialized template text or bytes); null when
        /// there is none.
        /// </summary>
        public byte[] GetGRReportBillData(string billName, string systemName)
        {
            return billsRLTableAdapter.GetBillData(billName, systemName);
        }
    }
}
