/*
 * Edits three static settings of Roosevelt: store number, service address and method name. Load
 * copies the current values into the text boxes, the OK button validates them through CheckData,
 * and only then writes the trimmed text back. A trailing "?WSDL" on the address is stripped before
 * it is stored.
 */
using System;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Common;

namespace Obneza.Meal
{
    public partial class FrmRooseveltInterfaceSet : Form
    {
        
        public FrmRooseveltInterfaceSet()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
        }
        #region FrmRooseveltInterfaceSet_Load
        private void FrmRooseveltInterfaceSet_Load(object sender, EventArgs e)
        {
            
            // Pressing Esc now triggers ExitButton, which closes the form without saving.
            this.CancelButton=this.ExitButton;
            // A null or empty stored value leaves the box at its designer-set empty text.
            if (!string.IsNullOrEmpty(Roosevelt.RooseveltStoreNo))
            {
                this.txtStoreNo.textBox1.Text = Roosevelt.RooseveltStoreNo;
            }
            if (!string.IsNullOrEmpty(Roosevelt.RooseveltServiceAddress))
            {
                this.txtRooseveltServiceAddress.textBox1.Text = Roosevelt.RooseveltServiceAddress;
            }
            if (!string.IsNullOrEmpty(Roosevelt.RooseveltFunctionName))
            {
                this.txtRooseveltFunctionName.textBox1.Text = Roosevelt.RooseveltFunctionName;
            }
            else {
                // The method name is the only field given a default when nothing is stored.
                this.txtRooseveltFunctionName.textBox1.Text = "of_remotetransdataa";
            }
          
        }
        #endregion
        #region OKButton_Click
        private void OKButton_Click(object sender, EventArgs e)
        {
            string message = "";
            // On failure CheckData has already focused the offending box, and nothing is assigned.
            if (!CheckData(out message))
            {
                HshotelMessage.CheckInformationMessage(message);
                return;
            }
            try
            {
                string serviceaddress = string.Empty;
                Roosevelt.RooseveltStoreNo = txtStoreNo.textBox1.Text.Trim();
                serviceaddress = txtRooseveltServiceAddress.textBox1.Text.Trim();
                if (serviceaddress.ToUpper().EndsWith("?WSDL"))
                {
                    Roosevelt.RooseveltServiceAddress = serviceaddress.Substring(0, serviceaddress.Length - 5);
                }
                else
                {
                    Roosevelt.RooseveltServiceAddress = serviceaddress;
                }
                Roosevelt.RooseveltFunctionName = txtRooseveltFunctionName.textBox1.Text.Trim();
              
                HshotelMessage.CheckInformationMessage("数据保存成功！");
                this.Close();
            }
            catch (Exception ex)
            {
                // The form stays open so the user can correct the input and retry.
                HshotelMessage.CheckInformationMessage("错误信息：" + ex.Message);
            }
        }
        #endregion
        #region ExitButton_Click
        private void ExitButton_Click(object sender, EventArgs e)
        {
            this.Close(); 
        }
        #endregion
        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns>通过检查为true</returns>
        private bool CheckData(out string errorMessage)
        {
            errorMessage = string.Empty;
            // The checks run in a fixed order: address, address format, method name, store number.
            // The first failure sets the message and focus.
            if (string.IsNullOrEmpty(this.txtRooseveltServiceAddress.textBox1.Text.Trim()))
            {
                errorMessage = "服务地址信息不允许为空！";
                this.txtRooseveltServiceAddress.Focus();
                return false;
            }
            if (this.txtRooseveltServiceAddress.textBox1.Text.Trim().Length > 0)
            {

                if (!System.Text.RegularExpressions.Regex.IsMatch(this.txtRooseveltServiceAddress.textBox1.Text.Trim(), @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?"))
                {
                    errorMessage = "服务地址格式不正确";
                    this.txtRooseveltServiceAddress.Focus();
                    return false;
                }
            }

            if (string.IsNullOrEmpty(this.txtRooseveltFunctionName.textBox1.Text.Trim()))
            {
                errorMessage = "方法名称信息不允许为空！";
                this.txtRooseveltFunctionName.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtStoreNo.textBox1.Text.Trim()))
            {
                errorMessage = "店铺号信息不允许为空！";
                this.txtStoreNo.Focus();
                return false;
            }

            return true;
        }
    }
}
