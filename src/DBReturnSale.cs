/*
 * Reads and writes the reasons a dish is returned, through ReturnSalesTableAdapter. Every method
 * makes a new adapter, so nothing is kept between calls. DBReturnSale serves both the IReturnSale
 * reads and writes and the IAutoIncrease numbering.
 */
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The reasons a dish is returned (ReturnSales).
    /// </summary>
    public interface IReturnSale
    {
        MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales();
        MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales(bool isActive);
        int Update(MealBusinessBaseInfoDataSet.ReturnSalesDataTable returnSales);
        int DeleteReturnSaleById(int returnSaleId);
        MealBusinessBaseInfoDataSet.ReturnSalesRow GetReturnSaleById(int returnSaleId);
    }

    public class DBReturnSale : IReturnSale, IAutoIncrease
    {
        /// <summary>
        /// GetNextNo works out the next number from CurrentValue, which it replaces. The method
        /// always returns true with an empty ErrorMsg, so a failing query reaches the caller as an
        /// exception.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new ReturnSalesTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales()
        {
            return new ReturnSalesTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales(bool isActive)
        {
            return new ReturnSalesTableAdapter().GetDataByActive(isActive);
        }

        public int Update(MealBusinessBaseInfoDataSet.ReturnSalesDataTable returnSales)
        {
            return new ReturnSalesTableAdapter().Update(returnSales);
        }

        public int DeleteReturnSaleById(int returnSaleId)
        {
            return new ReturnSalesTableAdapter().DeleteById(returnSaleId);
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesRow GetReturnSaleById(int returnSaleId)
        {
            MealBusinessBaseInfoDataSet.ReturnSalesDataTable table = new ReturnSalesTableAdapter().GetDataById(returnSaleId);
            // Returns the first row of the id's result, or null when no reason has that id.
            return table.Count == 0 ? null : table[0];
        }
    }
}
