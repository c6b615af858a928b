/*
 * Supplies printer rows for IPrinters by passing the calls on to PrintersTableAdapter queries.
 */
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using Obneza.HsHotelDAL.MealIDAL;

namespace Obneza.HsHotelDAL.MealDAL
{
    public class DBPrinters : IPrinters
    {
        public ProductionDataSet.PrintersDataTable GetAllPrintrs()
        {
            return new PrintersTableAdapter().GetDataByActive();
        }

        public ProductionDataSet.PrintersRow GetAPrintrByPrinterName(string printerName)
        {
            ProductionDataSet.PrintersDataTable table = new PrintersTableAdapter().GetDataByPrinterName(printerName);
            // Returns the first row when several share the name, and null when none matches.
            return table.Count == 0 ? null : table[0];
        }
    }
}
