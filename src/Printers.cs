/*
 * Wraps a printer data-access object so callers can list the available printers as a typed table
 * or fetch a single printer row by its name.
 */
using MealIDAL = Obneza.HsHotelDAL.MealIDAL;
using MealDAL = Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public class Printers
    {
        /// <summary>
        /// 获得所有可用打印机名
        /// </summary>
        /// <returns></returns>
        public Obneza.HsHotelDAL.MealDAL.ProductionDataSet.PrintersDataTable GetAllPrintrs()
        {
            return printers.GetAllPrintrs();
        }
        /// <summary>
        /// Both methods delegate to this one DBPrinters instance, which is created together with
        /// the Printers object.
        /// </summary>
        MealIDAL.IPrinters printers = new MealDAL.DBPrinters();

        public Obneza.HsHotelDAL.MealDAL.ProductionDataSet.PrintersRow GetAPrintrByPrinterName(string printerName)
        {
            return printers.GetAPrintrByPrinterName(printerName);
        }
    }
}
