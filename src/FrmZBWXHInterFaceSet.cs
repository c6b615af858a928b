/*
 * Lets the user view and edit a group of interface settings held on SyvaNix: store, service
 * address, mall, till, account, password, and several API identifiers, a sign key and a token. On
 * Load, each non-empty SyvaNix value is copied into its labelled text box. OK runs CheckData,
 * which stops at the first empty or malformed field, focuses that field and reports a message.
 * Only when every field passes are the trimmed texts written back to SyvaNix and the form closed.
 * Cancel or Esc closes the form without writing anything.
 */
using System;
using Obneza.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Obneza.Meal
{
    /// <summary>
    /// Dialog that loads the shared SyvaNix interface settings into its text boxes and
    /// writes them back only after every field passes CheckData.
    /// </summary>
    public class FrmZBWXHInterFaceSet : System.Windows.Forms.Form
    {
        #region - 自动生成 -

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null unless other code
        /// sets it, and Dispose checks for that.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Only builds the controls; the settings are read later, when Load fires.
        /// </summary>
        public FrmZBWXHInterFaceSet()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes without touching SyvaNix, so any edits made in the boxes are discarded.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmZBWXHInterFaceSet_Load(object sender, EventArgs e)
        {
            // Combined with ExitButton's Cancel DialogResult set in InitializeComponent, this
            // makes Esc close the dialog the same way clicking ExitButton does.
            this.CancelButton = this.ExitButton;

            // Each value is copied only when it is non-empty. A null or empty setting leaves the
            // box with the empty text it got in InitializeComponent, so null never reaches a text
            // box.
            if (!string.IsNullOrEmpty(SyvaNix.StoreNo))
            {
                this.txtStoreNo.textBox1.Text = SyvaNix.StoreNo;
            }

            if (!string.IsNullOrEmpty(SyvaNix.ServiceAddress))
            {
                this.txtServiceAddress.textBox1.Text = SyvaNix.ServiceAddress;
            }

            if (!string.IsNullOrEmpty(SyvaNix.MallId))
            {
                this.txtMallId.textBox1.Text = SyvaNix.MallId;
            }

            if (!string.IsNullOrEmpty(SyvaNix.TillId))
            {
                this.txtTillId.textBox1.Text = SyvaNix.TillId;
            }

            if (!string.IsNullOrEmpty(SyvaNix.UserName))
            {
                this.txtUserName.textBox1.Text = SyvaNix.UserName;
            }

            if (!string.IsNullOrEmpty(SyvaNix.Password))
            {
                this.txtPassword.textBox1.Text = SyvaNix.Password;
            }

            if (!string.IsNullOrEmpty(SyvaNix.ApiId))
            {
                this.txtApiId.textBox1.Text = SyvaNix.ApiId;
            }

            if (!string.IsNullOrEmpty(SyvaNix.AppPubID))
            {
                this.txtAppPubId.textBox1.Text = SyvaNix.AppPubID;
            }

            if (!string.IsNullOrEmpty(SyvaNix.PartnerID))
            {
                this.txtPartnerId.textBox1.Text = SyvaNix.PartnerID;
            }

            if (!string.IsNullOrEmpty(SyvaNix.SysID))
            {
                this.txtSysId.textBox1.Text = SyvaNix.SysID;
            }

            if (!string.IsNullOrEmpty(SyvaNix.AppSubID))
            {
                this.txtAppSubID.textBox1.Text = SyvaNix.AppSubID;
            }

            if (!string.IsNullOrEmpty(SyvaNix.SignKey))
            {
                this.txtSignKey.textBox1.Text = SyvaNix.SignKey;
            }

            if (!string.IsNullOrEmpty(SyvaNix.Token))
            {
                this.txtToken.textBox1.Text = SyvaNix.Token;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            string errorMessage = "";

            // Validation runs before any write. A failed check therefore leaves every SyvaNix
            // value unchanged and the dialog open, with the failing box focused.
            if (!this.CheckData(out errorMessage))
            {
                HshotelMessage.CheckInformationMessage(errorMessage);
                return;
            }

            try
            {
                // Values are trimmed before saving, matching the trimmed text that CheckData
                // tested, so a box holding only spaces has already been rejected. If an assignment
                // throws, the ones above it have already been made.
                SyvaNix.StoreNo = this.txtStoreNo.textBox1.Text.Trim();
                SyvaNix.ServiceAddress = this.txtServiceAddress.textBox1.Text.Trim();
                SyvaNix.MallId = this.txtMallId.textBox1.Text.Trim();
                SyvaNix.TillId = this.txtTillId.textBox1.Text.Trim();
                SyvaNix.UserName = this.txtUserName.textBox1.Text.Trim();
                SyvaNix.Password = this.txtPassword.textBox1.Text.Trim();
                SyvaNix.ApiId = this.txtApiId.textBox1.Text.Trim();
                SyvaNix.AppPubID = this.txtAppPubId.textBox1.Text.Trim();
                SyvaNix.PartnerID = this.txtPartnerId.textBox1.Text.Trim();
                SyvaNix.SysID = this.txtSysId.textBox1.Text.Trim();
                SyvaNix.AppSubID = this.txtAppSubID.textBox1.Text.Trim();
                SyvaNix.SignKey = this.txtSignKey.textBox1.Text.Trim();
                SyvaNix.Token = this.txtToken.textBox1.Text.Trim();

                // This line is reached only after all thirteen assignments above have completed.
                HshotelMessage.CheckInformationMessage("数据保存成功！");

                this.Close();

            }
            catch (Exception err)
            {
                // If any assignment throws, the form stays open and shows the exception message
                // after the fixed prefix, so the user can correct the input and press OK again.
                HshotelMessage.CheckInformationMessage("错误信息：" + err.Message);
            }

        }

        /// <summary>
        /// Tests the trimmed text of each box in a fixed order: service address (first for empty,
        /// then for format), mall, till, user, password, store, API id, pub id, partner, sys id,
        /// sub id, sign key, token. The first failure sets errorMessage, focuses that box and
        /// returns false, and later boxes are not examined. For example, with a valid address and
        /// empty mall and till boxes, only the mall box is reported. Returns true with an empty
        /// message only when all boxes pass.
        /// </summary>
        private bool CheckData(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(this.txtServiceAddress.textBox1.Text.Trim()))
            {
                errorMessage = "服务地址信息不允许为空！";
                this.txtServiceAddress.Focus();
                return false;
            }

            // The pattern needs http or https, then "://", then one or more runs of word
            // characters or hyphens that each end in a dot, then a final run. An optional path
            // after a slash may contain word characters, hyphens, spaces and . / ? % & =. A host
            // name with no dot fails.
            if (this.txtServiceAddress.textBox1.Text.Trim().Length > 0 && !Regex.IsMatch(this.txtServiceAddress.textBox1.Text.Trim(),
                @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?"))
            {
                errorMessage = "服务地址格式不正确";
                this.txtServiceAddress.Focus();
                return false;
            }



            if (string.IsNullOrEmpty(this.txtMallId.textBox1.Text.Trim()))
            {
                errorMessage = "商场编号信息不允许为空！";
                this.txtMallId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtTillId.textBox1.Text.Trim()))
            {
                errorMessage = "收银机号信息不允许为空！";
                this.txtTillId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtUserName.textBox1.Text.Trim()))
            {
                errorMessage = "用户账号信息不允许为空！";
                this.txtUserName.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtPassword.textBox1.Text.Trim()))
            {
                errorMessage = "用户密码信息不允许为空！";
                this.txtPassword.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtStoreNo.textBox1.Text.Trim()))
            {
                errorMessage = "交易店铺号信息不允许为空！";
                this.txtStoreNo.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtApiId.textBox1.Text.Trim()))
            {
                errorMessage = "Api Id信息不允许为空！";
                this.txtApiId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtAppPubId.textBox1.Text.Trim()))
            {
                errorMessage = "App_Pub_Id信息不允许为空！";
                this.txtAppPubId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtPartnerId.textBox1.Text.Trim()))
            {
                errorMessage = "Partner_Id信息不允许为空！";
                this.txtPartnerId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtSysId.textBox1.Text.Trim()))
            {
                errorMessage = "Sys_Id信息不允许为空！";
                this.txtSysId.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtAppSubID.textBox1.Text.Trim()))
            {
                errorMessage = "App_Sub_ID信息不允许为空！";
                this.txtAppSubID.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtSignKey.textBox1.Text.Trim()))
            {
                errorMessage = "签名密钥信息不允许为空！";
                this.txtSignKey.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(this.txtToken.textBox1.Text.Trim()))
            {
                errorMessage = "Token 信息不允许为空！";
                this.txtToken.Focus();
                return false;
            }


            return true;
        }

        /// <summary>
        /// Disposes the container only when called with disposing set to true and the container
        /// exists, then lets the base Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates thirteen labelled text boxes and a bottom panel holding the OK and Exit buttons,
        /// and wires only their Click handlers and the form's Load handler. Maxlen caps input at
        /// 100 for the address and API id, at 20 for the mall and till, and at 80 for the rest.
        /// Only the password box masks its text.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtApiId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtTillId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtUserName = new Obneza.Generic.UserlabeltextboxEx();
            this.txtMallId = new Obneza.Generic.UserlabeltextboxEx();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.txtPassword = new Obneza.Generic.UserlabeltextboxEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.txtServiceAddress = new Obneza.Generic.UserlabeltextboxEx();
            this.txtStoreNo = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.txtPartnerId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtAppPubId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtSysId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtSignKey = new Obneza.Generic.UserlabeltextboxEx();
            this.txtToken = new Obneza.Generic.UserlabeltextboxEx();
            this.txtAppSubID = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtApiId
            // 
            this.txtApiId.AccessibleDescription = "";
            this.txtApiId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtApiId.BackColor = System.Drawing.Color.Transparent;
            this.txtApiId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtApiId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtApiId.Labeltext = "APIID";
            this.txtApiId.LableRightvisible = false;
            this.txtApiId.Location = new System.Drawing.Point(40, 187);
            this.txtApiId.Maxlen = 100;
            this.txtApiId.Name = "txtApiId";
            this.txtApiId.Size = new System.Drawing.Size(306, 22);
            this.txtApiId.TabIndex = 30;
            this.txtApiId.Textbox = "";
            this.txtApiId.Textboxenable = true;
            this.txtApiId.Textboxmultiline = false;
            this.txtApiId.Textboxpassword = false;
            // 
            // txtTillId
            // 
            this.txtTillId.AccessibleDescription = "";
            this.txtTillId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtTillId.BackColor = System.Drawing.Color.Transparent;
            this.txtTillId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtTillId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtTillId.Labeltext = "  收银机号";
            this.txtTillId.LableRightvisible = false;
            this.txtTillId.Location = new System.Drawing.Point(10, 97);
            this.txtTillId.Maxlen = 20;
            this.txtTillId.Name = "txtTillId";
            this.txtTillId.Size = new System.Drawing.Size(336, 22);
            this.txtTillId.TabIndex = 32;
            this.txtTillId.Textbox = "";
            this.txtTillId.Textboxenable = true;
            this.txtTillId.Textboxmultiline = false;
            this.txtTillId.Textboxpassword = false;
            // 
            // txtUserName
            // 
            this.txtUserName.AccessibleDescription = "";
            this.txtUserName.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtUserName.BackColor = System.Drawing.Color.Transparent;
            this.txtUserName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtUserName.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtUserName.Labeltext = "  用户账号";
            this.txtUserName.LableRightvisible = false;
            this.txtUserName.Location = new System.Drawing.Point(12, 127);
            this.txtUserName.Maxlen = 80;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(334, 22);
            this.txtUserName.TabIndex = 31;
            this.txtUserName.Textbox = "";
            this.txtUserName.Textboxenable = true;
            this.txtUserName.Textboxmultiline = false;
            this.txtUserName.Textboxpassword = false;
            // 
            // txtMallId
            // 
            this.txtMallId.AccessibleDescription = "";
            this.txtMallId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtMallId.BackColor = System.Drawing.Color.Transparent;
            this.txtMallId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtMallId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtMallId.Labeltext = "  商场编号";
            this.txtMallId.LableRightvisible = false;
            this.txtMallId.Location = new System.Drawing.Point(12, 37);
            this.txtMallId.Maxlen = 20;
            this.txtMallId.Name = "txtMallId";
            this.txtMallId.Size = new System.Drawing.Size(334, 22);
            this.txtMallId.TabIndex = 29;
            this.txtMallId.Textbox = "";
            this.txtMallId.Textboxenable = true;
            this.txtMallId.Textboxmultiline = false;
            this.txtMallId.Textboxpassword = false;
            // 
            // ExitButton
            // 
            this.ExitButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ExitButton.ForeColor = System.Drawing.Color.Black;
            this.ExitButton.GlowColor = System.Drawing.Color.Empty;
            this.ExitButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.LeftOrRight = false;
            this.ExitButton.Location = new System.Drawing.Point(247, 5);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.ExitButton.PaintImg = false;
            this.ExitButton.Selected = false;
            this.ExitButton.ShineColor = System.Drawing.Color.Empty;
            this.ExitButton.Size = new System.Drawing.Size(75, 23);
            this.ExitButton.TabIndex = 1;
            this.ExitButton.Tabno1 = "1";
            this.ExitButton.Text = "取消(Esc)";
            this.ExitButton.UseVisualStyleBackColor = false;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.AccessibleDescription = "";
            this.txtPassword.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtPassword.BackColor = System.Drawing.Color.Transparent;
            this.txtPassword.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPassword.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtPassword.Labeltext = "  用户密码";
            this.txtPassword.LableRightvisible = false;
            this.txtPassword.Location = new System.Drawing.Point(12, 157);
            this.txtPassword.Maxlen = 80;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(334, 22);
            this.txtPassword.TabIndex = 33;
            this.txtPassword.Textbox = "";
            this.txtPassword.Textboxenable = true;
            this.txtPassword.Textboxmultiline = false;
            this.txtPassword.Textboxpassword = true;
            // 
            // OKButton
            // 
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.OKButton.ForeColor = System.Drawing.Color.Black;
            this.OKButton.GlowColor = System.Drawing.Color.Empty;
            this.OKButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.OKButton.LeftOrRight = false;
            this.OKButton.Location = new System.Drawing.Point(167, 5);
            this.OKButton.Name = "OKButton";
            this.OKButton.OuterBorderColor = System.Drawing.Color.Empty;
            this.OKButton.PaintImg = false;
            this.OKButton.Selected = false;
            this.OKButton.ShineColor = System.Drawing.Color.Empty;
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 0;
            this.OKButton.Tabno1 = "2";
            this.OKButton.Text = "确定(&O)";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // txtServiceAddress
            // 
            this.txtServiceAddress.AccessibleDescription = "";
            this.txtServiceAddress.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtServiceAddress.BackColor = System.Drawing.Color.Transparent;
            this.txtServiceAddress.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtServiceAddress.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtServiceAddress.Labeltext = "服务器地址";
            this.txtServiceAddress.LableRightvisible = false;
            this.txtServiceAddress.Location = new System.Drawing.Point(12, 7);
            this.txtServiceAddress.Maxlen = 100;
            this.txtServiceAddress.Name = "txtServiceAddress";
            this.txtServiceAddress.Size = new System.Drawing.Size(334, 22);
            this.txtServiceAddress.TabIndex = 27;
            this.txtServiceAddress.Textbox = "";
            this.txtServiceAddress.Textboxenable = true;
            this.txtServiceAddress.Textboxmultiline = false;
            this.txtServiceAddress.Textboxpassword = false;
            // 
            // txtStoreNo
            // 
            this.txtStoreNo.AccessibleDescription = "";
            this.txtStoreNo.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtStoreNo.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtStoreNo.Labeltext = "店铺号";
            this.txtStoreNo.LableRightvisible = false;
            this.txtStoreNo.Location = new System.Drawing.Point(36, 67);
            this.txtStoreNo.Maxlen = 80;
            this.txtStoreNo.Name = "txtStoreNo";
            this.txtStoreNo.Size = new System.Drawing.Size(310, 22);
            this.txtStoreNo.TabIndex = 28;
            this.txtStoreNo.Textbox = "";
            this.txtStoreNo.Textboxenable = true;
            this.txtStoreNo.Textboxmultiline = false;
            this.txtStoreNo.Textboxpassword = false;
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(27, 401);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(327, 32);
            this.sPanelEx1.TabIndex = 26;
            // 
            // txtPartnerId
            // 
            this.txtPartnerId.AccessibleDescription = "";
            this.txtPartnerId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtPartnerId.BackColor = System.Drawing.Color.Transparent;
            this.txtPartnerId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPartnerId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtPartnerId.Labeltext = "Partner_ID";
            this.txtPartnerId.LableRightvisible = false;
            this.txtPartnerId.Location = new System.Drawing.Point(12, 247);
            this.txtPartnerId.Maxlen = 80;
            this.txtPartnerId.Name = "txtPartnerId";
            this.txtPartnerId.Size = new System.Drawing.Size(334, 22);
            this.txtPartnerId.TabIndex = 33;
            this.txtPartnerId.Textbox = "";
            this.txtPartnerId.Textboxenable = true;
            this.txtPartnerId.Textboxmultiline = false;
            this.txtPartnerId.Textboxpassword = false;
            // 
            // txtAppPubId
            // 
            this.txtAppPubId.AccessibleDescription = "";
            this.txtAppPubId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtAppPubId.BackColor = System.Drawing.Color.Transparent;
            this.txtAppPubId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtAppPubId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtAppPubId.Labeltext = "App_pub_Id";
            this.txtAppPubId.LableRightvisible = false;
            this.txtAppPubId.Location = new System.Drawing.Point(12, 217);
            this.txtAppPubId.Maxlen = 80;
            this.txtAppPubId.Name = "txtAppPubId";
            this.txtAppPubId.Size = new System.Drawing.Size(334, 22);
            this.txtAppPubId.TabIndex = 33;
            this.txtAppPubId.Textbox = "";
            this.txtAppPubId.Textboxenable = true;
            this.txtAppPubId.Textboxmultiline = false;
            this.txtAppPubId.Textboxpassword = false;
            // 
            // txtSysId
            // 
            this.txtSysId.AccessibleDescription = "";
            this.txtSysId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtSysId.BackColor = System.Drawing.Color.Transparent;
            this.txtSysId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtSysId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtSysId.Labeltext = "   Sys_Id";
            this.txtSysId.LableRightvisible = false;
            this.txtSysId.Location = new System.Drawing.Point(17, 277);
            this.txtSysId.Maxlen = 80;
            this.txtSysId.Name = "txtSysId";
            this.txtSysId.Size = new System.Drawing.Size(329, 22);
            this.txtSysId.TabIndex = 33;
            this.txtSysId.Textbox = "";
            this.txtSysId.Textboxenable = true;
            this.txtSysId.Textboxmultiline = false;
            this.txtSysId.Textboxpassword = false;
            // 
            // txtSignKey
            // 
            this.txtSignKey.AccessibleDescription = "";
            this.txtSignKey.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtSignKey.BackColor = System.Drawing.Color.Transparent;
            this.txtSignKey.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtSignKey.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtSignKey.Labeltext = "签名秘钥";
            this.txtSignKey.LableRightvisible = false;
            this.txtSignKey.Location = new System.Drawing.Point(22, 337);
            this.txtSignKey.Maxlen = 80;
            this.txtSignKey.Name = "txtSignKey";
            this.txtSignKey.Size = new System.Drawing.Size(324, 22);
            this.txtSignKey.TabIndex = 33;
            this.txtSignKey.Textbox = "";
            this.txtSignKey.Textboxenable = true;
            this.txtSignKey.Textboxmultiline = false;
            this.txtSignKey.Textboxpassword = false;
            // 
            // txtToken
            // 
            this.txtToken.AccessibleDescription = "";
            this.txtToken.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtToken.BackColor = System.Drawing.Color.Transparent;
            this.txtToken.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtToken.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtToken.Labeltext = "   Token";
            this.txtToken.LableRightvisible = false;
            this.txtToken.Location = new System.Drawing.Point(24, 367);
            this.txtToken.Maxlen = 80;
            this.txtToken.Name = "txtToken";
            this.txtToken.Size = new System.Drawing.Size(322, 22);
            this.txtToken.TabIndex = 33;
            this.txtToken.Textbox = "";
            this.txtToken.Textboxenable = true;
            this.txtToken.Textboxmultiline = false;
            this.txtToken.Textboxpassword = false;
            // 
            // txtAppSubID
            // 
            this.txtAppSubID.AccessibleDescription = "";
            this.txtAppSubID.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtAppSubID.BackColor = System.Drawing.Color.Transparent;
            this.txtAppSubID.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtAppSubID.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtAppSubID.Labeltext = "   App_Sub_ID";
            this.txtAppSubID.LableRightvisible = false;
            this.txtAppSubID.Location = new System.Drawing.Point(-7, 307);
            this.txtAppSubID.Maxlen = 80;
            this.txtAppSubID.Name = "txtAppSubID";
            this.txtAppSubID.Size = new System.Drawing.Size(353, 22);
            this.txtAppSubID.TabIndex = 33;
            this.txtAppSubID.Textbox = "";
            this.txtAppSubID.Textboxenable = true;
            this.txtAppSubID.Textboxmultiline = false;
            this.txtAppSubID.Textboxpassword = false;
            // 
            // FrmZBWXHInterFaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 441);
            this.Controls.Add(this.txtApiId);
            this.Controls.Add(this.txtTillId);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtMallId);
            this.Controls.Add(this.txtToken);
            this.Controls.Add(this.txtSignKey);
            this.Controls.Add(this.txtAppSubID);
            this.Controls.Add(this.txtSysId);
            this.Controls.Add(this.txtAppPubId);
            this.Controls.Add(this.txtPartnerId);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtServiceAddress);
            this.Controls.Add(this.txtStoreNo);
            this.Controls.Add(this.sPanelEx1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmZBWXHInterFaceSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Impos接口设置";
            this.Load += new System.EventHandler(this.FrmZBWXHInterFaceSet_Load);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Each box's inner textBox1 holds the value that Load fills in and that OK validates and
        /// saves.
        /// </summary>
        private UserlabeltextboxEx txtApiId;
        private UserlabeltextboxEx txtTillId;
        private UserlabeltextboxEx txtUserName;
        private UserlabeltextboxEx txtMallId;
        private SButtonEx ExitButton;
        private UserlabeltextboxEx txtPassword;
        private SButtonEx OKButton;
        private UserlabeltextboxEx txtServiceAddress;
        private UserlabeltextboxEx txtStoreNo;
        private System.Windows.Forms.Panel sPanelEx1;
        private UserlabeltextboxEx txtPartnerId;
        private UserlabeltextboxEx txtAppPubId;
        private UserlabeltextboxEx txtSysId;
        private UserlabeltextboxEx txtSignKey;
        private UserlabeltextboxEx txtToken;
        private UserlabeltextboxEx txtAppSubID;
    }
}
