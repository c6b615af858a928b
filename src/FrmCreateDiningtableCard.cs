using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The card to make for a table (FrmDiningTableCards' 制卡): its table and card number.
    /// </summary>
    public class FrmCreateDiningtableCard : Form
    {
        private SLabelEx lbTable = new SLabelEx();
        private SLabelEx lbCardNo = new SLabelEx();
        private SButtonEx btnExit = new SButtonEx();

        public TerminalEmployeeDataSet.View_DiningTableCardsRow DCardRow { get; set; }

        public FrmCreateDiningtableCard()
        {
            Text = "制卡";
            ClientSize = new Size(280, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            lbTable.Location = new Point(15, 15);
            lbTable.AutoSize = true;
            lbCardNo.Location = new Point(15, 45);
            lbCardNo.AutoSize = true;
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(190, 70);
            btnExit.Size = new Size(75, 28);
            btnExit.DialogResult = DialogResult.Cancel;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { lbTable, lbCardNo, btnExit });
            Load += delegate
            {
                lbTable.Text = "台位：" + DCardRow.No + " " + DCardRow.DiningTableName;
                lbCardNo.Text = "台位卡号：" + DCardRow.CardNo;
            };
        }
    }
}
