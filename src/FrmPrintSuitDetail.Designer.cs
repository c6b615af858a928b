using AxgrproLib;

namespace Obneza.Meal
{
    partial class frmPrintSuitDetail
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrintSuitDetail));
            this.userPanelSetColor1 = new System.Windows.Forms.Panel();
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.rbA42 = new Obneza.Generic.SRadioButtonEx();
            this.rbA4 = new Obneza.Generic.SRadioButtonEx();
            this.rb120 = new Obneza.Generic.SRadioButtonEx();
            this.rb76 = new Obneza.Generic.SRadioButtonEx();
            this.rb58 = new Obneza.Generic.SRadioButtonEx();
            this.axGRPrintSuit = new AxgrproLib.AxGRPrintViewer();
            this.userPanelSetColor1.SuspendLayout();
            this.sGroupBoxEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axGRPrintSuit)).BeginInit();
            this.SuspendLayout();
            // 
            // rvPrint
            // 
            this.rvPrint.Dock = System.Windows.Forms.DockStyle.None;
            this.rvPrint.LocalReport.ReportPath = "C:\\Program Files\\Microsoft Visual Studio 9.0\\Common7\\IDE\\";
            this.rvPrint.Location = new System.Drawing.Point(0, 509);
            this.rvPrint.ServerReport.ReportPath = "/TalvozoReports/";
            this.rvPrint.ServerReport.ReportServerUrl = new System.Uri("http://report-server.example/ReportServer", System.UriKind.Absolute);
            this.rvPrint.Size = new System.Drawing.Size(178, 164);
            this.rvPrint.Visible = false;
            // 
            // userPanelSetColor1
            // 
            this.userPanelSetColor1.BackColor = System.Drawing.Color.Transparent;
            this.userPanelSetColor1.Controls.Add(this.sGroupBoxEx1);
            this.userPanelSetColor1.Dock = System.Windows.Forms.DockStyle.Top;
            this.userPanelSetColor1.Location = new System.Drawing.Point(0, 0);
            this.userPanelSetColor1.Name = "userPanelSetColor1";
            this.userPanelSetColor1.Size = new System.Drawing.Size(878, 69);
            this.userPanelSetColor1.TabIndex = 1;
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.Controls.Add(this.rbA42);
            this.sGroupBoxEx1.Controls.Add(this.rbA4);
            this.sGroupBoxEx1.Controls.Add(this.rb120);
            this.sGroupBoxEx1.Controls.Add(this.rb76);
            this.sGroupBoxEx1.Controls.Add(this.rb58);
            this.sGroupBoxEx1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sGroupBoxEx1.Location = new System.Drawing.Point(11, 6);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(520, 57);
            this.sGroupBoxEx1.TabIndex = 0;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "纸张大小";
            // 
            // rbA42
            // 
            this.rbA42.AutoSize = true;
            this.rbA42.BackColor = System.Drawing.Color.Transparent;
            this.rbA42.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbA42.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbA42.Location = new System.Drawing.Point(418, 21);
            this.rbA42.Name = "rbA42";
            this.rbA42.Size = new System.Drawing.Size(90, 24);
            this.rbA42.TabIndex = 4;
            this.rbA42.TabStop = true;
            this.rbA42.Text = "A4纵向";
            this.rbA42.UseVisualStyleBackColor = true;
            this.rbA42.CheckedChanged += new System.EventHandler(this.rbA42_CheckedChanged);
            // 
            // rbA4
            // 
            this.rbA4.AutoSize = true;
            this.rbA4.BackColor = System.Drawing.Color.Transparent;
            this.rbA4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbA4.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbA4.Location = new System.Drawing.Point(335, 21);
            this.rbA4.Name = "rbA4";
            this.rbA4.Size = new System.Drawing.Size(48, 24);
            this.rbA4.TabIndex = 3;
            this.rbA4.TabStop = true;
            this.rbA4.Text = "A4";
            this.rbA4.UseVisualStyleBackColor = true;
            this.rbA4.CheckedChanged += new System.EventHandler(this.rbA4_CheckedChanged);
            // 
            // rb120
            // 
            this.rb120.AutoSize = true;
            this.rb120.BackColor = System.Drawing.Color.Transparent;
            this.rb120.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb120.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rb120.Location = new System.Drawing.Point(220, 21);
            this.rb120.Name = "rb120";
            this.rb120.Size = new System.Drawing.Size(59, 24);
            this.rb120.TabIndex = 2;
            this.rb120.TabStop = true;
            this.rb120.Text = "120";
            this.rb120.UseVisualStyleBackColor = true;
            this.rb120.CheckedChanged += new System.EventHandler(this.rb120_CheckedChanged);
            // 
            // rb76
            // 
            this.rb76.AutoSize = true;
            this.rb76.BackColor = System.Drawing.Color.Transparent;
            this.rb76.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb76.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rb76.Location = new System.Drawing.Point(119, 21);
            this.rb76.Name = "rb76";
            this.rb76.Size = new System.Drawing.Size(48, 24);
            this.rb76.TabIndex = 1;
            this.rb76.TabStop = true;
            this.rb76.Text = "76";
            this.rb76.UseVisualStyleBackColor = true;
            this.rb76.CheckedChanged += new System.EventHandler(this.rb76_CheckedChanged);
            // 
            // rb58
            // 
            this.rb58.AutoSize = true;
            this.rb58.BackColor = System.Drawing.Color.Transparent;
            this.rb58.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rb58.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rb58.Location = new System.Drawing.Point(24, 21);
            this.rb58.Name = "rb58";
            this.rb58.Size = new System.Drawing.Size(48, 24);
            this.rb58.TabIndex = 0;
            this.rb58.TabStop = true;
            this.rb58.Text = "58";
            this.rb58.UseVisualStyleBackColor = true;
            this.rb58.CheckedChanged += new System.EventHandler(this.rb58_CheckedChanged);
            // 
            // axGRPrintSuit
            // 
            this.axGRPrintSuit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axGRPrintSuit.Enabled = true;
            this.axGRPrintSuit.Location = new System.Drawing.Point(0, 69);
            this.axGRPrintSuit.Name = "axGRPrintSuit";
            this.axGRPrintSuit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axGRPrintSuit.OcxState")));
            this.axGRPrintSuit.Size = new System.Drawing.Size(878, 604);
            this.axGRPrintSuit.TabIndex = 9;
            // 
            // frmPrintSuitDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(878, 673);
            this.Controls.Add(this.axGRPrintSuit);
            this.Controls.Add(this.userPanelSetColor1);
            this.Name = "frmPrintSuitDetail";
            this.Text = "打印套餐明细";
            this.Load += new System.EventHandler(this.frmPrintSuitDetail_Load);
            this.Controls.SetChildIndex(this.userPanelSetColor1, 0);
            this.Controls.SetChildIndex(this.rvPrint, 0);
            this.Controls.SetChildIndex(this.axGRPrintSuit, 0);
            this.userPanelSetColor1.ResumeLayout(false);
            this.sGroupBoxEx1.ResumeLayout(false);
            this.sGroupBoxEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axGRPrintSuit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel userPanelSetColor1;
        private System.Windows.Forms.GroupBox sGroupBoxEx1;
        private Obneza.Generic.SRadioButtonEx rb76;
        private Obneza.Generic.SRadioButtonEx rb58;
        private Obneza.Generic.SRadioButtonEx rbA4;
        private Obneza.Generic.SRadioButtonEx rb120;
        private AxGRPrintViewer axGRPrintSuit;
        private Obneza.Generic.SRadioButtonEx rbA42;
    }
}
