/*
 * Loads meal-related settings from MealEnvironment into this page's checkboxes and text boxes on
 * Load, and writes them back in saveSettings. Percentages are stored as fractions and shown as
 * whole numbers (stored × 100, saved ÷ 100). The two profit-rate boxes are checked against each
 * other when they lose focus. Refuse and the mRefusedLimits field, which both validating handlers
 * share, keep a refusal message from repeating for the same pair of values. For the App production
 * type, three groups are hidden and their flags forced off before any save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Meal;
using Obneza.Common;
using Obneza;


namespace Obneza.Meal
{
	/// <summary>
	/// The base page supplies pButtons, btnOk, btnCancel and the base saveSettings used below.
	/// </summary>
	public class TabPageMealSettings2 : TabPageSettingsBase
	{
		#region 初始化定义
		//必需变量定义

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private Obneza.Generic.SCheckBoxEx cbxIsControlSuitProfitRate;
        private System.Windows.Forms.GroupBox groupBox2;
        private Obneza.Generic.SCheckBoxEx cbxIsControlTatolPrice;
        private Obneza.Generic.UserlabeltextboxEx txtSuitProfitRateLimit;
        private Obneza.Generic.UserlabeltextboxEx txtSuitProfitRateLowerLimit;
        private Obneza.Generic.UserlabeltextboxEx txtTotalPriceRange;
        /// <summary>
        /// The profit-rate limits (lower/upper) refused last, whose message was shown; null once they pass.
        /// </summary>
        private string mRefusedLimits;
        private Obneza.Generic.SLabelEx sLabelEx1;
        private Obneza.Generic.SLabelEx sLabelEx2;
        private Obneza.Generic.SLabelEx sLabelEx3;
        private Obneza.Generic.SLabelEx sLabelEx4;
        private System.Windows.Forms.GroupBox groupBox4;
        private Obneza.Generic.SCheckBoxEx cbUseFJ;
        private Obneza.Generic.SCheckBoxEx cbUseZD;
        private Obneza.Generic.SCheckBoxEx cbUseFW;
        private System.Windows.Forms.GroupBox groupBox3;
        private Obneza.Generic.SCheckBoxEx cbxControlDailyBusinessReport;
        private System.Windows.Forms.GroupBox sGroupBoxEx1;
        private Obneza.Generic.SCheckBoxEx cbLowerPayByDiscount;
        private Obneza.Generic.SCheckBoxEx cbChangeTableRemainConsume;
        private Obneza.Generic.SCheckBoxEx cbLowerPayByOffer;

		#endregion 初始化定义

		#region 自动生成的代码

		/// <summary>
		/// Releases the designer's component container only on explicit disposal, then lets the
		/// base page release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Designer layout. Each of the three percent boxes has Maxlen 3, so they take at most
        /// three characters (up to "999"). The validating and CheckedChanged handlers below are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sLabelEx4 = new Obneza.Generic.SLabelEx();
            this.sLabelEx2 = new Obneza.Generic.SLabelEx();
            this.sLabelEx1 = new Obneza.Generic.SLabelEx();
            this.txtSuitProfitRateLimit = new Obneza.Generic.UserlabeltextboxEx();
            this.txtSuitProfitRateLowerLimit = new Obneza.Generic.UserlabeltextboxEx();
            this.cbxIsControlSuitProfitRate = new Obneza.Generic.SCheckBoxEx();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sLabelEx3 = new Obneza.Generic.SLabelEx();
            this.txtTotalPriceRange = new Obneza.Generic.UserlabeltextboxEx();
            this.cbxIsControlTatolPrice = new Obneza.Generic.SCheckBoxEx();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbUseZD = new Obneza.Generic.SCheckBoxEx();
            this.cbUseFW = new Obneza.Generic.SCheckBoxEx();
            this.cbUseFJ = new Obneza.Generic.SCheckBoxEx();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxControlDailyBusinessReport = new Obneza.Generic.SCheckBoxEx();
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.cbLowerPayByOffer = new Obneza.Generic.SCheckBoxEx();
            this.cbLowerPayByDiscount = new Obneza.Generic.SCheckBoxEx();
            this.cbChangeTableRemainConsume = new Obneza.Generic.SCheckBoxEx();
            this.pButtons.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.sGroupBoxEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pButtons
            // 
            this.pButtons.BackColor = System.Drawing.Color.Transparent;
            this.pButtons.Location = new System.Drawing.Point(0, 445);
            this.pButtons.Size = new System.Drawing.Size(461, 35);
            this.pButtons.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(381, 5);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(301, 5);
            this.btnOk.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.sLabelEx4);
            this.groupBox1.Controls.Add(this.sLabelEx2);
            this.groupBox1.Controls.Add(this.sLabelEx1);
            this.groupBox1.Controls.Add(this.txtSuitProfitRateLimit);
            this.groupBox1.Controls.Add(this.txtSuitProfitRateLowerLimit);
            this.groupBox1.Controls.Add(this.cbxIsControlSuitProfitRate);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(444, 82);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "套餐利润率控制";
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.AutoSize = true;
            this.sLabelEx4.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx4.ForeColor = System.Drawing.Color.Red;
            this.sLabelEx4.Location = new System.Drawing.Point(16, 61);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(161, 12);
            this.sLabelEx4.TabIndex = 5;
            this.sLabelEx4.Text = "提示：需要先设置菜例成本卡";
            // 
            // sLabelEx2
            // 
            this.sLabelEx2.AutoSize = true;
            this.sLabelEx2.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx2.Location = new System.Drawing.Point(264, 34);
            this.sLabelEx2.Name = "sLabelEx2";
            this.sLabelEx2.Size = new System.Drawing.Size(11, 12);
            this.sLabelEx2.TabIndex = 4;
            this.sLabelEx2.Text = "%";
            // 
            // sLabelEx1
            // 
            this.sLabelEx1.AutoSize = true;
            this.sLabelEx1.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx1.Location = new System.Drawing.Point(417, 34);
            this.sLabelEx1.Name = "sLabelEx1";
            this.sLabelEx1.Size = new System.Drawing.Size(11, 12);
            this.sLabelEx1.TabIndex = 3;
            this.sLabelEx1.Text = "%";
            // 
            // txtSuitProfitRateLimit
            // 
            this.txtSuitProfitRateLimit.AccessibleDescription = "";
            this.txtSuitProfitRateLimit.BackColor = System.Drawing.Color.Transparent;
            this.txtSuitProfitRateLimit.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtSuitProfitRateLimit.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtSuitProfitRateLimit.Labeltext = "利润率上限";
            this.txtSuitProfitRateLimit.LableRightvisible = false;
            this.txtSuitProfitRateLimit.Location = new System.Drawing.Point(137, 30);
            this.txtSuitProfitRateLimit.Maxlen = 3;
            this.txtSuitProfitRateLimit.Name = "txtSuitProfitRateLimit";
            this.txtSuitProfitRateLimit.Size = new System.Drawing.Size(124, 22);
            this.txtSuitProfitRateLimit.TabIndex = 1;
            this.txtSuitProfitRateLimit.Textbox = "";
            this.txtSuitProfitRateLimit.Textboxenable = true;
            this.txtSuitProfitRateLimit.Textboxmultiline = false;
            this.txtSuitProfitRateLimit.Textboxpassword = false;
            this.txtSuitProfitRateLimit.Validating += new System.ComponentModel.CancelEventHandler(this.txtSuitProfitRateLimit_Validating);
            // 
            // txtSuitProfitRateLowerLimit
            // 
            this.txtSuitProfitRateLowerLimit.AccessibleDescription = "";
            this.txtSuitProfitRateLowerLimit.BackColor = System.Drawing.Color.Transparent;
            this.txtSuitProfitRateLowerLimit.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtSuitProfitRateLowerLimit.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtSuitProfitRateLowerLimit.Labeltext = "利润率下限";
            this.txtSuitProfitRateLowerLimit.LableRightvisible = false;
            this.txtSuitProfitRateLowerLimit.Location = new System.Drawing.Point(289, 30);
            this.txtSuitProfitRateLowerLimit.Maxlen = 3;
            this.txtSuitProfitRateLowerLimit.Name = "txtSuitProfitRateLowerLimit";
            this.txtSuitProfitRateLowerLimit.Size = new System.Drawing.Size(124, 22);
            this.txtSuitProfitRateLowerLimit.TabIndex = 2;
            this.txtSuitProfitRateLowerLimit.Textbox = "";
            this.txtSuitProfitRateLowerLimit.Textboxenable = true;
            this.txtSuitProfitRateLowerLimit.Textboxmultiline = false;
            this.txtSuitProfitRateLowerLimit.Textboxpassword = false;
            this.txtSuitProfitRateLowerLimit.Validating += new System.ComponentModel.CancelEventHandler(this.txtSuitProfitRateLowerLimit_Validating);
            // 
            // cbxIsControlSuitProfitRate
            // 
            this.cbxIsControlSuitProfitRate.AutoSize = true;
            this.cbxIsControlSuitProfitRate.BackColor = System.Drawing.Color.Transparent;
            this.cbxIsControlSuitProfitRate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxIsControlSuitProfitRate.Location = new System.Drawing.Point(16, 28);
            this.cbxIsControlSuitProfitRate.Name = "cbxIsControlSuitProfitRate";
            this.cbxIsControlSuitProfitRate.Size = new System.Drawing.Size(105, 16);
            this.cbxIsControlSuitProfitRate.TabIndex = 0;
            this.cbxIsControlSuitProfitRate.Text = "套餐利润率控制";
            this.cbxIsControlSuitProfitRate.UseVisualStyleBackColor = false;
            this.cbxIsControlSuitProfitRate.CheckedChanged += new System.EventHandler(this.cbxIsControlSuitProfitRate_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.sLabelEx3);
            this.groupBox2.Controls.Add(this.txtTotalPriceRange);
            this.groupBox2.Controls.Add(this.cbxIsControlTatolPrice);
            this.groupBox2.Location = new System.Drawing.Point(12, 100);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(444, 68);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "套餐价格控制";
            // 
            // sLabelEx3
            // 
            this.sLabelEx3.AutoSize = true;
            this.sLabelEx3.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx3.Location = new System.Drawing.Point(416, 35);
            this.sLabelEx3.Name = "sLabelEx3";
            this.sLabelEx3.Size = new System.Drawing.Size(11, 12);
            this.sLabelEx3.TabIndex = 4;
            this.sLabelEx3.Text = "%";
            // 
            // txtTotalPriceRange
            // 
            this.txtTotalPriceRange.AccessibleDescription = "";
            this.txtTotalPriceRange.BackColor = System.Drawing.Color.Transparent;
            this.txtTotalPriceRange.Forecolor = System.Drawing.SystemColors.ControlText;
            this.txtTotalPriceRange.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtTotalPriceRange.Labeltext = "套餐总价浮动范围";
            this.txtTotalPriceRange.LableRightvisible = false;
            this.txtTotalPriceRange.Location = new System.Drawing.Point(137, 30);
            this.txtTotalPriceRange.Maxlen = 3;
            this.txtTotalPriceRange.Name = "txtTotalPriceRange";
            this.txtTotalPriceRange.Size = new System.Drawing.Size(276, 22);
            this.txtTotalPriceRange.TabIndex = 4;
            this.txtTotalPriceRange.Textbox = "";
            this.txtTotalPriceRange.Textboxenable = true;
            this.txtTotalPriceRange.Textboxmultiline = false;
            this.txtTotalPriceRange.Textboxpassword = false;
            this.txtTotalPriceRange.Validating += new System.ComponentModel.CancelEventHandler(this.txtTotalPriceRange_Validating);
            // 
            // cbxIsControlTatolPrice
            // 
            this.cbxIsControlTatolPrice.AutoSize = true;
            this.cbxIsControlTatolPrice.BackColor = System.Drawing.Color.Transparent;
            this.cbxIsControlTatolPrice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxIsControlTatolPrice.Location = new System.Drawing.Point(16, 28);
            this.cbxIsControlTatolPrice.Name = "cbxIsControlTatolPrice";
            this.cbxIsControlTatolPrice.Size = new System.Drawing.Size(93, 16);
            this.cbxIsControlTatolPrice.TabIndex = 3;
            this.cbxIsControlTatolPrice.Text = "套餐价格控制";
            this.cbxIsControlTatolPrice.UseVisualStyleBackColor = false;
            this.cbxIsControlTatolPrice.CheckedChanged += new System.EventHandler(this.cbxIsControlTatolPrice_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.Controls.Add(this.cbUseZD);
            this.groupBox4.Controls.Add(this.cbUseFW);
            this.groupBox4.Controls.Add(this.cbUseFJ);
            this.groupBox4.Location = new System.Drawing.Point(12, 174);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(444, 60);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "附加费用";
            // 
            // cbUseZD
            // 
            this.cbUseZD.AutoSize = true;
            this.cbUseZD.BackColor = System.Drawing.Color.Transparent;
            this.cbUseZD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseZD.Location = new System.Drawing.Point(282, 27);
            this.cbUseZD.Name = "cbUseZD";
            this.cbUseZD.Size = new System.Drawing.Size(93, 16);
            this.cbUseZD.TabIndex = 2;
            this.cbUseZD.Text = "使用最低消费";
            this.cbUseZD.UseVisualStyleBackColor = false;
            // 
            // cbUseFW
            // 
            this.cbUseFW.AutoSize = true;
            this.cbUseFW.BackColor = System.Drawing.Color.Transparent;
            this.cbUseFW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseFW.Location = new System.Drawing.Point(137, 27);
            this.cbUseFW.Name = "cbUseFW";
            this.cbUseFW.Size = new System.Drawing.Size(81, 16);
            this.cbUseFW.TabIndex = 1;
            this.cbUseFW.Text = "使用服务费";
            this.cbUseFW.UseVisualStyleBackColor = false;
            // 
            // cbUseFJ
            // 
            this.cbUseFJ.AutoSize = true;
            this.cbUseFJ.BackColor = System.Drawing.Color.Transparent;
            this.cbUseFJ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseFJ.Location = new System.Drawing.Point(16, 27);
            this.cbUseFJ.Name = "cbUseFJ";
            this.cbUseFJ.Size = new System.Drawing.Size(81, 16);
            this.cbUseFJ.TabIndex = 0;
            this.cbUseFJ.Text = "使用房间费";
            this.cbUseFJ.UseVisualStyleBackColor = false;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.cbxControlDailyBusinessReport);
            this.groupBox3.Location = new System.Drawing.Point(12, 304);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(444, 52);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "前台收银报表控制";
            // 
            // cbxControlDailyBusinessReport
            // 
            this.cbxControlDailyBusinessReport.AutoSize = true;
            this.cbxControlDailyBusinessReport.BackColor = System.Drawing.Color.Transparent;
            this.cbxControlDailyBusinessReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxControlDailyBusinessReport.Location = new System.Drawing.Point(16, 24);
            this.cbxControlDailyBusinessReport.Name = "cbxControlDailyBusinessReport";
            this.cbxControlDailyBusinessReport.Size = new System.Drawing.Size(153, 16);
            this.cbxControlDailyBusinessReport.TabIndex = 3;
            this.cbxControlDailyBusinessReport.Text = "按收银台查看日营业报表";
            this.cbxControlDailyBusinessReport.UseVisualStyleBackColor = false;
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.cbLowerPayByOffer);
            this.sGroupBoxEx1.Controls.Add(this.cbLowerPayByDiscount);
            this.sGroupBoxEx1.Controls.Add(this.cbChangeTableRemainConsume);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(12, 242);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(444, 55);
            this.sGroupBoxEx1.TabIndex = 3;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "费用设置";
            // 
            // cbLowerPayByOffer
            // 
            this.cbLowerPayByOffer.AutoSize = true;
            this.cbLowerPayByOffer.BackColor = System.Drawing.Color.Transparent;
            this.cbLowerPayByOffer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbLowerPayByOffer.Location = new System.Drawing.Point(137, 25);
            this.cbLowerPayByOffer.Name = "cbLowerPayByOffer";
            this.cbLowerPayByOffer.Size = new System.Drawing.Size(129, 16);
            this.cbLowerPayByOffer.TabIndex = 1;
            this.cbLowerPayByOffer.Text = "分时段计算最低消费";
            this.cbLowerPayByOffer.UseVisualStyleBackColor = false;
            // 
            // cbLowerPayByDiscount
            // 
            this.cbLowerPayByDiscount.AutoSize = true;
            this.cbLowerPayByDiscount.BackColor = System.Drawing.Color.Transparent;
            this.cbLowerPayByDiscount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbLowerPayByDiscount.Location = new System.Drawing.Point(282, 25);
            this.cbLowerPayByDiscount.Name = "cbLowerPayByDiscount";
            this.cbLowerPayByDiscount.Size = new System.Drawing.Size(153, 16);
            this.cbLowerPayByDiscount.TabIndex = 2;
            this.cbLowerPayByDiscount.Text = "最低消费按折后金额计算";
            this.cbLowerPayByDiscount.UseVisualStyleBackColor = false;
            // 
            // cbChangeTableRemainConsume
            // 
            this.cbChangeTableRemainConsume.AutoSize = true;
            this.cbChangeTableRemainConsume.BackColor = System.Drawing.Color.Transparent;
            this.cbChangeTableRemainConsume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbChangeTableRemainConsume.Location = new System.Drawing.Point(16, 25);
            this.cbChangeTableRemainConsume.Name = "cbChangeTableRemainConsume";
            this.cbChangeTableRemainConsume.Size = new System.Drawing.Size(93, 16);
            this.cbChangeTableRemainConsume.TabIndex = 0;
            this.cbChangeTableRemainConsume.Text = "转台保留费用";
            this.cbChangeTableRemainConsume.UseVisualStyleBackColor = false;
            // 
            // TabPageMealSettings2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(461, 480);
            this.Controls.Add(this.sGroupBoxEx1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TabPageMealSettings2";
            this.Load += new System.EventHandler(this.TabPageMealSettings2_Load);
            this.Controls.SetChildIndex(this.pButtons, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.sGroupBoxEx1, 0);
            this.pButtons.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.sGroupBoxEx1.ResumeLayout(false);
            this.sGroupBoxEx1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion 自动生成的代码

        #region 窗体加载
        public TabPageMealSettings2()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // InitializeComponent must run first, because the colouring and numeral setup below
            // act on the controls it creates.
            ColorPlan.SetFrmColor(this);

            //金额配置
            NumeralTextBox.Numeralization(this.txtSuitProfitRateLowerLimit.textBox1);
            // Numeralization is applied to each composite box's inner textBox1, not to the
            // composite control itself.
            NumeralTextBox.Numeralization(this.txtSuitProfitRateLimit.textBox1);
            NumeralTextBox.Numeralization(this.txtTotalPriceRange.textBox1);
        }

        private void TabPageMealSettings2_Load(object sender, EventArgs e)
        {
            this.cbxIsControlSuitProfitRate.Checked = MealEnvironment.IsControlSuitProfitRate;
            this.cbxIsControlTatolPrice.Checked = MealEnvironment.IsControlTatolPrice;
            // A stored fraction is shown as a whole percent, e.g. 0.25 × 100 = 25 is formatted as
            // "25".
            this.txtSuitProfitRateLowerLimit.Textbox = (MealEnvironment.SuitProfitRateLowerLimit * 100).ToString("0");
            this.txtSuitProfitRateLimit.Textbox = (MealEnvironment.SuitProfitRateLimit * 100).ToString("0");
            this.txtTotalPriceRange.Textbox = (MealEnvironment.TotalPriceRange * 100).ToString("0");

            // This is set explicitly because CheckedChanged does not fire when Checked stays at
            // its initial false, which would leave the boxes enabled.
            this.txtSuitProfitRateLowerLimit.Enabled = this.cbxIsControlSuitProfitRate.Checked;
            this.txtSuitProfitRateLimit.Enabled = this.cbxIsControlSuitProfitRate.Checked;
            this.txtTotalPriceRange.Enabled = this.cbxIsControlTatolPrice.Checked;
            this.cbxIsControlSuitProfitRate.Select();

            //是否按收银台查看日营业报表
            cbxControlDailyBusinessReport.Checked = MealEnvironment.ControlDailyBusinessReport;

            this.cbUseFJ.Checked = MealEnvironment.IsUseFJ;
            this.cbUseFW.Checked = MealEnvironment.IsUseFw;
            this.cbUseZD.Checked = MealEnvironment.IsUseZD;

            //费用设置加载：是否转台保留费用
            this.cbChangeTableRemainConsume.Checked = MealEnvironment.IsChangeTableRemainConsume;
            //最低消费是否根据时段计算
            this.cbLowerPayByOffer.Checked = MealEnvironment.IsLowerPayByOffer;
            //最低消费是否按折后金额计算
            this.cbLowerPayByDiscount.Checked = MealEnvironment.IsLowerPayByDiscount;


            //App
            if (HsHotelEnvironment.ProductionType == EnumProductionType.App)
            {
                // In App mode groupBox3 moves up into the first group's place. The cleared flags
                // fire CheckedChanged, which disables the limit boxes, so a later save stores
                // false for all of them.
                this.groupBox1.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox4.Visible = false;
                this.groupBox3.Location = this.groupBox1.Location;
                this.cbxIsControlSuitProfitRate.Checked = false;
                this.cbxIsControlTatolPrice.Checked = false;

                this.cbUseFJ.Checked = false;
                this.cbUseFW.Checked = false;
                this.cbUseZD.Checked = false;
            }
        }
        #endregion 窗体加载

        #region 保存
        /// <summary>
        /// The base save runs first, then each value is written in order. Text that
        /// Convert.ToDecimal cannot parse, such as an empty string, throws. Assignments made before
        /// the failing one stay applied, and the rest are skipped.
        /// </summary>
        public override void saveSettings(object sender, EventArgs e)
        {
            base.saveSettings(sender, e);

            try
            {
                //利润率利润率控制
                MealEnvironment.IsControlSuitProfitRate = this.cbxIsControlSuitProfitRate.Checked;
                //对总价进行控制
                MealEnvironment.IsControlTatolPrice = this.cbxIsControlTatolPrice.Checked;
                //利润率的下限
                MealEnvironment.SuitProfitRateLowerLimit = Convert.ToDecimal(this.txtSuitProfitRateLowerLimit.Textbox) / 100;
                //利润率的上限
                MealEnvironment.SuitProfitRateLimit = Convert.ToDecimal(this.txtSuitProfitRateLimit.Textbox) / 100;
                //总价浮动范围
                MealEnvironment.TotalPriceRange = Convert.ToDecimal(this.txtTotalPriceRange.Textbox) / 100;

                //附加费用设置
                MealEnvironment.IsUseFJ = this.cbUseFJ.Checked;
                MealEnvironment.IsUseFw = this.cbUseFW.Checked;
                MealEnvironment.IsUseZD = this.cbUseZD.Checked;

                //是否按折后金额计算最低消费
                MealEnvironment.IsLowerPayByDiscount = this.cbLowerPayByDiscount.Checked;
                //是否按时段计算最低消费
                MealEnvironment.IsLowerPayByOffer = this.cbLowerPayByOffer.Checked;

                //是否转台保留费用
                MealEnvironment.IsChangeTableRemainConsume = this.cbChangeTableRemainConsume.Checked;

                //是否按收银台查看日营业报表
                MealEnvironment.ControlDailyBusinessReport = cbxControlDailyBusinessReport.Checked;
            }
            catch (Exception ex)
            {
                // An exception whose message contains the concurrency text gets a short message.
                // Any other exception has its own message appended.
                if (ex.Message.Contains("违反并发性"))
                {
                    HshotelMessage.CheckInformationMessage("保存失败，出现并发。");
                }
                else
                {
                    HshotelMessage.CheckInformationMessage("保存失败，" + ex.Message);
                }
            }
        }
        #endregion 保存

        #region 退出
        /// <summary>
        /// Cancel closes the page without writing anything back.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion 退出

        /// <summary>
        /// Both profit-rate boxes follow the single profit-rate checkbox.
        /// </summary>
        private void cbxIsControlSuitProfitRate_CheckedChanged(object sender, EventArgs e)
        {
            this.txtSuitProfitRateLowerLimit.Enabled = this.cbxIsControlSuitProfitRate.Checked;
            this.txtSuitProfitRateLimit.Enabled = this.cbxIsControlSuitProfitRate.Checked;
        }

        /// <summary>
        /// The total price range box follows its own checkbox.
        /// </summary>
        private void cbxIsControlTatolPrice_CheckedChanged(object sender, EventArgs e)
        {
            this.txtTotalPriceRange.Enabled = this.cbxIsControlTatolPrice.Checked;
        }

        #region 输入合法性判断
        /// <summary>
        /// 输入合法性判断
        /// </summary>
        private void txtSuitProfitRateLowerLimit_Validating(object sender, CancelEventArgs e)
        {
            // An empty box becomes "0" so the Convert.ToDecimal calls below can parse it.
            if (this.txtSuitProfitRateLowerLimit.Textbox.Length == 0)
            {
                this.txtSuitProfitRateLowerLimit.Textbox = "0";
            }

            // The lower limit is checked against the upper box's current text first. With lower
            // "100" and upper "100" this check passes, and the next one refuses it.
            if (Convert.ToDecimal(this.txtSuitProfitRateLowerLimit.Textbox) > Convert.ToDecimal(this.txtSuitProfitRateLimit.Textbox))
            {
                e.Cancel = Refuse("利润率下限不能大于利润率上限", this.txtSuitProfitRateLowerLimit);
            }
            else if (Convert.ToDecimal(this.txtSuitProfitRateLowerLimit.Textbox) >= 100)
            {
                // The lower limit must stay below 100, while the upper limit may equal 100.
                e.Cancel = Refuse("利润率下限不能大于或者等于100%", this.txtSuitProfitRateLowerLimit);
            }
            else
            {
                // A passing value clears the last refused pair, so the same pair is announced
                // again if it is refused later.
                mRefusedLimits = null;
            }
        }

        private void txtSuitProfitRateLimit_Validating(object sender, CancelEventArgs e)
        {
            // Empty text becomes "0" before parsing, as in the lower-limit handler.
            if (this.txtSuitProfitRateLimit.Textbox.Length == 0)
            {
                this.txtSuitProfitRateLimit.Textbox = "0";
            }

            // The same ordering rule as the lower handler, e.g. lower 30 and upper 20 is refused
            // here with the upper-limit wording.
            if (Convert.ToDecimal(this.txtSuitProfitRateLowerLimit.Textbox) > Convert.ToDecimal(this.txtSuitProfitRateLimit.Textbox))
            {
                e.Cancel = Refuse("利润率上限不能小于利润率下限", this.txtSuitProfitRateLimit);
            }
            else if (Convert.ToDecimal(this.txtSuitProfitRateLimit.Textbox) > 100)
            {
                // An upper limit of 100 passes, while 101 up to 999 is refused.
                e.Cancel = Refuse("利润率上限不能大于100%", this.txtSuitProfitRateLimit);
            }
            else
            {
                mRefusedLimits = null;
            }
        }

        /// <summary>
        /// Refuses the limits, each time; the message, and the focus given to the box, only once
        /// for the same limits. Under Mono the settings window's activation after the message,
        /// and the focus move to the box, validate the boxes again: showing the message each time
        /// would repeat it without end.
        /// </summary>
        private bool Refuse(string message, Control box)
        {
            // The key joins both box texts, e.g. "30/20". A refusal from either handler for the
            // same pair therefore shows its message only once.
            string limits = this.txtSuitProfitRateLowerLimit.Textbox + "/" + this.txtSuitProfitRateLimit.Textbox;
            if (limits != mRefusedLimits)
            {
                mRefusedLimits = limits;
                HshotelMessage.CheckInformationMessage(message);
                box.Select();
            }
            // It always returns true, so the caller sets e.Cancel and the box keeps focus even
            // when the message is suppressed.
            return true;
        }

        /// <summary>
        /// Only empty text is replaced with "0". The total price range gets no range check here.
        /// </summary>
        private void txtTotalPriceRange_Validating(object sender, CancelEventArgs e)
        {
            if (this.txtTotalPriceRange.Textbox.Length == 0)
            {
                this.txtTotalPriceRange.Textbox = "0";
            }

        }
        #endregion

    }
}
