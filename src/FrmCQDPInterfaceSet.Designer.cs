namespace Obneza.Meal
{
    partial class FrmCQDPInterfaceSet
    {
        private System.ComponentModel.IContainer components;
        private Obneza.Generic.UserlabeltextboxEx txtCommodityName;
        private Obneza.Generic.SButtonEx btnInterfaceSet;
        private Obneza.Generic.UserlabeltextboxEx txtOutPath;
        private Obneza.Generic.UserlabeltextboxEx txtPassWord;
        private System.Windows.Forms.Panel sPanelEx1;
        private Obneza.Generic.SButtonEx ExitButton;
        private Obneza.Generic.SButtonEx OKButton;
        private Obneza.Generic.UserlabeltextboxEx txtUserName;
        private Obneza.Generic.UserlabeltextboxEx txtFTPService;
        private Obneza.Generic.UserlabeltextboxEx txtPosNo;
        private Obneza.Generic.UserlabeltextboxEx txtStoreNo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtCommodityName = new Obneza.Generic.UserlabeltextboxEx();
            this.btnInterfaceSet = new Obneza.Generic.SButtonEx();
            this.txtOutPath = new Obneza.Generic.UserlabeltextboxEx();
            this.txtPassWord = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.txtUserName = new Obneza.Generic.UserlabeltextboxEx();
            this.txtFTPService = new Obneza.Generic.UserlabeltextboxEx();
            this.txtPosNo = new Obneza.Generic.UserlabeltextboxEx();
            this.txtStoreNo = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtCommodityName
            // 
            this.txtCommodityName.AccessibleDescription = "";
            this.txtCommodityName.BackColor = System.Drawing.Color.Transparent;
            this.txtCommodityName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtCommodityName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtCommodityName.Labeltext = "    商铺名称";
            this.txtCommodityName.LableRightvisible = false;
            this.txtCommodityName.Location = new System.Drawing.Point(7, 86);
            this.txtCommodityName.Maxlen = 20;
            this.txtCommodityName.Name = "txtCommodityName";
            this.txtCommodityName.Size = new System.Drawing.Size(359, 22);
            this.txtCommodityName.TabIndex = 14;
            this.txtCommodityName.Textbox = "";
            this.txtCommodityName.Textboxenable = true;
            this.txtCommodityName.Textboxmultiline = false;
            this.txtCommodityName.Textboxpassword = false;
            // 
            // btnInterfaceSet
            // 
            this.btnInterfaceSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnInterfaceSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnInterfaceSet.ForeColor = System.Drawing.Color.Black;
            this.btnInterfaceSet.GlowColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.LeftOrRight = false;
            this.btnInterfaceSet.Location = new System.Drawing.Point(392, 246);
            this.btnInterfaceSet.Name = "btnInterfaceSet";
            this.btnInterfaceSet.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.PaintImg = false;
            this.btnInterfaceSet.Selected = false;
            this.btnInterfaceSet.ShineColor = System.Drawing.Color.Empty;
            this.btnInterfaceSet.Size = new System.Drawing.Size(52, 23);
            this.btnInterfaceSet.TabIndex = 19;
            this.btnInterfaceSet.Tabno1 = null;
            this.btnInterfaceSet.Text = "路径";
            this.btnInterfaceSet.UseVisualStyleBackColor = false;
            this.btnInterfaceSet.Click += new System.EventHandler(this.btnInterfaceSet_Click);
            // 
            // txtOutPath
            // 
            this.txtOutPath.AccessibleDescription = "";
            this.txtOutPath.BackColor = System.Drawing.Color.Transparent;
            this.txtOutPath.Enabled = false;
            this.txtOutPath.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtOutPath.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtOutPath.Labeltext = "导出文件路径";
            this.txtOutPath.LableRightvisible = true;
            this.txtOutPath.Location = new System.Drawing.Point(7, 246);
            this.txtOutPath.Maxlen = 0;
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new System.Drawing.Size(373, 22);
            this.txtOutPath.TabIndex = 18;
            this.txtOutPath.Textbox = "";
            this.txtOutPath.Textboxenable = true;
            this.txtOutPath.Textboxmultiline = false;
            this.txtOutPath.Textboxpassword = false;
            // 
            // txtPassWord
            // 
            this.txtPassWord.AccessibleDescription = "";
            this.txtPassWord.BackColor = System.Drawing.Color.Transparent;
            this.txtPassWord.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPassWord.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtPassWord.Labeltext = "      密  码";
            this.txtPassWord.LableRightvisible = false;
            this.txtPassWord.Location = new System.Drawing.Point(7, 46);
            this.txtPassWord.Maxlen = 20;
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtPassWord.Size = new System.Drawing.Size(359, 22);
            this.txtPassWord.TabIndex = 12;
            this.txtPassWord.Textbox = "";
            this.txtPassWord.Textboxenable = true;
            this.txtPassWord.Textboxmultiline = false;
            this.txtPassWord.Textboxpassword = true;
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(2, 302);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(454, 32);
            this.sPanelEx1.TabIndex = 10;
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
            this.ExitButton.Location = new System.Drawing.Point(374, 5);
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
            this.OKButton.Location = new System.Drawing.Point(294, 5);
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
            // txtUserName
            // 
            this.txtUserName.AccessibleDescription = "";
            this.txtUserName.BackColor = System.Drawing.Color.Transparent;
            this.txtUserName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtUserName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtUserName.Labeltext = "      用户名";
            this.txtUserName.LableRightvisible = false;
            this.txtUserName.Location = new System.Drawing.Point(7, 6);
            this.txtUserName.Maxlen = 20;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(359, 22);
            this.txtUserName.TabIndex = 11;
            this.txtUserName.Textbox = "";
            this.txtUserName.Textboxenable = true;
            this.txtUserName.Textboxmultiline = false;
            this.txtUserName.Textboxpassword = false;
            // 
            // txtFTPService
            // 
            this.txtFTPService.AccessibleDescription = "";
            this.txtFTPService.BackColor = System.Drawing.Color.Transparent;
            this.txtFTPService.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtFTPService.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtFTPService.Labeltext = "  服务器地址";
            this.txtFTPService.LableRightvisible = true;
            this.txtFTPService.Location = new System.Drawing.Point(7, 126);
            this.txtFTPService.Maxlen = 100;
            this.txtFTPService.Name = "txtFTPService";
            this.txtFTPService.Size = new System.Drawing.Size(373, 22);
            this.txtFTPService.TabIndex = 15;
            this.txtFTPService.Textbox = "";
            this.txtFTPService.Textboxenable = true;
            this.txtFTPService.Textboxmultiline = false;
            this.txtFTPService.Textboxpassword = false;
            // 
            // txtPosNo
            // 
            this.txtPosNo.AccessibleDescription = "";
            this.txtPosNo.BackColor = System.Drawing.Color.Transparent;
            this.txtPosNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtPosNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtPosNo.Labeltext = "    收款机号";
            this.txtPosNo.LableRightvisible = true;
            this.txtPosNo.Location = new System.Drawing.Point(7, 206);
            this.txtPosNo.Maxlen = 6;
            this.txtPosNo.Name = "txtPosNo";
            this.txtPosNo.Size = new System.Drawing.Size(373, 22);
            this.txtPosNo.TabIndex = 17;
            this.txtPosNo.Textbox = "";
            this.txtPosNo.Textboxenable = true;
            this.txtPosNo.Textboxmultiline = false;
            this.txtPosNo.Textboxpassword = false;
            // 
            // txtStoreNo
            // 
            this.txtStoreNo.AccessibleDescription = "";
            this.txtStoreNo.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtStoreNo.Labeltext = "    商铺代号";
            this.txtStoreNo.LableRightvisible = true;
            this.txtStoreNo.Location = new System.Drawing.Point(7, 166);
            this.txtStoreNo.Maxlen = 10;
            this.txtStoreNo.Name = "txtStoreNo";
            this.txtStoreNo.Size = new System.Drawing.Size(373, 22);
            this.txtStoreNo.TabIndex = 16;
            this.txtStoreNo.Textbox = "";
            this.txtStoreNo.Textboxenable = true;
            this.txtStoreNo.Textboxmultiline = false;
            this.txtStoreNo.Textboxpassword = false;
            // 
            // FrmCQDPInterfaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(456, 341);
            this.Controls.Add(this.txtCommodityName);
            this.Controls.Add(this.btnInterfaceSet);
            this.Controls.Add(this.txtOutPath);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.sPanelEx1);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtFTPService);
            this.Controls.Add(this.txtPosNo);
            this.Controls.Add(this.txtStoreNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCQDPInterfaceSet";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "重庆大坪协信星光天地购物中心接口";
            this.Load += new System.EventHandler(this.FrmCQDPInterfaceSet_Load);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
