/*
 * Opens a cash drawer by sending a fixed raw control string through RawPrinterHelper to the
 * printer named in a new PrintDocument's settings.
 */
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace Obneza.Meal
{
    /// <summary>
    /// 调钱箱
    /// </summary>
    public static class CashBox
    {
        /// <summary>
        /// 调钱箱
        /// </summary>
        public static void OpenCashBox()
        {
            System.Drawing.Printing.PrintDocument pd = new PrintDocument();
            string Start;
            // A new PrintDocument's settings name the default printer.
            string printername = pd.PrinterSettings.PrinterName;
            Start = "\x1B\x70\x00\x3C\xFF";
            RawPrinterHelper.SendStringToPrinter(printername, Start);
        }
    }
}
