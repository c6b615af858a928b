namespace Obneza.Meal.其他接口
{
    partial class FrmZHInterfaceSet
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtZHServiceAddress = new Obneza.Generic.UserlabeltextboxEx();
            this.txtZHMallId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtStoreNo = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.txtZHItemCode = new Obneza.Generic.UserlabeltextboxEx();
            this.txtZHTillId = new Obneza.Generic.UserlabeltextboxEx();
            this.txtZHUserName = new Obneza.Generic.UserlabeltextboxEx();
            this.txtZHPassword = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtZHServiceAddress
            // 
            this.txtZHServiceAddress.AccessibleDescription = "";
            this.txtZHServiceAddress.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHServiceAddress.BackColor = System.Drawing.Color.Transparent;
            this.txtZHServiceAddress.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHServiceAddress.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHServiceAddress.Labeltext = "服务器地址";
            this.txtZHServiceAddress.LableRightvisible = false;
            this.txtZHServiceAddress.Location = new System.Drawing.Point(0, 12);
            this.txtZHServiceAddress.Maxlen = 100;
            this.txtZHServiceAddress.Name = "txtZHServiceAddress";
            this.txtZHServiceAddress.Size = new System.Drawing.Size(315, 22);
            this.txtZHServiceAddress.TabIndex = 19;
            this.txtZHServiceAddress.Textbox = "";
            this.txtZHServiceAddress.Textboxenable = true;
            this.txtZHServiceAddress.Textboxmultiline = false;
            this.txtZHServiceAddress.Textboxpassword = false;
            // 
            // txtZHMallId
            // 
            this.txtZHMallId.AccessibleDescription = "";
            this.txtZHMallId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHMallId.BackColor = System.Drawing.Color.Transparent;
            this.txtZHMallId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHMallId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHMallId.Labeltext = "  商场编号";
            this.txtZHMallId.LableRightvisible = false;
            this.txtZHMallId.Location = new System.Drawing.Point(0, 54);
            this.txtZHMallId.Maxlen = 20;
            this.txtZHMallId.Name = "txtZHMallId";
            this.txtZHMallId.Size = new System.Drawing.Size(315, 22);
            this.txtZHMallId.TabIndex = 21;
            this.txtZHMallId.Textbox = "";
            this.txtZHMallId.Textboxenable = true;
            this.txtZHMallId.Textboxmultiline = false;
            this.txtZHMallId.Textboxpassword = false;
            // 
            // txtStoreNo
            // 
            this.txtStoreNo.AccessibleDescription = "";
            this.txtStoreNo.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtStoreNo.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtStoreNo.Labeltext = "交易店铺号";
            this.txtStoreNo.LableRightvisible = false;
            this.txtStoreNo.Location = new System.Drawing.Point(0, 96);
            this.txtStoreNo.Maxlen = 80;
            this.txtStoreNo.Name = "txtStoreNo";
            this.txtStoreNo.Size = new System.Drawing.Size(315, 22);
            this.txtStoreNo.TabIndex = 20;
            this.txtStoreNo.Textbox = "";
            this.txtStoreNo.Textboxenable = true;
            this.txtStoreNo.Textboxmultiline = false;
            this.txtStoreNo.Textboxpassword = false;
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(0, 292);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(327, 32);
            this.sPanelEx1.TabIndex = 18;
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
            // txtZHItemCode
            // 
            this.txtZHItemCode.AccessibleDescription = "";
            this.txtZHItemCode.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHItemCode.BackColor = System.Drawing.Color.Transparent;
            this.txtZHItemCode.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHItemCode.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHItemCode.Labeltext = "  交易货号";
            this.txtZHItemCode.LableRightvisible = false;
            this.txtZHItemCode.Location = new System.Drawing.Point(0, 133);
            this.txtZHItemCode.Maxlen = 100;
            this.txtZHItemCode.Name = "txtZHItemCode";
            this.txtZHItemCode.Size = new System.Drawing.Size(315, 22);
            this.txtZHItemCode.TabIndex = 22;
            this.txtZHItemCode.Textbox = "";
            this.txtZHItemCode.Textboxenable = true;
            this.txtZHItemCode.Textboxmultiline = false;
            this.txtZHItemCode.Textboxpassword = false;
            // 
            // txtZHTillId
            // 
            this.txtZHTillId.AccessibleDescription = "";
            this.txtZHTillId.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHTillId.BackColor = System.Drawing.Color.Transparent;
            this.txtZHTillId.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHTillId.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHTillId.Labeltext = "  收银机号";
            this.txtZHTillId.LableRightvisible = false;
            this.txtZHTillId.Location = new System.Drawing.Point(0, 175);
            this.txtZHTillId.Maxlen = 20;
            this.txtZHTillId.Name = "txtZHTillId";
            this.txtZHTillId.Size = new System.Drawing.Size(315, 22);
            this.txtZHTillId.TabIndex = 24;
            this.txtZHTillId.Textbox = "";
            this.txtZHTillId.Textboxenable = true;
            this.txtZHTillId.Textboxmultiline = false;
            this.txtZHTillId.Textboxpassword = false;
            // 
            // txtZHUserName
            // 
            this.txtZHUserName.AccessibleDescription = "";
            this.txtZHUserName.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHUserName.BackColor = System.Drawing.Color.Transparent;
            this.txtZHUserName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHUserName.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHUserName.Labeltext = "  用户账号";
            this.txtZHUserName.LableRightvisible = false;
            this.txtZHUserName.Location = new System.Drawing.Point(0, 217);
            this.txtZHUserName.Maxlen = 80;
            this.txtZHUserName.Name = "txtZHUserName";
            this.txtZHUserName.Size = new System.Drawing.Size(315, 22);
            this.txtZHUserName.TabIndex = 23;
            this.txtZHUserName.Textbox = "";
            this.txtZHUserName.Textboxenable = true;
            this.txtZHUserName.Textboxmultiline = false;
            this.txtZHUserName.Textboxpassword = false;
            // 
            // txtZHPassword
            // 
            this.txtZHPassword.AccessibleDescription = "";
            this.txtZHPassword.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtZHPassword.BackColor = System.Drawing.Color.Transparent;
            this.txtZHPassword.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtZHPassword.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtZHPassword.Labeltext = "  用户密码";
            this.txtZHPassword.LableRightvisible = false;
            this.txtZHPassword.Location = new System.Drawing.Point(0, 255);
            this.txtZHPassword.Maxlen = 80;
            this.txtZHPassword.Name = "txtZHPassword";
            this.txtZHPassword.Size = new System.Drawing.Size(315, 22);
            this.txtZHPassword.TabIndex = 25;
            this.txtZHPassword.Textbox = "";
            this.txtZHPassword.Textboxenable = true;
            this.txtZHPassword.Textboxmultiline = false;
            this.txtZHPassword.Textboxpassword = true;
            // 
            // FrmZHInterfaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(327, 327);
            this.Controls.Add(this.txtZHPassword);
            this.Controls.Add(this.txtZHItemCode);
            this.Controls.Add(this.txtZHTillId);
            this.Controls.Add(this.txtZHUserName);
            this.Controls.Add(this.txtZHServiceAddress);
            this.Controls.Add(this.txtZHMallId);
            this.Controls.Add(this.txtStoreNo);
            this.Controls.Add(this.sPanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmZHInterfaceSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "济南中海广场接口";
            this.Load += new System.EventHandler(this.FrmZHInterfaceSet_Load);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Generic.UserlabeltextboxEx txtZHServiceAddress;
        private Generic.UserlabeltextboxEx txtZHMallId;
        private Generic.UserlabeltextboxEx txtStoreNo;
        private System.Windows.Forms.Panel sPanelEx1;
        private Generic.SButtonEx ExitButton;
        private Generic.SButtonEx OKButton;
        private Generic.UserlabeltextboxEx txtZHItemCode;
        private Generic.UserlabeltextboxEx txtZHTillId;
        private Generic.UserlabeltextboxEx txtZHUserName;
        private Generic.UserlabeltextboxEx txtZHPassword;
    }
}
