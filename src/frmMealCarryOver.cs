/*
 * A small fixed dialog for picking one date and exporting that date's financial data with
 * GJP.CreateTxt. When the form loads, the picker starts at the current business date. A successful
 * export shows a confirmation and closes the dialog with OK. A failed export shows the exception's
 * message and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// Exports a business date's financial data to the accounting package (the settings page
    /// loads it by name as "导出财务数据"): OK writes the date's voucher file (GJP.CreateTxt).
    /// </summary>
    public class frmMealCarryOver : Form
    {
        private DateTimePicker dtpCarryOverDate = new DateTimePicker();
        private SButtonEx btnOk = new SButtonEx();
        private SButtonEx btnExit = new SButtonEx();

        public DateTime CarryOverDate
        {
            // .Date drops any time of day the picker holds, so the export and the message get the
            // calendar date alone.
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
            btnOk.Click += btnOk_Click;
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(190, 50);
            btnExit.Size = new Size(75, 28);
            // No click handler is needed: this DialogResult, together with CancelButton below,
            // closes the dialog as Cancel on a click or on Esc.
            btnExit.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { dtpCarryOverDate, btnOk, btnExit });
            // Set on Load, not in the constructor, so the business date is read when the dialog is
            // shown.
            Load += delegate { dtpCarryOverDate.Value = MealEnvironment.BusinessDate; };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                new GJP().CreateTxt(CarryOverDate);
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage(ex.Message);
                // Returning before DialogResult is set keeps the dialog open, so the user can
                // retry or choose another date.
                return;
            }
            HshotelMessage.CheckInformationMessage(CarryOverDate.ToString("yyyy-MM-dd") + "的财务数据已导出到桌面。");
            DialogResult = DialogResult.OK;
        }
    }
}
