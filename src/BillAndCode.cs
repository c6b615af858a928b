/*
 * Pairs one stock bill row with a map from code strings to decimal amounts, so both travel
 * together as one value.
 */
namespace Obneza.Meal
{
    using Obneza.HsHotelDAL.StockDAL;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class BillAndCode
    {
        /// <summary>
        /// Leaves both properties null until they are assigned.
        /// </summary>
        public BillAndCode()
        {
        }

        public BillAndCode(Dictionary<string, decimal> codeAmount, StockDataSet.V_StockBillsRow billRow)
        {
            this.CodeAmount = codeAmount;
            this.BillRow = billRow;
        }

        public Dictionary<string, decimal> CodeAmount { get; set; }

        public StockDataSet.V_StockBillsRow BillRow { get; set; }
    }
}
