/*
 * Reads a stored report layout by bill name and system name, either as the full BillsRL row or as
 * just the BillData bytes cast from the scalar result.
 */
namespace Obneza.HsHotelDAL.GRReportDesignDataSetTableAdapters
{
    public class BillsRLTableAdapter : TableAdapterBase
    {
        public GRReportDesignDataSet.BillsRLDataTable GetDataByName(string billName, string systemName)
        {
            return GetData<GRReportDesignDataSet.BillsRLDataTable>("select * from dbo.BillsRL where BillName = @p0 and SystemName = @p1", billName, systemName);
        }

        public byte[] GetBillData(string billName, string systemName)
        {
            return (byte[])Scalar("select BillData from dbo.BillsRL where BillName = @p0 and SystemName = @p1", billName, systemName);
        }
    }
}
