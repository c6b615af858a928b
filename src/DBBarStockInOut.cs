/*
 * Stores and reads a bar's stock receipts and closes its stock month by month. Reads go through
 * the generated table adapters. Writes open their own connection and transaction and send
 * parameterised SQL through Execute, so each call is committed or fails as a whole. A month is
 * closed by BarCarryOver, which builds each commodity's closing quantity from the previous closed
 * month's closing quantity plus that month's receipts. For this reason a bar needs a first closed
 * month, which InitializeBar records, before the chain can start.
 */
using System;
using System.Data;
using Npgsql;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.BarStockDataSetTableAdapters;

namespace Obneza.Meal
{
    public class DBBarStockInOut : IBarStockInOut
    {
        public BarStockDataSet.QueryCommoditiesDataTable QueryCommodities(string barNo, DateTime beginDate, DateTime endDate)
        {
            return new QueryCommoditiesTableAdapter().GetData(barNo, beginDate, endDate);
        }

        /// <summary>
        /// Closes the month ("yyyyMM") of the bar: each commodity's stock at its end is its stock
        /// at the end of the month before plus the month's receipts.
        /// </summary>
        public void BarCarryOver(string barNo, string stockMonth, Guid operatorId, string comment)
        {
            // The month record and its stock rows are committed together; if either insert throws,
            // the transaction is disposed without Commit and neither is kept.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Execute(transaction, "insert into dbo.Meal_BarStockMonths (BarNo, StockMonth, OperatorId, Comment) values (@p0, @p1, @p2, @p3)",
                    barNo, stockMonth, operatorId, comment);
                // For each commodity, the previous month's ClosingQuantity becomes the new
                // OpeningQuantity, the quantities received in the month are summed into
                // InQuantity, and the two are added for ClosingQuantity. For example, for month
                // 202403, a closing of 10 in 202402 plus receipts of 3 and 2 give 10, 5 and 15. A
                // commodity with no previous row starts from 0. A commodity with a previous row
                // but no receipts is carried forward unchanged. When names differ, max picks one.
                Execute(transaction, "insert into dbo.Meal_BarStocks (BarNo, StockMonth, CommodityNo, CommodityName, OpeningQuantity, InQuantity, ClosingQuantity) "
                    + "select @p0, @p1, CommodityNo, max(CommodityName), sum(Opening), sum(Received), sum(Opening + Received) from ("
                    + "select CommodityNo, CommodityName, ClosingQuantity as Opening, 0 as Received from dbo.Meal_BarStocks "
                    + "where BarNo = @p0 and StockMonth = to_char(to_date(@p1, 'YYYYMM') - interval '1 month', 'YYYYMM') "
                    + "union all select d.CommodityNo, d.CommodityName, 0, d.Quantity from dbo.Meal_StockDetails d join dbo.Meal_StockIns s on s.Id = d.StockInId "
                    + "where s.BarNo = @p0 and to_char(s.ReceiptDateTime, 'YYYYMM') = @p1) moves group by CommodityNo",
                    barNo, stockMonth);
                transaction.Commit();
            }
        }

        public BarStockDataSet.BarStockQueryDataTable BarStockQuery(DateTime beginDate, DateTime endDate, Guid barId)
        {
            return new BarStockQueryTableAdapter().GetData(beginDate, endDate, barId);
        }

        public void BarStockCarryOver(Guid barId, string stockMonth, Guid operatorId, string comment)
        {
            string barNo;
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                // The bar's number is looked up on a separate connection. If no bar has the Id,
                // barNo is null and is passed on, and Execute sends it as DBNull.
                barNo = (string)new NpgsqlCommand("select BarNo from dbo.Meal_Bars where Id = @p0", connection) { Parameters = { new NpgsqlParameter("p0", barId) } }.ExecuteScalar();
            }
            BarCarryOver(barNo, stockMonth, operatorId, comment);
        }

        public string GetMaxStockMonth(string barNo)
        {
            // A bar with no closed month gives an empty string.
            return new Meal_BarStockMonthsTableAdapter().GetMaxStockMonth(barNo) ?? string.Empty;
        }

        /// <summary>
        /// A bar with no month carried over starts with the month before the server's month
        /// recorded as carried over, empty, so that the server's month is its working month.
        /// </summary>
        public void InitializeBar(string barNo, Guid operatorId, ref string lastStockMonth)
        {
            // The month before the server's current date, for example "202402" when the server is
            // in March 2024. It is returned through the ref parameter so the caller knows the last
            // closed month without a second query.
            lastStockMonth = HsHotelEnvironment.GetServerDatetime().AddMonths(-1).ToString("yyyyMM");
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Execute(transaction, "insert into dbo.Meal_BarStockMonths (BarNo, StockMonth, OperatorId, Comment) values (@p0, @p1, @p2, @p3)",
                    barNo, lastStockMonth, operatorId, "初始化");
                transaction.Commit();
            }
        }

        /// <summary>
        /// Writes the receipt and, when its DataSet holds them, its lines (the V_StockDetails rows
        /// whose StockInId is the receipt's Id), which replace the lines stored before.
        /// </summary>
        public void SaveAStockIn(BarStockDataSet.V_StockInsRow stockIn)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Inserts the receipt, or updates it when its Id already exists, so saving the
                // same receipt again overwrites it rather than failing. A missing operator is
                // filled with the current operator, and a null remark is stored as NULL.
                Execute(transaction, "insert into dbo.Meal_StockIns (Id, StockInNo, BarNo, ReceiptDateTime, OperatorId, Remark) values (@p0, @p1, @p2, @p3, @p4, @p5) "
                    + "on conflict (Id) do update set StockInNo = excluded.StockInNo, BarNo = excluded.BarNo, ReceiptDateTime = excluded.ReceiptDateTime, "
                    + "OperatorId = excluded.OperatorId, Remark = excluded.Remark",
                    stockIn.Id, stockIn.StockInNo, stockIn.BarNo, stockIn.ReceiptDateTime,
                    stockIn.IsOperatorIdNull() ? (object)HsHotelEnvironment.CurrentOperator.Id : stockIn.OperatorId, stockIn.IsRemarkNull() ? null : stockIn.Remark);
                // The lines come from the V_StockDetails table in the receipt row's own DataSet.
                // When the row is not in a DataSet, or that table is absent, only the receipt is
                // written and the stored lines are left as they are.
                DataTable details = stockIn.Table.DataSet == null ? null : stockIn.Table.DataSet.Tables["V_StockDetails"];
                if (details != null)
                {
                    // The stored lines are deleted and then rewritten from the DataSet, so lines
                    // removed in the DataSet disappear from the database too.
                    Execute(transaction, "delete from dbo.Meal_StockDetails where StockInId = @p0", stockIn.Id);
                    // DataTable.Select returns only current rows, so lines marked deleted in the
                    // DataSet are not written back.
                    foreach (BarStockDataSet.V_StockDetailsRow detail in details.Select("StockInId = '" + stockIn.Id + "'"))
                    {
                        Execute(transaction, "insert into dbo.Meal_StockDetails (Id, StockInId, CommodityNo, CommodityName, Quantity, Price) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                            detail.Id, stockIn.Id, detail.CommodityNo, detail.CommodityName, detail.Quantity, detail.Price);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes the receipt with its lines.
        /// </summary>
        public void DeleteAStockIn(Guid stockInId)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The lines are deleted before their receipt, in one transaction, so no line is
                // left behind without its receipt.
                Execute(transaction, "delete from dbo.Meal_StockDetails where StockInId = @p0", stockInId);
                Execute(transaction, "delete from dbo.Meal_StockIns where Id = @p0", stockInId);
                transaction.Commit();
            }
        }

        public BarStockDataSet.V_StockInsDataTable GetStockIns(DateTime beginDate, DateTime endDate, string stockInNo, string barNo)
        {
            return new V_StockInsTableAdapter().GetData(beginDate, endDate, stockInNo, barNo);
        }

        public BarStockDataSet.V_StockDetailsDataTable GetStockDetails(Guid stockInId)
        {
            return new V_StockDetailsTableAdapter().GetDataByStockInId(stockInId);
        }

        private static int Execute(NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return command.ExecuteNonQuery();
        }
    }
}
