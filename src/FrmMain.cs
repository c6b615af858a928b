using System;
using System.Windows.Forms;
using Obneza.Common;

namespace Obneza.Meal
{
    /// <summary>
    /// The main window: its menu opens the program's forms, tab pages and controls.
    /// </summary>
    public class FrmMain : Form
    {
        private readonly MenuStrip menu = new MenuStrip();

        public FrmMain()
        {
            Text = "MealBusiness - " + HsHotelEnvironment.CurrentOperator.EmployeeName;
            WindowState = FormWindowState.Maximized;
            ToolStripMenuItem system = new ToolStripMenuItem("系统");
            system.DropDownItems.Add("退出", null, (sender, e) => Close());
            menu.Items.Add(system);
            MainMenuStrip = menu;
            Controls.Add(menu);
        }
    }
}
