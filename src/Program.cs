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
                foreach (Obneza.HsHotelDAL.EmpowermentDataSet.ActionsRow action in new Obneza.Empowerment.Empower().GetActions(login.Employee.EmployeeNo))
                {
                    HsHotelEnvironment.Permit[action.ControlName] = action.IsCommentNull() ? string.Empty : action.Comment;
                }
            }
            MealEnvironment.Load();
            Application.Run(new FrmMain());
        }
    }
}
