using Obneza.Generic;

namespace Obneza.Meal
{
    partial class FrmXDInterfaceSet
    {
        //*//*//*//*// 組件設計器所需的變數。
        private System.ComponentModel.IContainer components;
        private UserlabeltextboxEx txtStoreCode;
        private UserlabeltextboxEx txtMallId;
        private System.Windows.Forms.Panel sPanelEx1;
        private SButtonEx ExitButton;
        private SButtonEx OKButton;
        private UserlabeltextboxEx txtPassWord;
        private UserlabeltextboxEx txtUserName;
        private UserlabeltextboxEx txtLicensekey;
        private UserlabeltextboxEx txtMessageType;
        private UserlabeltextboxEx txtMessageId;
        private UserlabeltextboxEx txtVersion;
        private UserlabeltextboxEx txtSales;
        private UserlabeltextboxEx txtWebService;
        private System.Windows.Forms.CheckBox cbWebService;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtStoreCode = new UserlabeltextboxEx();
            this.txtMallId = new UserlabeltextboxEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.ExitButton = new SButtonEx();
            this.OKButton = new SButtonEx();
            this.txtPassWord = new UserlabeltextboxEx();
            this.txtUserName = new UserlabeltextboxEx();
            this.txtLicensekey = new UserlabeltextboxEx();
            this.txtMessageType = new UserlabeltextboxEx();
            this.txtMessageId = new UserlabeltextboxEx();
            this.txtVersion = new UserlabeltextboxEx();
            this.txtSales = new UserlabeltextboxEx();
            this.txtWebService = new UserlabeltextboxEx();
            this.cbWebService = new System.Windows.Forms.CheckBox();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtStoreCode
            // 
            this.txtStoreCode.AccessibleDescription = "";
            this.txtStoreCode.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreCode.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreCode.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtStoreCode.Labeltext = "      店铺号";
            this.txtStoreCode.LableRightvisible = false;
            this.txtStoreCode.Location = new System.Drawing.Point(12, 215);
            this.txtStoreCode.Maxlen = 20;
            this.txtStoreCode.Name = "txtStoreCode";
            this.txtStoreCode.Size = new System.Drawing.Size(359, 22);
            this.txtStoreCode.TabIndex = 7;
            this.txtStoreCode.Textbox = "";
            this.txtStoreCode.Textboxenable = true;
            this.txtStoreCode.Textboxmultiline = false;
            this.txtStoreCode.Textboxpassword = false;
            // 
            // txtMallId
            // 
            this.txtMallId.AccessibleDescription = "";
            this.txtMallId.BackColor = System.Drawing.Color.Transparent;
            this.txtMallId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtMallId.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtMallId.Labeltext = "    商场编号";
            this.txtMallId.LableRightvisible = false;
            this.txtMallId.Location = new System.Drawing.Point(12, 186);
            this.txtMallId.Maxlen = 4;
            this.txtMallId.Name = "txtMallId";
            this.txtMallId.Size = new System.Drawing.Size(359, 22);
            this.txtMallId.TabIndex = 6;
            this.txtMallId.Textbox = "";
            this.txtMallId.Textboxenable = true;
            this.txtMallId.Textboxmultiline = false;
            this.txtMallId.Textboxpassword = false;
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(4, 330);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(394, 32);
            this.sPanelEx1.TabIndex = 11;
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
            this.ExitButton.Location = new System.Drawing.Point(314, 5);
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
            // OKButton
            // 
            this.OKButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.OKButton.ForeColor = System.Drawing.Color.Black;
            this.OKButton.GlowColor = System.Drawing.Color.Empty;
            this.OKButton.InnerBorderColor = System.Drawing.Color.Empty;
            this.OKButton.LeftOrRight = false;
            this.OKButton.Location = new System.Drawing.Point(234, 5);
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
            // txtPassWord
            // 
            this.txtPassWord.AccessibleDescription = "";
            this.txtPassWord.BackColor = System.Drawing.Color.Transparent;
            this.txtPassWord.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPassWord.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtPassWord.Labeltext = "      密  码";
            this.txtPassWord.LableRightvisible = false;
            this.txtPassWord.Location = new System.Drawing.Point(12, 70);
            this.txtPassWord.Maxlen = 20;
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtPassWord.Size = new System.Drawing.Size(359, 22);
            this.txtPassWord.TabIndex = 2;
            this.txtPassWord.Textbox = "";
            this.txtPassWord.Textboxenable = true;
            this.txtPassWord.Textboxmultiline = false;
            this.txtPassWord.Textboxpassword = true;
            // 
            // txtUserName
            // 
            this.txtUserName.AccessibleDescription = "";
            this.txtUserName.BackColor = System.Drawing.Color.Transparent;
            this.txtUserName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtUserName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtUserName.Labeltext = "      用户名";
            this.txtUserName.LableRightvisible = false;
            this.txtUserName.Location = new System.Drawing.Point(12, 41);
            this.txtUserName.Maxlen = 20;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(359, 22);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Textbox = "";
            this.txtUserName.Textboxenable = true;
            this.txtUserName.Textboxmultiline = false;
            this.txtUserName.Textboxpassword = false;
            // 
            // txtLicensekey
            // 
            this.txtLicensekey.AccessibleDescription = "";
            this.txtLicensekey.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtLicensekey.BackColor = System.Drawing.Color.Transparent;
            this.txtLicensekey.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtLicensekey.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtLicensekey.Labeltext = "    许可证书";
            this.txtLicensekey.LableRightvisible = false;
            this.txtLicensekey.Location = new System.Drawing.Point(12, 12);
            this.txtLicensekey.Maxlen = 20;
            this.txtLicensekey.Name = "txtLicensekey";
            this.txtLicensekey.Size = new System.Drawing.Size(359, 22);
            this.txtLicensekey.TabIndex = 0;
            this.txtLicensekey.Textbox = "";
            this.txtLicensekey.Textboxenable = true;
            this.txtLicensekey.Textboxmultiline = false;
            this.txtLicensekey.Textboxpassword = false;
            // 
            // txtMessageType
            // 
            this.txtMessageType.AccessibleDescription = "";
            this.txtMessageType.BackColor = System.Drawing.Color.Transparent;
            this.txtMessageType.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtMessageType.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtMessageType.Labeltext = "    消息类型";
            this.txtMessageType.LableRightvisible = false;
            this.txtMessageType.Location = new System.Drawing.Point(12, 99);
            this.txtMessageType.Maxlen = 20;
            this.txtMessageType.Name = "txtMessageType";
            this.txtMessageType.Size = new System.Drawing.Size(359, 22);
            this.txtMessageType.TabIndex = 3;
            this.txtMessageType.Textbox = "";
            this.txtMessageType.Textboxenable = true;
            this.txtMessageType.Textboxmultiline = false;
            this.txtMessageType.Textboxpassword = false;
            // 
            // txtMessageId
            // 
            this.txtMessageId.AccessibleDescription = "";
            this.txtMessageId.BackColor = System.Drawing.Color.Transparent;
            this.txtMessageId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtMessageId.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtMessageId.Labeltext = "      消息Id";
            this.txtMessageId.LableRightvisible = false;
            this.txtMessageId.Location = new System.Drawing.Point(12, 128);
            this.txtMessageId.Maxlen = 20;
            this.txtMessageId.Name = "txtMessageId";
            this.txtMessageId.Size = new System.Drawing.Size(359, 22);
            this.txtMessageId.TabIndex = 4;
            this.txtMessageId.Textbox = "";
            this.txtMessageId.Textboxenable = true;
            this.txtMessageId.Textboxmultiline = false;
            this.txtMessageId.Textboxpassword = false;
            // 
            // txtVersion
            // 
            this.txtVersion.AccessibleDescription = "";
            this.txtVersion.BackColor = System.Drawing.Color.Transparent;
            this.txtVersion.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtVersion.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtVersion.Labeltext = "    版本编号";
            this.txtVersion.LableRightvisible = false;
            this.txtVersion.Location = new System.Drawing.Point(12, 157);
            this.txtVersion.Maxlen = 20;
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(359, 22);
            this.txtVersion.TabIndex = 5;
            this.txtVersion.Textbox = "";
            this.txtVersion.Textboxenable = true;
            this.txtVersion.Textboxmultiline = false;
            this.txtVersion.Textboxpassword = false;
            // 
            // txtSales
            // 
            this.txtSales.AccessibleDescription = "";
            this.txtSales.BackColor = System.Drawing.Color.Transparent;
            this.txtSales.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtSales.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtSales.Labeltext = "      货  号";
            this.txtSales.LableRightvisible = false;
            this.txtSales.Location = new System.Drawing.Point(12, 243);
            this.txtSales.Maxlen = 20;
            this.txtSales.Name = "txtSales";
            this.txtSales.Size = new System.Drawing.Size(359, 22);
            this.txtSales.TabIndex = 8;
            this.txtSales.Textbox = "";
            this.txtSales.Textboxenable = true;
            this.txtSales.Textboxmultiline = false;
            this.txtSales.Textboxpassword = false;
            // 
            // txtWebService
            // 
            this.txtWebService.AccessibleDescription = "";
            this.txtWebService.BackColor = System.Drawing.Color.Transparent;
            this.txtWebService.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtWebService.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtWebService.Labeltext = "    服务地址";
            this.txtWebService.LableRightvisible = false;
            this.txtWebService.Location = new System.Drawing.Point(12, 271);
            this.txtWebService.Maxlen = 100;
            this.txtWebService.Name = "txtWebService";
            this.txtWebService.Size = new System.Drawing.Size(359, 22);
            this.txtWebService.TabIndex = 9;
            this.txtWebService.Textbox = "";
            this.txtWebService.Textboxenable = true;
            this.txtWebService.Textboxmultiline = false;
            this.txtWebService.Textboxpassword = false;
            // 
            // cbWebService
            // 
            this.cbWebService.AutoSize = true;
            this.cbWebService.Location = new System.Drawing.Point(293, 302);
            this.cbWebService.Name = "cbWebService";
            this.cbWebService.Size = new System.Drawing.Size(96, 16);
            this.cbWebService.TabIndex = 10;
            this.cbWebService.Text = "编辑服务地址";
            this.cbWebService.UseVisualStyleBackColor = true;
            this.cbWebService.CheckedChanged += new System.EventHandler(this.cbWebService_CheckedChanged);
            // 
            // FrmXDInterfaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(403, 372);
            this.Controls.Add(this.cbWebService);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.txtLicensekey);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.sPanelEx1);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.txtMessageId);
            this.Controls.Add(this.txtMessageType);
            this.Controls.Add(this.txtWebService);
            this.Controls.Add(this.txtSales);
            this.Controls.Add(this.txtStoreCode);
            this.Controls.Add(this.txtMallId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmXDInterfaceSet";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmXDInterfaceSet";
            this.Load += new System.EventHandler(this.FrmXDInterfaceSet_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmXDInterfaceSet_KeyDown);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
