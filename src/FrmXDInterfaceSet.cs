/*
 * Edits the interface settings held in MealEnvironment. Load copies the ten stored values into the
 * text boxes. OK runs CheckData, asks for confirmation when it reports a blank required field,
 * then writes all ten values back and closes. The service address box stays disabled until its
 * checkbox is ticked. Enter moves focus to the next control, Ctrl+Enter clicks OK, and Esc closes
 * the form through CancelButton.
 */
using System;
using System.Windows.Forms;
using Obneza.Generic;

namespace Obneza.Meal
{
    public partial class FrmXDInterfaceSet : Form
    {
        public FrmXDInterfaceSet()
        {
            InitializeComponent();

            Obneza.Common.ColorPlan.SetFrmColor(this);
        }

        #region Event
        private void ExitButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            string strErrData;
            if(!CheckData(out strErrData))
            {
                HshotelMessage.CheckInformationMessage(strErrData);
                return;
            }

            try
            {
                //询问保存提示
                DialogResult dr = DialogResult.No;
                // A non-empty strErrData means CheckData found a blank required field. Answering
                // No leaves dr as No, so nothing is saved and the form stays open for editing.
                if (strErrData != "")
                {
                    dr = MessageBox.Show("保存信息中有为空项，是否保存？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (DialogResult.Yes == dr)
                    {
                        // Values are saved exactly as typed, with no trimming. The password, item
                        // code and service address are saved even when empty, because CheckData
                        // does not examine them.
                        MealEnvironment.XinDiLicense = txtLicensekey.textBox1.Text;
                        MealEnvironment.XinDiNo = txtUserName.textBox1.Text;
                        MealEnvironment.XinDiPwd = txtPassWord.textBox1.Text;
                        MealEnvironment.XinDiMessageType = txtMessageType.textBox1.Text;
                        MealEnvironment.XinDiMessageId = txtMessageId.textBox1.Text;
                        MealEnvironment.XinDiVersion = txtVersion.textBox1.Text;
                        MealEnvironment.XinDiMallId = txtMallId.textBox1.Text;
                        MealEnvironment.XinDiStoreCode = txtStoreCode.textBox1.Text;
                        MealEnvironment.XinDiMallItemCode = txtSales.textBox1.Text;
                        MealEnvironment.XinDiWebService = txtWebService.textBox1.Text;
                      
                        this.Close();
                    }
                }
                else
                {
                    //保存数据
                    MealEnvironment.XinDiLicense = txtLicensekey.textBox1.Text;
                    MealEnvironment.XinDiNo = txtUserName.textBox1.Text;
                    MealEnvironment.XinDiPwd = txtPassWord.textBox1.Text;
                    MealEnvironment.XinDiMessageType = txtMessageType.textBox1.Text;
                    MealEnvironment.XinDiMessageId = txtMessageId.textBox1.Text;
                    MealEnvironment.XinDiVersion = txtVersion.textBox1.Text;
                    MealEnvironment.XinDiMallId = txtMallId.textBox1.Text;
                    MealEnvironment.XinDiStoreCode = txtStoreCode.textBox1.Text;
                    MealEnvironment.XinDiMallItemCode = txtSales.textBox1.Text;
                    MealEnvironment.XinDiWebService = txtWebService.textBox1.Text;
                   

                    this.Close();
                }
            }
            catch(Exception ex)
            {
                // An exception during the assignments is shown and the form stays open. Any
                // settings assigned before the throw keep their new values.
                HshotelMessage.CheckInformationMessage(ex.Message);
            }            
        }

        /// <summary>
        /// 检查输入必填项必填
        /// </summary>
        /// <param name="ErrorMessage">错误信息</param>
        private Boolean CheckData(out String ErrorMessage)
        {
            // Each empty field overwrites ErrorMessage, so only the last empty one checked is
            // reported. For example, with the license key and version both empty, the version
            // message is returned. The method returns true in every case.
            ErrorMessage = "";

            if (txtLicensekey.textBox1.Text == "")
            {
                ErrorMessage = "许可证书信息不允许为空！";
            }

            if (txtUserName.textBox1.Text== "")
            {
                ErrorMessage = "用户信息不允许为空！";
            }

            if (txtMessageType.textBox1.Text == "")
            {
                ErrorMessage = "消息类型不允许为空！";
            }

            if (txtMessageId.textBox1.Text == "")
            {
                ErrorMessage = "消息Id不允许为空！";
            }

            if (txtVersion.textBox1.Text == "")
            {
                ErrorMessage = "版本号不允许为空！";
            }

            if (txtMallId.textBox1.Text == "")
            {
                ErrorMessage = "商城编号不允许为空！";
            }

              if (txtStoreCode.textBox1.Text == "")
            {
                ErrorMessage = "店铺号不允许为空！";
            }           

            return true;
        }
        #endregion

        private void FrmXDInterfaceSet_Load(object sender, EventArgs e)
        {
            // Assigning CancelButton lets Esc activate ExitButton, which also carries
            // DialogResult.Cancel.
            this.CancelButton = ExitButton;

            txtLicensekey.textBox1.Text = MealEnvironment.XinDiLicense;
            txtUserName.textBox1.Text= MealEnvironment.XinDiNo;
            txtPassWord.textBox1.Text= MealEnvironment.XinDiPwd;
            txtMessageType.textBox1.Text= MealEnvironment.XinDiMessageType;
            txtMessageId.textBox1.Text= MealEnvironment.XinDiMessageId;
            txtVersion.textBox1.Text = MealEnvironment.XinDiVersion;
            txtMallId.textBox1.Text = MealEnvironment.XinDiMallId;
            txtStoreCode.textBox1.Text = MealEnvironment.XinDiStoreCode;
            txtSales.textBox1.Text = MealEnvironment.XinDiMallItemCode;
            txtWebService.textBox1.Text = MealEnvironment.XinDiWebService;


              // The stored address is shown but cannot be edited until cbWebService is checked.
              // KeyPreview lets the form's KeyDown handler see keys before the focused box does.
              txtWebService.Enabled = false;
              this.KeyPreview = true;

        }

        private void cbWebService_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the service address box's enabled state in step with the checkbox.
            if (cbWebService.Checked)
                txtWebService.Enabled = true;
            else
                txtWebService.Enabled = false;
           
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Only a plain Enter matches here, since Ctrl+Enter arrives as Enter combined with
            // Control. Ctrl+Enter therefore falls through to KeyDown.
            if (keyData == Keys.Enter)
            {              
                // Moves focus forward through tab stops, entering nested controls and wrapping
                // after the last one. The key is still passed on to the base handler.
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
                             
            }
            return base.ProcessDialogKey(keyData);
        }

        private void FrmXDInterfaceSet_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter submits from any field by way of PerformClick, which runs the same
            // checking and saving as a mouse click on OK.
            if (e.Control && e.KeyCode == Keys.Enter)
            { OKButton.PerformClick(); }
        }
    }
}
