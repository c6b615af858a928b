using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// The 厦门乙烯软件 (Eissoft) interface's settings, kept under the keys Eissoft reads in the
    /// interface settings store (IDBBelleza): the interface version, the staff number and the
    /// payments taken through it.
    /// </summary>
    public class FrmEissoft : Form
    {
        private readonly IDBBelleza store = new DBBelleza();
        private UserlabeltextboxEx txtEisVersion = new UserlabeltextboxEx();
        private UserlabeltextboxEx txtEisCostNo = new UserlabeltextboxEx();
        private SCheckBoxEx cbEisCardPay = new SCheckBoxEx();
        private SCheckBoxEx cbEisCreditPay = new SCheckBoxEx();
        private SCheckBoxEx cbEisSignBillPay = new SCheckBoxEx();
        private SButtonEx btnOk = new SButtonEx();
        private SButtonEx btnExit = new SButtonEx();

        public FrmEissoft()
        {
            Text = "接口设置";
            ClientSize = new Size(320, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            txtEisVersion.Labeltext = "接口版本";
            txtEisVersion.Location = new Point(15, 15);
            txtEisVersion.Size = new Size(280, 22);
            txtEisCostNo.Labeltext = "工号";
            txtEisCostNo.Location = new Point(15, 45);
            txtEisCostNo.Size = new Size(280, 22);
            cbEisCardPay.Text = "金格卡支付";
            cbEisCardPay.Location = new Point(15, 80);
            cbEisCardPay.AutoSize = true;
            cbEisCreditPay.Text = "信用卡支付";
            cbEisCreditPay.Location = new Point(15, 105);
            cbEisCreditPay.AutoSize = true;
            cbEisSignBillPay.Text = "协议单位记账支付";
            cbEisSignBillPay.Location = new Point(15, 130);
            cbEisSignBillPay.AutoSize = true;
            btnOk.Text = "确定(&O)";
            btnOk.Location = new Point(140, 160);
            btnOk.Size = new Size(75, 28);
            btnOk.Click += new EventHandler(btnOk_Click);
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(220, 160);
            btnExit.Size = new Size(75, 28);
            btnExit.DialogResult = DialogResult.Cancel;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { txtEisVersion, txtEisCostNo, cbEisCardPay, cbEisCreditPay, cbEisSignBillPay, btnOk, btnExit });
            NumeralTextBox.Numeralization(txtEisVersion.textBox1, false);
            Load += new EventHandler(FrmEissoft_Load);
        }

        private void FrmEissoft_Load(object sender, EventArgs e)
        {
            txtEisVersion.Textbox = string.IsNullOrEmpty(store.GetValue("EisVersion")) ? "1" : store.GetValue("EisVersion");
            txtEisCostNo.Textbox = store.GetValue("EisCostNo");
            cbEisCardPay.Checked = store.GetValue("EisCardPay") == bool.TrueString;
            cbEisCreditPay.Checked = store.GetValue("EisCreditPay") == bool.TrueString;
            cbEisSignBillPay.Checked = store.GetValue("EisSignBillPay") == bool.TrueString;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (txtEisVersion.Textbox.Trim().Length == 0)
            {
                HshotelMessage.CheckInformationMessage("接口版本不能为空");
                return;
            }
            store.SetValue("EisVersion", txtEisVersion.Textbox.Trim());
            store.SetValue("EisCostNo", txtEisCostNo.Textbox.Trim());
            store.SetValue("EisCardPay", cbEisCardPay.Checked.ToString());
            store.SetValue("EisCreditPay", cbEisCreditPay.Checked.ToString());
            store.SetValue("EisSignBillPay", cbEisSignBillPay.Checked.ToString());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
