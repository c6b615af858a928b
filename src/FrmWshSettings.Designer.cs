namespace Obneza.Meal
	{
		partial class FrmWshSettings
		{
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components = null;
			private System.Windows.Forms.GroupBox groupBox1;
			private Obneza.Generic.SButtonEx btnSettingExit;
			private Obneza.Generic.SButtonEx btnSettingSave;
			private System.Windows.Forms.TextBox txtShopId;
			private System.Windows.Forms.Label label3;
			private System.Windows.Forms.TextBox txtAppKey;
			private System.Windows.Forms.Label label2;
			private System.Windows.Forms.TextBox txtAppId;
			private System.Windows.Forms.Label label1;
			private Obneza.Generic.SButtonEx btnCeshi;

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			#region Windows Form Designer generated code

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.groupBox1 = new System.Windows.Forms.GroupBox();
				this.txtShopId = new System.Windows.Forms.TextBox();
				this.label3 = new System.Windows.Forms.Label();
				this.txtAppKey = new System.Windows.Forms.TextBox();
				this.label2 = new System.Windows.Forms.Label();
				this.txtAppId = new System.Windows.Forms.TextBox();
				this.label1 = new System.Windows.Forms.Label();
				this.btnSettingExit = new Obneza.Generic.SButtonEx();
				this.btnSettingSave = new Obneza.Generic.SButtonEx();
				this.btnCeshi = new Obneza.Generic.SButtonEx();
				this.groupBox1.SuspendLayout();
				this.SuspendLayout();
				// 
				// groupBox1
				// 
				this.groupBox1.BackColor = System.Drawing.Color.Transparent;
				this.groupBox1.Controls.Add(this.txtShopId);
				this.groupBox1.Controls.Add(this.label3);
				this.groupBox1.Controls.Add(this.txtAppKey);
				this.groupBox1.Controls.Add(this.label2);
				this.groupBox1.Controls.Add(this.txtAppId);
				this.groupBox1.Controls.Add(this.label1);
				this.groupBox1.Location = new System.Drawing.Point(10, 6);
				this.groupBox1.Name = "groupBox1";
				this.groupBox1.Size = new System.Drawing.Size(327, 159);
				this.groupBox1.TabIndex = 0;
				this.groupBox1.TabStop = false;
				// 
				// txtShopId
				// 
				this.txtShopId.Location = new System.Drawing.Point(67, 114);
				this.txtShopId.MaxLength = 50;
				this.txtShopId.Name = "txtShopId";
				this.txtShopId.Size = new System.Drawing.Size(245, 21);
				this.txtShopId.TabIndex = 2;
				// 
				// label3
				// 
				this.label3.AutoSize = true;
				this.label3.BackColor = System.Drawing.Color.Transparent;
				this.label3.Location = new System.Drawing.Point(20, 117);
				this.label3.Name = "label3";
				this.label3.Size = new System.Drawing.Size(41, 12);
				this.label3.TabIndex = 3;
				this.label3.Text = "ShopId";
				// 
				// txtAppKey
				// 
				this.txtAppKey.Location = new System.Drawing.Point(67, 69);
				this.txtAppKey.MaxLength = 50;
				this.txtAppKey.Name = "txtAppKey";
				this.txtAppKey.Size = new System.Drawing.Size(245, 21);
				this.txtAppKey.TabIndex = 1;
				// 
				// label2
				// 
				this.label2.AutoSize = true;
				this.label2.BackColor = System.Drawing.Color.Transparent;
				this.label2.Location = new System.Drawing.Point(20, 72);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(41, 12);
				this.label2.TabIndex = 5;
				this.label2.Text = "AppKey";
				// 
				// txtAppId
				// 
				this.txtAppId.Location = new System.Drawing.Point(67, 28);
				this.txtAppId.MaxLength = 50;
				this.txtAppId.Name = "txtAppId";
				this.txtAppId.Size = new System.Drawing.Size(245, 21);
				this.txtAppId.TabIndex = 0;
				// 
				// label1
				// 
				this.label1.AutoSize = true;
				this.label1.BackColor = System.Drawing.Color.Transparent;
				this.label1.Location = new System.Drawing.Point(20, 31);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(35, 12);
				this.label1.TabIndex = 4;
				this.label1.Text = "AppId";
				// 
				// btnSettingExit
				// 
				this.btnSettingExit.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnSettingExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.btnSettingExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
				this.btnSettingExit.ForeColor = System.Drawing.Color.Black;
				this.btnSettingExit.GlowColor = System.Drawing.Color.Empty;
				this.btnSettingExit.InnerBorderColor = System.Drawing.Color.Empty;
				this.btnSettingExit.LeftOrRight = false;
				this.btnSettingExit.Location = new System.Drawing.Point(262, 182);
				this.btnSettingExit.Name = "btnSettingExit";
				this.btnSettingExit.OuterBorderColor = System.Drawing.Color.Empty;
				this.btnSettingExit.PaintImg = false;
				this.btnSettingExit.Selected = false;
				this.btnSettingExit.ShineColor = System.Drawing.Color.Empty;
				this.btnSettingExit.Size = new System.Drawing.Size(75, 23);
				this.btnSettingExit.TabIndex = 58;
				this.btnSettingExit.Tabno1 = "1";
				this.btnSettingExit.Text = "取消(Esc)";
				this.btnSettingExit.UseVisualStyleBackColor = false;
				this.btnSettingExit.Click += new System.EventHandler(this.btnSettingExit_Click);
				// 
				// btnSettingSave
				// 
				this.btnSettingSave.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnSettingSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
				this.btnSettingSave.ForeColor = System.Drawing.Color.Black;
				this.btnSettingSave.GlowColor = System.Drawing.Color.Empty;
				this.btnSettingSave.InnerBorderColor = System.Drawing.Color.Empty;
				this.btnSettingSave.LeftOrRight = false;
				this.btnSettingSave.Location = new System.Drawing.Point(184, 182);
				this.btnSettingSave.Name = "btnSettingSave";
				this.btnSettingSave.OuterBorderColor = System.Drawing.Color.Empty;
				this.btnSettingSave.PaintImg = false;
				this.btnSettingSave.Selected = false;
				this.btnSettingSave.ShineColor = System.Drawing.Color.Empty;
				this.btnSettingSave.Size = new System.Drawing.Size(75, 23);
				this.btnSettingSave.TabIndex = 57;
				this.btnSettingSave.Tabno1 = "2";
				this.btnSettingSave.Text = "保存(&O)";
				this.btnSettingSave.UseVisualStyleBackColor = false;
				this.btnSettingSave.Click += new System.EventHandler(this.btnSettingSave_Click);
				// 
				// btnCeshi
				// 
				this.btnCeshi.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnCeshi.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
				this.btnCeshi.ForeColor = System.Drawing.Color.Black;
				this.btnCeshi.GlowColor = System.Drawing.Color.Empty;
				this.btnCeshi.InnerBorderColor = System.Drawing.Color.Empty;
				this.btnCeshi.LeftOrRight = false;
				this.btnCeshi.Location = new System.Drawing.Point(12, 182);
				this.btnCeshi.Name = "btnCeshi";
				this.btnCeshi.OuterBorderColor = System.Drawing.Color.Empty;
				this.btnCeshi.PaintImg = false;
				this.btnCeshi.Selected = false;
				this.btnCeshi.ShineColor = System.Drawing.Color.Empty;
				this.btnCeshi.Size = new System.Drawing.Size(75, 23);
				this.btnCeshi.TabIndex = 59;
				this.btnCeshi.Tabno1 = "2";
				this.btnCeshi.Text = "测试";
				this.btnCeshi.UseVisualStyleBackColor = false;
				this.btnCeshi.Click += new System.EventHandler(this.btnCeshi_Click);
				// 
				// FrmWshSettings
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (234)))), ((int) (((byte) (242)))), ((int) (((byte) (253)))));
				this.ClientSize = new System.Drawing.Size(349, 213);
				this.Controls.Add(this.btnCeshi);
				this.Controls.Add(this.btnSettingExit);
				this.Controls.Add(this.btnSettingSave);
				this.Controls.Add(this.groupBox1);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.KeyPreview = true;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "FrmWshSettings";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = "微生活设置";
				this.Load += new System.EventHandler(this.FrmWshSettings_Load);
				this.groupBox1.ResumeLayout(false);
				this.groupBox1.PerformLayout();
				this.ResumeLayout(false);

			}

			#endregion
		}
	}
