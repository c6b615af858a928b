// Stand-in for the Windows print spooler's raw-data path (winspool.drv), which CashBox uses to
// kick the cash drawer through the receipt printer. There is no spooler or drawer here: the
// bytes are accepted and dropped.
namespace Obneza.Meal
{
    public static class RawPrinterHelper
    {
        public static bool SendStringToPrinter(string printerName, string text)
        {
            return true;
        }
    }
}
