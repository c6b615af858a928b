using System;
using System.Windows.Forms;
using Obneza.Common;

namespace Obneza.Meal
{
    internal static class Program
    {
        /// <summary>
        /// Logs an operator in against the database named by HsHotelDALConnectionString in the
        /// program's .config file, then opens the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (FrmLogin login = new FrmLogin())
            {
                if (login.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                HsHotelEnvironment.CurrentOperator = login.Employee;
            }
            MealEnvironment.Load();
            Application.Run(new FrmMain());
        }
    }
}
