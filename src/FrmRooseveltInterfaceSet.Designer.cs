namespace Obneza.Meal
{
    partial class FrmRooseveltInterfaceSet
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

        private void InitializeComponent()
        {
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.ExitButton = new Obneza.Generic.SButtonEx();
            this.OKButton = new Obneza.Generic.SButtonEx();
            this.txtStoreNo = new Obneza.Generic.UserlabeltextboxEx();
            this.txtRooseveltServiceAddress = new Obneza.Generic.UserlabeltextboxEx();
            this.txtRooseveltFunctionName = new Obneza.Generic.UserlabeltextboxEx();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Controls.Add(this.ExitButton);
            this.sPanelEx1.Controls.Add(this.OKButton);
            this.sPanelEx1.Location = new System.Drawing.Point(4, 153);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(327, 32);
            this.sPanelEx1.TabIndex = 12;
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
            // txtStoreNo
            // 
            this.txtStoreNo.AccessibleDescription = "";
            this.txtStoreNo.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtStoreNo.BackColor = System.Drawing.Color.Transparent;
            this.txtStoreNo.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtStoreNo.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtStoreNo.Labeltext = "    店铺号";
            this.txtStoreNo.LableRightvisible = false;
            this.txtStoreNo.Location = new System.Drawing.Point(5, 96);
            this.txtStoreNo.Maxlen = 80;
            this.txtStoreNo.Name = "txtStoreNo";
            this.txtStoreNo.Size = new System.Drawing.Size(315, 22);
            this.txtStoreNo.TabIndex = 13;
            this.txtStoreNo.Textbox = "";
            this.txtStoreNo.Textboxenable = true;
            this.txtStoreNo.Textboxmultiline = false;
            this.txtStoreNo.Textboxpassword = false;
            // 
            // txtRooseveltServiceAddress
            // 
            this.txtRooseveltServiceAddress.AccessibleDescription = "";
            this.txtRooseveltServiceAddress.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtRooseveltServiceAddress.BackColor = System.Drawing.Color.Transparent;
            this.txtRooseveltServiceAddress.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtRooseveltServiceAddress.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtRooseveltServiceAddress.Labeltext = "服务器地址";
            this.txtRooseveltServiceAddress.LableRightvisible = false;
            this.txtRooseveltServiceAddress.Location = new System.Drawing.Point(5, 12);
            this.txtRooseveltServiceAddress.Maxlen = 100;
            this.txtRooseveltServiceAddress.Name = "txtRooseveltServiceAddress";
            this.txtRooseveltServiceAddress.Size = new System.Drawing.Size(315, 22);
            this.txtRooseveltServiceAddress.TabIndex = 13;
            this.txtRooseveltServiceAddress.Textbox = "";
            this.txtRooseveltServiceAddress.Textboxenable = true;
            this.txtRooseveltServiceAddress.Textboxmultiline = false;
            this.txtRooseveltServiceAddress.Textboxpassword = false;
            // 
            // txtRooseveltFunctionName
            // 
            this.txtRooseveltFunctionName.AccessibleDescription = "";
            this.txtRooseveltFunctionName.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.txtRooseveltFunctionName.BackColor = System.Drawing.Color.Transparent;
            this.txtRooseveltFunctionName.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtRooseveltFunctionName.Getfocusbackcolor = System.Drawing.Color.FromArgb(223, 241, 254);
            this.txtRooseveltFunctionName.Labeltext = "  方法名称";
            this.txtRooseveltFunctionName.LableRightvisible = false;
            this.txtRooseveltFunctionName.Location = new System.Drawing.Point(5, 54);
            this.txtRooseveltFunctionName.Maxlen = 20;
            this.txtRooseveltFunctionName.Name = "txtRooseveltFunctionName";
            this.txtRooseveltFunctionName.Size = new System.Drawing.Size(315, 22);
            this.txtRooseveltFunctionName.TabIndex = 13;
            this.txtRooseveltFunctionName.Textbox = "";
            this.txtRooseveltFunctionName.Textboxenable = true;
            this.txtRooseveltFunctionName.Textboxmultiline = false;
            this.txtRooseveltFunctionName.Textboxpassword = false;
            // 
            // FrmRooseveltInterfaceSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(337, 191);
            this.Controls.Add(this.txtRooseveltServiceAddress);
            this.Controls.Add(this.txtRooseveltFunctionName);
            this.Controls.Add(this.txtStoreNo);
            this.Controls.Add(this.sPanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRooseveltInterfaceSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmRooseveltInterfaceSet";
            this.Load += new System.EventHandler(this.FrmRooseveltInterfaceSet_Load);
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel sPanelEx1;
        private Obneza.Generic.SButtonEx ExitButton;
        private Obneza.Generic.SButtonEx OKButton;
        private Obneza.Generic.UserlabeltextboxEx txtStoreNo;
        private Obneza.Generic.UserlabeltextboxEx txtRooseveltServiceAddress;
        private Obneza.Generic.UserlabeltextboxEx txtRooseveltFunctionName;
    }
}
