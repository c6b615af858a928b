namespace Obneza.Meal
{
    partial class FrmElectronicScale
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbErrorMessage = new Obneza.Generic.SLabelEx();
            this.lbFoodUnit = new Obneza.Generic.SLabelEx();
            this.txtListPlate = new Obneza.Generic.UserTextBoxListBoxEx();
            this.ElectronicScalePlateBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtPlateCount = new Obneza.Generic.SLabelEx();
            this.gbPlate = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lbWeight = new Obneza.Generic.SLabelEx();
            this.sLabelEx7 = new Obneza.Generic.SLabelEx();
            this.sLabelEx5 = new Obneza.Generic.SLabelEx();
            this.sLabelEx4 = new Obneza.Generic.SLabelEx();
            this.lbAmount = new Obneza.Generic.SLabelEx();
            this.sLabelEx6 = new Obneza.Generic.SLabelEx();
            this.txtCount = new Obneza.Generic.STextBoxEx();
            this.sLabelEx2 = new Obneza.Generic.SLabelEx();
            this.lbFoodName = new Obneza.Generic.SLabelEx();
            this.lbFoodPrice = new Obneza.Generic.SLabelEx();
            this.sLabelEx3 = new Obneza.Generic.SLabelEx();
            this.sLabelEx1 = new Obneza.Generic.SLabelEx();
            this.btnOK = new Obneza.Generic.SButtonEx();
            this.btnExit = new Obneza.Generic.SButtonEx();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.sLabelEx8 = new Obneza.Generic.SLabelEx();
            this.sLabelEx9 = new Obneza.Generic.SLabelEx();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ElectronicScalePlateBindingSource)).BeginInit();
            this.gbPlate.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbErrorMessage);
            this.groupBox1.Controls.Add(this.lbFoodUnit);
            this.groupBox1.Controls.Add(this.txtListPlate);
            this.groupBox1.Controls.Add(this.txtPlateCount);
            this.groupBox1.Controls.Add(this.gbPlate);
            this.groupBox1.Controls.Add(this.lbWeight);
            this.groupBox1.Controls.Add(this.sLabelEx7);
            this.groupBox1.Controls.Add(this.sLabelEx5);
            this.groupBox1.Controls.Add(this.sLabelEx4);
            this.groupBox1.Controls.Add(this.lbAmount);
            this.groupBox1.Controls.Add(this.sLabelEx6);
            this.groupBox1.Controls.Add(this.txtCount);
            this.groupBox1.Controls.Add(this.sLabelEx2);
            this.groupBox1.Controls.Add(this.lbFoodName);
            this.groupBox1.Controls.Add(this.lbFoodPrice);
            this.groupBox1.Controls.Add(this.sLabelEx3);
            this.groupBox1.Controls.Add(this.sLabelEx1);
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(629, 437);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // lbErrorMessage
            // 
            this.lbErrorMessage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lbErrorMessage.Location = new System.Drawing.Point(424, 30);
            this.lbErrorMessage.Name = "lbErrorMessage";
            this.lbErrorMessage.Size = new System.Drawing.Size(198, 89);
            this.lbErrorMessage.TabIndex = 19;
            this.lbErrorMessage.Text = "  当前菜例规格，不是标准的重量单位，系统默认为千克，请及时修改菜例基本信息。";
            this.lbErrorMessage.Visible = false;
            // 
            // lbFoodUnit
            // 
            this.lbFoodUnit.AutoSize = true;
            this.lbFoodUnit.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbFoodUnit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lbFoodUnit.Location = new System.Drawing.Point(278, 77);
            this.lbFoodUnit.Name = "lbFoodUnit";
            this.lbFoodUnit.Size = new System.Drawing.Size(129, 29);
            this.lbFoodUnit.TabIndex = 18;
            this.lbFoodUnit.Text = "菜例规格";
            // 
            // txtListPlate
            // 
            this.txtListPlate.BindingSourceFilterString = "";
            this.txtListPlate.Datatablesearchbyall = null;
            this.txtListPlate.Datavalidata = false;
            this.txtListPlate.DisplayText = null;
            this.txtListPlate.DisplayTextAllTime = false;
            this.txtListPlate.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtListPlate.Importdatasource = this.ElectronicScalePlateBindingSource;
            this.txtListPlate.Itemcount = 18;
            this.txtListPlate.Location = new System.Drawing.Point(157, 185);
            this.txtListPlate.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtListPlate.Name = "txtListPlate";
            this.txtListPlate.Ontouchscreen = false;
            this.txtListPlate.PlanColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(250)))), ((int)(((byte)(253)))));
            this.txtListPlate.ReturnCol = "Id";
            this.txtListPlate.ReturnstringId = null;
            this.txtListPlate.Searchbyall = false;
            this.txtListPlate.Searchname = "PlateName";
            this.txtListPlate.Searchno = "";
            this.txtListPlate.Searchspell = "";
            this.txtListPlate.ShowList = false;
            this.txtListPlate.Size = new System.Drawing.Size(173, 42);
            this.txtListPlate.TabIndex = 10;
            this.txtListPlate.ValueChanged += new System.EventHandler(this.txtListPlate_ValueChanged);
            // 
            // ElectronicScalePlateBindingSource
            // 
            this.ElectronicScalePlateBindingSource.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.InterfaceDataSet.Meal_ElectronicScalePlateDataTable);
            // 
            // txtPlateCount
            // 
            this.txtPlateCount.AutoSize = true;
            this.txtPlateCount.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPlateCount.ForeColor = System.Drawing.Color.Black;
            this.txtPlateCount.Location = new System.Drawing.Point(473, 191);
            this.txtPlateCount.Name = "txtPlateCount";
            this.txtPlateCount.Size = new System.Drawing.Size(73, 29);
            this.txtPlateCount.TabIndex = 17;
            this.txtPlateCount.Text = "0.00";
            // 
            // gbPlate
            // 
            this.gbPlate.Controls.Add(this.flowLayoutPanel);
            this.gbPlate.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gbPlate.Location = new System.Drawing.Point(22, 246);
            this.gbPlate.Name = "gbPlate";
            this.gbPlate.Size = new System.Drawing.Size(589, 124);
            this.gbPlate.TabIndex = 16;
            this.gbPlate.TabStop = false;
            this.gbPlate.Text = "秤盘类型快捷键";
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(3, 25);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(583, 96);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // lbWeight
            // 
            this.lbWeight.AutoSize = true;
            this.lbWeight.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbWeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lbWeight.Location = new System.Drawing.Point(473, 135);
            this.lbWeight.Name = "lbWeight";
            this.lbWeight.Size = new System.Drawing.Size(73, 29);
            this.lbWeight.TabIndex = 15;
            this.lbWeight.Text = "0.00";
            // 
            // sLabelEx7
            // 
            this.sLabelEx7.AutoSize = true;
            this.sLabelEx7.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx7.Location = new System.Drawing.Point(338, 135);
            this.sLabelEx7.Name = "sLabelEx7";
            this.sLabelEx7.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx7.TabIndex = 14;
            this.sLabelEx7.Text = "菜例净重";
            // 
            // sLabelEx5
            // 
            this.sLabelEx5.AutoSize = true;
            this.sLabelEx5.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx5.Location = new System.Drawing.Point(20, 191);
            this.sLabelEx5.Name = "sLabelEx5";
            this.sLabelEx5.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx5.TabIndex = 13;
            this.sLabelEx5.Text = "秤盘类型";
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.AutoSize = true;
            this.sLabelEx4.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx4.Location = new System.Drawing.Point(338, 191);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx4.TabIndex = 9;
            this.sLabelEx4.Text = "秤盘重量";
            // 
            // lbAmount
            // 
            this.lbAmount.AutoSize = true;
            this.lbAmount.Font = new System.Drawing.Font("宋体", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbAmount.ForeColor = System.Drawing.Color.Red;
            this.lbAmount.Location = new System.Drawing.Point(297, 375);
            this.lbAmount.Name = "lbAmount";
            this.lbAmount.Size = new System.Drawing.Size(216, 48);
            this.lbAmount.TabIndex = 8;
            this.lbAmount.Text = "菜例单价";
            // 
            // sLabelEx6
            // 
            this.sLabelEx6.AutoSize = true;
            this.sLabelEx6.Font = new System.Drawing.Font("宋体", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx6.Location = new System.Drawing.Point(75, 375);
            this.sLabelEx6.Name = "sLabelEx6";
            this.sLabelEx6.Size = new System.Drawing.Size(216, 48);
            this.sLabelEx6.TabIndex = 7;
            this.sLabelEx6.Text = "菜例金额";
            // 
            // txtCount
            // 
            this.txtCount.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.txtCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCount.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtCount.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtCount.Location = new System.Drawing.Point(157, 130);
            this.txtCount.MaxLength = 10;
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(173, 41);
            this.txtCount.TabIndex = 6;
            this.txtCount.Text = "0.00";
            // 
            // sLabelEx2
            // 
            this.sLabelEx2.AutoSize = true;
            this.sLabelEx2.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx2.Location = new System.Drawing.Point(17, 135);
            this.sLabelEx2.Name = "sLabelEx2";
            this.sLabelEx2.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx2.TabIndex = 5;
            this.sLabelEx2.Text = "菜例称重";
            // 
            // lbFoodName
            // 
            this.lbFoodName.AutoSize = true;
            this.lbFoodName.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbFoodName.Location = new System.Drawing.Point(152, 30);
            this.lbFoodName.Name = "lbFoodName";
            this.lbFoodName.Size = new System.Drawing.Size(129, 29);
            this.lbFoodName.TabIndex = 4;
            this.lbFoodName.Text = "菜例名称";
            // 
            // lbFoodPrice
            // 
            this.lbFoodPrice.AutoSize = true;
            this.lbFoodPrice.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbFoodPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lbFoodPrice.Location = new System.Drawing.Point(152, 77);
            this.lbFoodPrice.Name = "lbFoodPrice";
            this.lbFoodPrice.Size = new System.Drawing.Size(129, 29);
            this.lbFoodPrice.TabIndex = 3;
            this.lbFoodPrice.Text = "菜例单价";
            // 
            // sLabelEx3
            // 
            this.sLabelEx3.AutoSize = true;
            this.sLabelEx3.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx3.Location = new System.Drawing.Point(17, 77);
            this.sLabelEx3.Name = "sLabelEx3";
            this.sLabelEx3.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx3.TabIndex = 2;
            this.sLabelEx3.Text = "菜例单价";
            // 
            // sLabelEx1
            // 
            this.sLabelEx1.AutoSize = true;
            this.sLabelEx1.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx1.Location = new System.Drawing.Point(17, 28);
            this.sLabelEx1.Name = "sLabelEx1";
            this.sLabelEx1.Size = new System.Drawing.Size(133, 29);
            this.sLabelEx1.TabIndex = 0;
            this.sLabelEx1.Text = "菜例名称";
            // 
            // btnOK
            // 
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Font = new System.Drawing.Font("宋体", 15.75F);
            this.btnOK.GlowColor = System.Drawing.Color.Empty;
            this.btnOK.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnOK.LeftOrRight = false;
            this.btnOK.Location = new System.Drawing.Point(429, 448);
            this.btnOK.Name = "btnOK";
            this.btnOK.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnOK.PaintImg = false;
            this.btnOK.Selected = false;
            this.btnOK.ShineColor = System.Drawing.Color.Empty;
            this.btnOK.Size = new System.Drawing.Size(96, 38);
            this.btnOK.TabIndex = 1;
            this.btnOK.Tabno1 = null;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnExit
            // 
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.GlowColor = System.Drawing.Color.Empty;
            this.btnExit.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnExit.LeftOrRight = false;
            this.btnExit.Location = new System.Drawing.Point(531, 448);
            this.btnExit.Name = "btnExit";
            this.btnExit.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnExit.PaintImg = false;
            this.btnExit.Selected = false;
            this.btnExit.ShineColor = System.Drawing.Color.Empty;
            this.btnExit.Size = new System.Drawing.Size(99, 38);
            this.btnExit.TabIndex = 2;
            this.btnExit.Tabno1 = null;
            this.btnExit.Text = "取消";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // sLabelEx8
            // 
            this.sLabelEx8.AutoSize = true;
            this.sLabelEx8.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx8.Location = new System.Drawing.Point(12, 452);
            this.sLabelEx8.Name = "sLabelEx8";
            this.sLabelEx8.Size = new System.Drawing.Size(219, 14);
            this.sLabelEx8.TabIndex = 3;
            this.sLabelEx8.Text = "菜例净重=菜例称重 - 秤盘重量";
            // 
            // sLabelEx9
            // 
            this.sLabelEx9.AutoSize = true;
            this.sLabelEx9.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sLabelEx9.Location = new System.Drawing.Point(13, 477);
            this.sLabelEx9.Name = "sLabelEx9";
            this.sLabelEx9.Size = new System.Drawing.Size(219, 14);
            this.sLabelEx9.TabIndex = 4;
            this.sLabelEx9.Text = "菜例金额=菜例单价 * 菜例净重";
            // 
            // FrmElectronicScale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(639, 500);
            this.Controls.Add(this.sLabelEx9);
            this.Controls.Add(this.sLabelEx8);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmElectronicScale";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "电子秤";
            this.Load += new System.EventHandler(this.FrmChengClass_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ElectronicScalePlateBindingSource)).EndInit();
            this.gbPlate.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private Obneza.Generic.SLabelEx lbAmount;
        private Obneza.Generic.SLabelEx sLabelEx6;
        private Obneza.Generic.STextBoxEx txtCount;
        private Obneza.Generic.SLabelEx sLabelEx2;
        private Obneza.Generic.SLabelEx lbFoodName;
        private Obneza.Generic.SLabelEx lbFoodPrice;
        private Obneza.Generic.SLabelEx sLabelEx3;
        private Obneza.Generic.SLabelEx sLabelEx1;
        private Obneza.Generic.SButtonEx btnOK;
        private Obneza.Generic.SButtonEx btnExit;
        private System.Windows.Forms.Timer timer1;
        private Obneza.Generic.UserTextBoxListBoxEx txtListPlate;
        private Obneza.Generic.SLabelEx sLabelEx4;
        private System.Windows.Forms.BindingSource ElectronicScalePlateBindingSource;
        private Obneza.Generic.SLabelEx sLabelEx5;
        private Obneza.Generic.SLabelEx lbWeight;
        private Obneza.Generic.SLabelEx sLabelEx7;
        private System.Windows.Forms.GroupBox gbPlate;
        private Obneza.Generic.SLabelEx txtPlateCount;
        private Obneza.Generic.SLabelEx sLabelEx8;
        private Obneza.Generic.SLabelEx sLabelEx9;
        private Obneza.Generic.SLabelEx lbFoodUnit;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private Obneza.Generic.SLabelEx lbErrorMessage;
    }
}
