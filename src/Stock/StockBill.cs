using System;
using Obneza.HsHotelDAL.StockDAL;
using Obneza.HsHotelDAL.StockDAL.StockDataSetTableAdapters;

namespace Obneza.Stock
{
    /// <summary>
    /// The stock module's bills; Status "000" entered, "001" audited.
    /// </summary>
    public class StockBill
    {
        /// <summary>
        /// The bills of the type made and audited within the times given; a null store or
        /// supplier is not applied, bill number and status are LIKE patterns ("%" for any).
        /// </summary>
        public StockDataSet.V_StockBillsDataTable GetV_StockBills(Guid? stockId, EnumStockBillType billType, string billNo, DateTime beginBillDate, DateTime endBillDate,
            DateTime beginAuditDate, DateTime endAuditDate, Guid? supplierId, string status)
        {
            return new V_StockBillsTableAdapter().GetData(stockId, (int)billType, billNo, beginBillDate, endBillDate, beginAuditDate, endAuditDate, supplierId, status);
        }

        public StockDataSet.StockBillDetailsDataTable GetStockBillDeatials(Guid stockBillId)
        {
            return new StockBillDetailsTableAdapter().GetDataByStockBillId(stockBillId);
        }
    }
}
