/*
 * Looks up printers: all of them, or one row by its name.
 */
namespace Obneza.HsHotelDAL.MealIDAL
{
    public interface IPrinters
    {
        MealDAL.ProductionDataSet.PrintersDataTable GetAllPrintrs();

        MealDAL.ProductionDataSet.PrintersRow GetAPrintrByPrinterName(string printerName);
    }
}
