/*
 * Typed read adapters for stock bills, bill lines and suppliers. Each method hands its SQL and
 * values to TableAdapterBase.GetData, which binds them in order as @p0, @p1, ... (a null becomes
 * DBNull), opens its own connection and returns a newly filled typed table.
 */
using System;

namespace Obneza.HsHotelDAL.StockDAL.StockDataSetTableAdapters
{
    /// <summary>
    /// The stock module's bills (BillType an EnumStockBillType value) with their cost (SumCost,
    /// the sum of their lines).
    /// </summary>
    public class V_StockBillsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// A null store or supplier is not applied; bill number and status are LIKE patterns.
        /// </summary>
        public StockDataSet.V_StockBillsDataTable GetData(Guid? stockId, int billType, string billNo, DateTime beginBillDate, DateTime endBillDate,
            DateTime beginAuditDate, DateTime endAuditDate, Guid? supplierId, string status)
        {
            // Casting @p0 and @p7 to uuid lets a null value skip its filter. Both date ranges are
            // inclusive. billNo and status carry their own wildcards, so "%" matches every number.
            return GetData<StockDataSet.V_StockBillsDataTable>("select * from dbo.V_StockBills where (@p0::uuid is null or StockId = @p0) and BillType = @p1 "
                + "and BillNo like @p2 and BillDate between @p3 and @p4 and AuditDate between @p5 and @p6 and (@p7::uuid is null or SupplierId = @p7) "
                + "and Status like @p8 order by BillNo", stockId, billType, billNo, beginBillDate, endBillDate, beginAuditDate, endAuditDate, supplierId, status);
        }
    }

    public class StockBillDetailsTableAdapter : TableAdapterBase
    {
        public StockDataSet.StockBillDetailsDataTable GetDataByStockBillId(Guid stockBillId)
        {
            // There is no order by, so the lines come back in whatever order the database gives.
            // An unknown bill id gives an empty table.
            return GetData<StockDataSet.StockBillDetailsDataTable>("select * from dbo.StockBillDetails where StockBillId = @p0", stockBillId);
        }
    }
}

namespace Obneza.HsHotelDAL.StockDAL.SupplierDataSetTableAdapters
{
    public class SuppliersTableAdapter : TableAdapterBase
    {
        public SupplierDataSet.SuppliersDataTable GetData()
        {
            return GetData<SupplierDataSet.SuppliersDataTable>("select * from dbo.Suppliers order by SupplierNo");
        }

        public SupplierDataSet.SuppliersDataTable GetDataById(Guid id)
        {
            // An unknown id gives an empty table, not null.
            return GetData<SupplierDataSet.SuppliersDataTable>("select * from dbo.Suppliers where Id = @p0", id);
        }
    }
}
