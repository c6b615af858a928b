/*
 * Edits the settings held in the static ZhongHai properties (store number, service address, mall
 * ID, item code, till ID, user name and password). On load, each non-empty stored value is copied
 * into its text box. On OK, CheckData validates the boxes in a fixed order and stops at the first
 * failure. If all checks pass, the trimmed texts are written back to ZhongHai and the form closes.
 * Cancel, or Esc through CancelButton, closes the form without writing anything.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal.其他接口
{
    public partial class FrmZHInterfaceSet : Form
    {
        public FrmZHInterfaceSet()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
        }
        //加载数据
        private void FrmZHInterfaceSet_Load(object sender, EventArgs e)
        {
            // Setting CancelButton makes Esc click ExitButton, so the keyboard takes the same
            // close path as the button.
            CancelButton = ExitButton;
            // Null or empty stored values are skipped, so those boxes keep the empty text set in
            // the designer.
            if (!string.IsNullOrEmpty(ZhongHai.ZHStoreNo))
            {
                txtStoreNo.textBox1.Text = ZhongHai.ZHStoreNo;
            }
            if (!string.IsNullOrEmpty(ZhongHai.ZHServiceAddress))
            {
                txtZHServiceAddress.textBox1.Text = ZhongHai.ZHServiceAddress;
            }
            if (!string.IsNullOrEmpty(ZhongHai.ZHMallId))
            {
                txtZHMallId.textBox1.Text = ZhongHai.ZHMallId;
            }

            if (!string.IsNullOrEmpty(ZhongHai.ZHItemCode))
            {
                txtZHItemCode.textBox1.Text = ZhongHai.ZHItemCode;
            }
            if (!string.IsNullOrEmpty(ZhongHai.ZHTillId))
            {
                txtZHTillId.textBox1.Text = ZhongHai.ZHTillId;
            }
            if (!string.IsNullOrEmpty(ZhongHai.ZHUserName))
            {
                txtZHUserName.textBox1.Text = ZhongHai.ZHUserName;
            }
            if (!string.IsNullOrEmpty(ZhongHai.ZHPassword))
            {
                txtZHPassword.textBox1.Text = ZhongHai.ZHPassword;
            }

          
        }
        //保存数据并关闭界面
        private void OKButton_Click(object sender, EventArgs e)
        {
            string strMsg = "";
            // Only the first failing check's message is shown, and CheckData has already moved
            // focus to that field, so the user lands on what to fix.
            if (!CheckData(out strMsg))
            {
                HshotelMessage.CheckInformationMessage(strMsg);
                return;
            }
            try
            {
                // Values are trimmed the same way CheckData trimmed them, so what is stored is
                // exactly what was validated.
                ZhongHai.ZHStoreNo = txtStoreNo.textBox1.Text.Trim();
                ZhongHai.ZHServiceAddress = txtZHServiceAddress.textBox1.Text.Trim();
                ZhongHai.ZHMallId = txtZHMallId.textBox1.Text.Trim();
                ZhongHai.ZHItemCode = txtZHItemCode.textBox1.Text.Trim();
                ZhongHai.ZHTillId = txtZHTillId.textBox1.Text.Trim();
                ZhongHai.ZHUserName = txtZHUserName.textBox1.Text.Trim();
                ZhongHai.ZHPassword = txtZHPassword.textBox1.Text.Trim();
                HshotelMessage.CheckInformationMessage("数据保存成功！");
                // Close is reached only after all seven assignments succeed. If one throws, the
                // form stays open, and the assignments before it have already been applied.
                Close();
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage("错误信息：" + ex.Message);
            }
        }
        //关闭界面
        private void ExitButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        //检测数据
        private bool CheckData(out string errorMessage)
        {
            // Stays empty when the method returns true; callers read it only on false.
            errorMessage = string.Empty;
            //服务器地址
            if (string.IsNullOrEmpty(this.txtZHServiceAddress.textBox1.Text.Trim()))
            {
                errorMessage = "服务地址信息不允许为空！";
                this.txtZHServiceAddress.Focus();
                return false;
            }
            if (this.txtZHServiceAddress.textBox1.Text.Trim().Length > 0 &&
                !Regex.IsMatch(this.txtZHServiceAddress.textBox1.Text.Trim(),
                    @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?"))
            {
                errorMessage = "服务地址格式不正确";
                this.txtZHServiceAddress.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtZHMallId.textBox1.Text.Trim()))
            {
                errorMessage = "商场编号信息不允许为空！";
                this.txtZHMallId.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtZHItemCode.textBox1.Text.Trim()))
            {
                errorMessage = "交易货号信息不允许为空！";
                this.txtZHItemCode.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtZHTillId.textBox1.Text.Trim()))
            {
                errorMessage = "收银机号信息不允许为空！";
                this.txtZHTillId.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtZHUserName.textBox1.Text.Trim()))
            {
                errorMessage = "用户账号信息不允许为空！";
                this.txtZHUserName.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtZHPassword.textBox1.Text.Trim()))
            {
                errorMessage = "用户密码信息不允许为空！";
                this.txtZHPassword.Focus();
                return false;
            }
            // The store number is checked last, even though its box sits third on the form, so its
            // error only appears once every other field is valid.
            if (string.IsNullOrEmpty(this.txtStoreNo.textBox1.Text.Trim()))
            {
                errorMessage = "交易店铺号信息不允许为空！";
                this.txtStoreNo.Focus();
                return false;
            }
            return true;

        }

       
    }
}
