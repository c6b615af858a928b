/*
 * Contract for the bar stock store, returning typed BarStockDataSet tables. Some calls name a bar
 * by its number and others by its id.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The bar stock store: receipts, stock queries and the months carried over.
    /// </summary>
    public interface IBarStockInOut
    {
        BarStockDataSet.QueryCommoditiesDataTable QueryCommodities(string barNo, DateTime beginDate, DateTime endDate);

        void BarCarryOver(string barNo, string stockMonth, Guid operatorId, string comment);

        BarStockDataSet.BarStockQueryDataTable BarStockQuery(DateTime beginDate, DateTime endDate, Guid barId);

        void BarStockCarryOver(Guid barId, string stockMonth, Guid operatorId, string comment);

        string GetMaxStockMonth(string barNo);

        /// <summary>
        /// lastStockMonth is passed by ref, so the implementation can read the caller's value and
        /// hand a new one back.
        /// </summary>
        void InitializeBar(string barNo, Guid operatorId, ref string lastStockMonth);

        void SaveAStockIn(BarStockDataSet.V_StockInsRow stockIn);

        void DeleteAStockIn(Guid stockInId);

        BarStockDataSet.V_StockInsDataTable GetStockIns(DateTime beginDate, DateTime endDate, string stockInNo, string barNo);

        BarStockDataSet.V_StockDetailsDataTable GetStockDetails(Guid stockInId);
    }
}
