using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// Picks the business date whose financial data go to the accounting package (the settings
    /// page loads it by name as "导出财务数据"); OK returns the date in CarryOverDate.
    /// </summary>
    public class frmMealCarryOver : Form
    {
        private DateTimePicker dtpCarryOverDate = new DateTimePicker();
        private SButtonEx btnOk = new SButtonEx();
        private SButtonEx btnExit = new SButtonEx();

        public DateTime CarryOverDate
        {
            get { return dtpCarryOverDate.Value.Date; }
        }

        public frmMealCarryOver()
        {
            ClientSize = new Size(280, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            dtpCarryOverDate.Location = new Point(15, 15);
            dtpCarryOverDate.Width = 250;
            btnOk.Text = "确定(&O)";
            btnOk.Location = new Point(110, 50);
            btnOk.Size = new Size(75, 28);
            btnOk.DialogResult = DialogResult.OK;
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(190, 50);
            btnExit.Size = new Size(75, 28);
            btnExit.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { dtpCarryOverDate, btnOk, btnExit });
            Load += delegate { dtpCarryOverDate.Value = MealEnvironment.BusinessDate; };
        }
    }
}
