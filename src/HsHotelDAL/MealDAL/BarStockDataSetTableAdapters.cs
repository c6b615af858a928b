using System;

namespace Obneza.HsHotelDAL.MealDAL.BarStockDataSetTableAdapters
{
    public class V_StockInsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The receipts received from beginDate up to (not including) endDate whose number and bar
        /// match the patterns (% for any).
        /// </summary>
        public BarStockDataSet.V_StockInsDataTable GetData(DateTime beginDate, DateTime endDate, string stockInNo, string barNo)
        {
            return GetData<BarStockDataSet.V_StockInsDataTable>("select * from dbo.V_StockIns where ReceiptDateTime >= @p0 and ReceiptDateTime < @p1 "
                + "and StockInNo like @p2 and BarNo like @p3 order by ReceiptDateTime, StockInNo", beginDate, endDate, stockInNo, barNo);
        }
    }

    public class V_StockDetailsTableAdapter : TableAdapterBase
    {
        public BarStockDataSet.V_StockDetailsDataTable GetDataByStockInId(Guid stockInId)
        {
            return GetData<BarStockDataSet.V_StockDetailsDataTable>("select * from dbo.V_StockDetails where StockInId = @p0 order by CommodityNo", stockInId);
        }
    }

    public class QueryCommoditiesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Each commodity received at the bar from beginDate up to endDate: quantity and amount.
        /// </summary>
        public BarStockDataSet.QueryCommoditiesDataTable GetData(string barNo, DateTime beginDate, DateTime endDate)
        {
            return GetData<BarStockDataSet.QueryCommoditiesDataTable>("select d.CommodityNo, max(d.CommodityName) as CommodityName, "
                + "sum(d.Quantity) as Quantity, sum(d.Amount) as Amount from dbo.V_StockDetails d join dbo.Meal_StockIns s on s.Id = d.StockInId "
                + "where s.BarNo = @p0 and s.ReceiptDateTime >= @p1 and s.ReceiptDateTime < @p2 group by d.CommodityNo order by d.CommodityNo",
                barNo, beginDate, endDate);
        }
    }

    public class BarStockQueryTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Each commodity's stock at the bar: at beginDate (the last month carried over before it
        /// plus the receipts after that month up to beginDate), received from beginDate up to
        /// endDate, and at endDate.
        /// </summary>
        public BarStockDataSet.BarStockQueryDataTable GetData(DateTime beginDate, DateTime endDate, Guid barId)
        {
            return GetData<BarStockDataSet.BarStockQueryDataTable>(
                "with bar as (select BarNo from dbo.Meal_Bars where Id = @p2), "
                + "carried as (select max(m.StockMonth) as StockMonth from dbo.Meal_BarStockMonths m join bar on bar.BarNo = m.BarNo where m.StockMonth < to_char(@p0, 'YYYYMM')), "
                + "moves as ("
                + "select k.CommodityNo, k.CommodityName, k.ClosingQuantity as Opening, 0 as Received from dbo.Meal_BarStocks k join bar on bar.BarNo = k.BarNo "
                + "join carried on carried.StockMonth = k.StockMonth "
                + "union all select d.CommodityNo, d.CommodityName, "
                + "case when s.ReceiptDateTime < @p0 then d.Quantity else 0 end, case when s.ReceiptDateTime >= @p0 then d.Quantity else 0 end "
                + "from dbo.Meal_StockDetails d join dbo.Meal_StockIns s on s.Id = d.StockInId join bar on bar.BarNo = s.BarNo, carried "
                + "where s.ReceiptDateTime < @p1 and (carried.StockMonth is null or s.ReceiptDateTime >= to_date(carried.StockMonth, 'YYYYMM') + interval '1 month')) "
                + "select CommodityNo, max(CommodityName) as CommodityName, sum(Opening) as OpeningQuantity, sum(Received) as InQuantity, "
                + "sum(Opening + Received) as ClosingQuantity from moves group by CommodityNo order by CommodityNo",
                beginDate, endDate, barId);
        }
    }

    public class Meal_BarStockMonthsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bar's last month carried over ("yyyyMM"), or null when it has none.
        /// </summary>
        public string GetMaxStockMonth(string barNo)
        {
            return (string)Scalar("select max(StockMonth) from dbo.Meal_BarStockMonths where BarNo = @p0", barNo);
        }
    }
}
