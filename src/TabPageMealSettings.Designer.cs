namespace Obneza.Meal
{
    partial class TabPageMealSettings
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sLabelEx3 = new Obneza.Generic.SLabelEx();
            this.lbBillNoModel = new Obneza.Generic.SLabelEx();
            this.cbxSerialNoCount = new Obneza.Generic.SComboBoxEx();
            this.sLabelEx4 = new Obneza.Generic.SLabelEx();
            this.cbIsContainBarNo = new Obneza.Generic.SCheckBoxEx();
            this.cbxDateFormat = new Obneza.Generic.SComboBoxEx();
            this.sLabelEx5 = new Obneza.Generic.SLabelEx();
            this.gbsequence = new System.Windows.Forms.GroupBox();
            this.cbSerialNoReturnCount = new Obneza.Generic.SComboBoxEx();
            this.rbSerialNoDate = new Obneza.Generic.SRadioButtonEx();
            this.rbSerialNoHour = new Obneza.Generic.SRadioButtonEx();
            this.sLabelEx2 = new Obneza.Generic.SLabelEx();
            this.sLabelEx1 = new Obneza.Generic.SLabelEx();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbUseScoreExchangeFood = new Obneza.Generic.SCheckBoxEx();
            this.cbAskPrintBill = new Obneza.Generic.SCheckBoxEx();
            this.cbIsUseClubPrice = new Obneza.Generic.SCheckBoxEx();
            this.cbPartPayPrint = new Obneza.Generic.SCheckBoxEx();
            this.cbConsignmentNotInsertSCM = new Obneza.Generic.SCheckBoxEx();
            this.cbxShowOwnDrinks = new Obneza.Generic.SCheckBoxEx();
            this.cbxSubmitByMyself = new Obneza.Generic.SCheckBoxEx();
            this.cbUsingMuiltPrices = new Obneza.Generic.SCheckBoxEx();
            this.cbSelectWaiterForOpenTable = new Obneza.Generic.SCheckBoxEx();
            this.cbClearTableAfterPay = new Obneza.Generic.SCheckBoxEx();
            this.cbSavePrePayBill = new Obneza.Generic.SCheckBoxEx();
            this.cbPrintBillWhenPay = new Obneza.Generic.SCheckBoxEx();
            this.cbPayAfterSubmit = new Obneza.Generic.SCheckBoxEx();
            this.gbOddment = new System.Windows.Forms.GroupBox();
            this.rbRemaind = new Obneza.Generic.SRadioButtonEx();
            this.rbCarry = new Obneza.Generic.SRadioButtonEx();
            this.rbRound = new Obneza.Generic.SRadioButtonEx();
            this.rbTruncate = new Obneza.Generic.SRadioButtonEx();
            this.cbIsUseOpenTableDeposit = new Obneza.Generic.SCheckBoxEx();
            this.sGroupBoxEx1 = new System.Windows.Forms.GroupBox();
            this.sLabelEx6 = new Obneza.Generic.SLabelEx();
            this.tbScores = new Obneza.Generic.STextBoxEx();
            this.cbUseScoreCompensate = new Obneza.Generic.SCheckBoxEx();
            this.pButtons.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbsequence.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbOddment.SuspendLayout();
            this.sGroupBoxEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pButtons
            // 
            this.pButtons.BackColor = System.Drawing.Color.Transparent;
            this.pButtons.Controls.Add(this.cbIsUseOpenTableDeposit);
            this.pButtons.Location = new System.Drawing.Point(0, 445);
            this.pButtons.Size = new System.Drawing.Size(471, 35);
            this.pButtons.TabIndex = 4;
            this.pButtons.Controls.SetChildIndex(this.cbIsUseOpenTableDeposit, 0);
            this.pButtons.Controls.SetChildIndex(this.btnOk, 0);
            this.pButtons.Controls.SetChildIndex(this.btnCancel, 0);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(391, 5);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(311, 5);
            this.btnOk.Click += new System.EventHandler(this.saveSettings);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.sLabelEx3);
            this.groupBox2.Controls.Add(this.lbBillNoModel);
            this.groupBox2.Controls.Add(this.cbxSerialNoCount);
            this.groupBox2.Controls.Add(this.sLabelEx4);
            this.groupBox2.Controls.Add(this.cbIsContainBarNo);
            this.groupBox2.Controls.Add(this.cbxDateFormat);
            this.groupBox2.Controls.Add(this.sLabelEx5);
            this.groupBox2.Location = new System.Drawing.Point(11, 356);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(455, 84);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "结账单序号生成规则";
            // 
            // sLabelEx3
            // 
            this.sLabelEx3.AutoSize = true;
            this.sLabelEx3.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx3.ForeColor = System.Drawing.Color.Red;
            this.sLabelEx3.Location = new System.Drawing.Point(241, 67);
            this.sLabelEx3.Name = "sLabelEx3";
            this.sLabelEx3.Size = new System.Drawing.Size(161, 12);
            this.sLabelEx3.TabIndex = 5;
            this.sLabelEx3.Text = "对已有单据的月份，下月生效";
            // 
            // lbBillNoModel
            // 
            this.lbBillNoModel.AutoSize = true;
            this.lbBillNoModel.BackColor = System.Drawing.Color.Transparent;
            this.lbBillNoModel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lbBillNoModel.Location = new System.Drawing.Point(241, 48);
            this.lbBillNoModel.Name = "lbBillNoModel";
            this.lbBillNoModel.Size = new System.Drawing.Size(77, 12);
            this.lbBillNoModel.TabIndex = 4;
            this.lbBillNoModel.Text = "201005010001";
            // 
            // cbxSerialNoCount
            // 
            this.cbxSerialNoCount.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxSerialNoCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSerialNoCount.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxSerialNoCount.FormattingEnabled = true;
            this.cbxSerialNoCount.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxSerialNoCount.Items.AddRange(new object[] {
            "3",
            "4",
            "5",
            "6"});
            this.cbxSerialNoCount.Location = new System.Drawing.Point(104, 45);
            this.cbxSerialNoCount.Name = "cbxSerialNoCount";
            this.cbxSerialNoCount.Size = new System.Drawing.Size(121, 20);
            this.cbxSerialNoCount.TabIndex = 3;
            this.cbxSerialNoCount.SelectedIndexChanged += new System.EventHandler(this.cbxSerialNoCount_SelectedIndexChanged);
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.AutoSize = true;
            this.sLabelEx4.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx4.Location = new System.Drawing.Point(23, 45);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(65, 12);
            this.sLabelEx4.TabIndex = 2;
            this.sLabelEx4.Text = "流水号位数";
            // 
            // cbIsContainBarNo
            // 
            this.cbIsContainBarNo.AutoSize = true;
            this.cbIsContainBarNo.BackColor = System.Drawing.Color.Transparent;
            this.cbIsContainBarNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbIsContainBarNo.Location = new System.Drawing.Point(243, 20);
            this.cbIsContainBarNo.Name = "cbIsContainBarNo";
            this.cbIsContainBarNo.Size = new System.Drawing.Size(105, 16);
            this.cbIsContainBarNo.TabIndex = 1;
            this.cbIsContainBarNo.Text = "包含收银台序号";
            this.cbIsContainBarNo.UseVisualStyleBackColor = false;
            this.cbIsContainBarNo.CheckedChanged += new System.EventHandler(this.cbIsContainBarNo_CheckedChanged);
            // 
            // cbxDateFormat
            // 
            this.cbxDateFormat.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDateFormat.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxDateFormat.FormattingEnabled = true;
            this.cbxDateFormat.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxDateFormat.Location = new System.Drawing.Point(104, 17);
            this.cbxDateFormat.Name = "cbxDateFormat";
            this.cbxDateFormat.Size = new System.Drawing.Size(121, 20);
            this.cbxDateFormat.TabIndex = 0;
            this.cbxDateFormat.SelectedIndexChanged += new System.EventHandler(this.cbxDateFormat_SelectedIndexChanged);
            // 
            // sLabelEx5
            // 
            this.sLabelEx5.AutoSize = true;
            this.sLabelEx5.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx5.Location = new System.Drawing.Point(23, 17);
            this.sLabelEx5.Name = "sLabelEx5";
            this.sLabelEx5.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx5.TabIndex = 0;
            this.sLabelEx5.Text = "日期格式";
            // 
            // gbsequence
            // 
            this.gbsequence.BackColor = System.Drawing.Color.Transparent;
            this.gbsequence.Controls.Add(this.cbSerialNoReturnCount);
            this.gbsequence.Controls.Add(this.rbSerialNoDate);
            this.gbsequence.Controls.Add(this.rbSerialNoHour);
            this.gbsequence.Controls.Add(this.sLabelEx2);
            this.gbsequence.Controls.Add(this.sLabelEx1);
            this.gbsequence.Location = new System.Drawing.Point(11, 49);
            this.gbsequence.Name = "gbsequence";
            this.gbsequence.Size = new System.Drawing.Size(455, 66);
            this.gbsequence.TabIndex = 1;
            this.gbsequence.TabStop = false;
            this.gbsequence.Text = "结账单厨房单据流水号";
            // 
            // cbSerialNoReturnCount
            // 
            this.cbSerialNoReturnCount.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbSerialNoReturnCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSerialNoReturnCount.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbSerialNoReturnCount.FormattingEnabled = true;
            this.cbSerialNoReturnCount.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbSerialNoReturnCount.Items.AddRange(new object[] {
            "2",
            "3",
            "4"});
            this.cbSerialNoReturnCount.Location = new System.Drawing.Point(104, 17);
            this.cbSerialNoReturnCount.Name = "cbSerialNoReturnCount";
            this.cbSerialNoReturnCount.Size = new System.Drawing.Size(121, 20);
            this.cbSerialNoReturnCount.TabIndex = 0;
            // 
            // rbSerialNoDate
            // 
            this.rbSerialNoDate.AutoSize = true;
            this.rbSerialNoDate.BackColor = System.Drawing.Color.Transparent;
            this.rbSerialNoDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbSerialNoDate.Location = new System.Drawing.Point(310, 43);
            this.rbSerialNoDate.Name = "rbSerialNoDate";
            this.rbSerialNoDate.Size = new System.Drawing.Size(82, 16);
            this.rbSerialNoDate.TabIndex = 2;
            this.rbSerialNoDate.TabStop = true;
            this.rbSerialNoDate.Text = "当日内循环";
            this.rbSerialNoDate.UseVisualStyleBackColor = false;
            // 
            // rbSerialNoHour
            // 
            this.rbSerialNoHour.AutoSize = true;
            this.rbSerialNoHour.BackColor = System.Drawing.Color.Transparent;
            this.rbSerialNoHour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbSerialNoHour.Location = new System.Drawing.Point(104, 43);
            this.rbSerialNoHour.Name = "rbSerialNoHour";
            this.rbSerialNoHour.Size = new System.Drawing.Size(130, 16);
            this.rbSerialNoHour.TabIndex = 1;
            this.rbSerialNoHour.TabStop = true;
            this.rbSerialNoHour.Text = "当前营业时段内循环";
            this.rbSerialNoHour.UseVisualStyleBackColor = false;
            // 
            // sLabelEx2
            // 
            this.sLabelEx2.AutoSize = true;
            this.sLabelEx2.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx2.Location = new System.Drawing.Point(23, 45);
            this.sLabelEx2.Name = "sLabelEx2";
            this.sLabelEx2.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx2.TabIndex = 1;
            this.sLabelEx2.Text = "循环方式";
            // 
            // sLabelEx1
            // 
            this.sLabelEx1.AutoSize = true;
            this.sLabelEx1.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx1.Location = new System.Drawing.Point(23, 17);
            this.sLabelEx1.Name = "sLabelEx1";
            this.sLabelEx1.Size = new System.Drawing.Size(29, 12);
            this.sLabelEx1.TabIndex = 0;
            this.sLabelEx1.Text = "位数";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.cbUseScoreExchangeFood);
            this.groupBox1.Controls.Add(this.cbAskPrintBill);
            this.groupBox1.Controls.Add(this.cbIsUseClubPrice);
            this.groupBox1.Controls.Add(this.cbPartPayPrint);
            this.groupBox1.Controls.Add(this.cbConsignmentNotInsertSCM);
            this.groupBox1.Controls.Add(this.cbxShowOwnDrinks);
            this.groupBox1.Controls.Add(this.cbxSubmitByMyself);
            this.groupBox1.Controls.Add(this.cbUsingMuiltPrices);
            this.groupBox1.Controls.Add(this.cbSelectWaiterForOpenTable);
            this.groupBox1.Controls.Add(this.cbClearTableAfterPay);
            this.groupBox1.Controls.Add(this.cbSavePrePayBill);
            this.groupBox1.Controls.Add(this.cbPrintBillWhenPay);
            this.groupBox1.Controls.Add(this.cbPayAfterSubmit);
            this.groupBox1.Location = new System.Drawing.Point(11, 120);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(455, 175);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "其他设置";
            // 
            // cbUseScoreExchangeFood
            // 
            this.cbUseScoreExchangeFood.AutoSize = true;
            this.cbUseScoreExchangeFood.BackColor = System.Drawing.Color.Transparent;
            this.cbUseScoreExchangeFood.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseScoreExchangeFood.Location = new System.Drawing.Point(207, 41);
            this.cbUseScoreExchangeFood.Name = "cbUseScoreExchangeFood";
            this.cbUseScoreExchangeFood.Size = new System.Drawing.Size(129, 16);
            this.cbUseScoreExchangeFood.TabIndex = 14;
            this.cbUseScoreExchangeFood.Text = "会员卡积分兑换菜例";
            this.cbUseScoreExchangeFood.UseVisualStyleBackColor = false;
            // 
            // cbAskPrintBill
            // 
            this.cbAskPrintBill.AutoSize = true;
            this.cbAskPrintBill.BackColor = System.Drawing.Color.Transparent;
            this.cbAskPrintBill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbAskPrintBill.Location = new System.Drawing.Point(25, 85);
            this.cbAskPrintBill.Name = "cbAskPrintBill";
            this.cbAskPrintBill.Size = new System.Drawing.Size(165, 16);
            this.cbAskPrintBill.TabIndex = 13;
            this.cbAskPrintBill.Text = "结账时询问是否打印结账单";
            this.cbAskPrintBill.UseVisualStyleBackColor = false;
            // 
            // cbIsUseClubPrice
            // 
            this.cbIsUseClubPrice.AutoSize = true;
            this.cbIsUseClubPrice.BackColor = System.Drawing.Color.Transparent;
            this.cbIsUseClubPrice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbIsUseClubPrice.Location = new System.Drawing.Point(207, 128);
            this.cbIsUseClubPrice.Name = "cbIsUseClubPrice";
            this.cbIsUseClubPrice.Size = new System.Drawing.Size(81, 16);
            this.cbIsUseClubPrice.TabIndex = 11;
            this.cbIsUseClubPrice.Text = "使用会员价";
            this.cbIsUseClubPrice.UseVisualStyleBackColor = false;
            // 
            // cbPartPayPrint
            // 
            this.cbPartPayPrint.AutoSize = true;
            this.cbPartPayPrint.BackColor = System.Drawing.Color.Transparent;
            this.cbPartPayPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPartPayPrint.Location = new System.Drawing.Point(25, 107);
            this.cbPartPayPrint.Name = "cbPartPayPrint";
            this.cbPartPayPrint.Size = new System.Drawing.Size(105, 16);
            this.cbPartPayPrint.TabIndex = 10;
            this.cbPartPayPrint.Text = "收款打印消费单";
            this.cbPartPayPrint.UseVisualStyleBackColor = false;
            // 
            // cbConsignmentNotInsertSCM
            // 
            this.cbConsignmentNotInsertSCM.AutoSize = true;
            this.cbConsignmentNotInsertSCM.BackColor = System.Drawing.Color.Transparent;
            this.cbConsignmentNotInsertSCM.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbConsignmentNotInsertSCM.Location = new System.Drawing.Point(25, 153);
            this.cbConsignmentNotInsertSCM.Name = "cbConsignmentNotInsertSCM";
            this.cbConsignmentNotInsertSCM.Size = new System.Drawing.Size(225, 16);
            this.cbConsignmentNotInsertSCM.TabIndex = 1;
            this.cbConsignmentNotInsertSCM.Text = "菜例设为商品时不向仓库增加对应物品";
            this.cbConsignmentNotInsertSCM.UseVisualStyleBackColor = false;
            // 
            // cbxShowOwnDrinks
            // 
            this.cbxShowOwnDrinks.AutoSize = true;
            this.cbxShowOwnDrinks.BackColor = System.Drawing.Color.Transparent;
            this.cbxShowOwnDrinks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShowOwnDrinks.Location = new System.Drawing.Point(207, 106);
            this.cbxShowOwnDrinks.Name = "cbxShowOwnDrinks";
            this.cbxShowOwnDrinks.Size = new System.Drawing.Size(117, 16);
            this.cbxShowOwnDrinks.TabIndex = 8;
            this.cbxShowOwnDrinks.Text = "显示是否自带酒水";
            this.cbxShowOwnDrinks.UseVisualStyleBackColor = false;
            // 
            // cbxSubmitByMyself
            // 
            this.cbxSubmitByMyself.AutoSize = true;
            this.cbxSubmitByMyself.BackColor = System.Drawing.Color.Transparent;
            this.cbxSubmitByMyself.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSubmitByMyself.Location = new System.Drawing.Point(25, 129);
            this.cbxSubmitByMyself.Name = "cbxSubmitByMyself";
            this.cbxSubmitByMyself.Size = new System.Drawing.Size(129, 16);
            this.cbxSubmitByMyself.TabIndex = 9;
            this.cbxSubmitByMyself.Text = "只对自己点的菜落单";
            this.cbxSubmitByMyself.UseVisualStyleBackColor = false;
            // 
            // cbUsingMuiltPrices
            // 
            this.cbUsingMuiltPrices.AutoSize = true;
            this.cbUsingMuiltPrices.BackColor = System.Drawing.Color.Transparent;
            this.cbUsingMuiltPrices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUsingMuiltPrices.Location = new System.Drawing.Point(25, 19);
            this.cbUsingMuiltPrices.Name = "cbUsingMuiltPrices";
            this.cbUsingMuiltPrices.Size = new System.Drawing.Size(129, 16);
            this.cbUsingMuiltPrices.TabIndex = 0;
            this.cbUsingMuiltPrices.Text = "允许菜例使用多单价";
            this.cbUsingMuiltPrices.UseVisualStyleBackColor = false;
            // 
            // cbSelectWaiterForOpenTable
            // 
            this.cbSelectWaiterForOpenTable.AutoSize = true;
            this.cbSelectWaiterForOpenTable.BackColor = System.Drawing.Color.Transparent;
            this.cbSelectWaiterForOpenTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbSelectWaiterForOpenTable.Location = new System.Drawing.Point(25, 41);
            this.cbSelectWaiterForOpenTable.Name = "cbSelectWaiterForOpenTable";
            this.cbSelectWaiterForOpenTable.Size = new System.Drawing.Size(105, 16);
            this.cbSelectWaiterForOpenTable.TabIndex = 2;
            this.cbSelectWaiterForOpenTable.Text = "开台录入服务员";
            this.cbSelectWaiterForOpenTable.UseVisualStyleBackColor = false;
            // 
            // cbClearTableAfterPay
            // 
            this.cbClearTableAfterPay.AutoSize = true;
            this.cbClearTableAfterPay.BackColor = System.Drawing.Color.Transparent;
            this.cbClearTableAfterPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbClearTableAfterPay.Location = new System.Drawing.Point(207, 85);
            this.cbClearTableAfterPay.Name = "cbClearTableAfterPay";
            this.cbClearTableAfterPay.Size = new System.Drawing.Size(105, 16);
            this.cbClearTableAfterPay.TabIndex = 7;
            this.cbClearTableAfterPay.Text = "结账后自动清台";
            this.cbClearTableAfterPay.UseVisualStyleBackColor = false;
            // 
            // cbSavePrePayBill
            // 
            this.cbSavePrePayBill.AutoSize = true;
            this.cbSavePrePayBill.BackColor = System.Drawing.Color.Transparent;
            this.cbSavePrePayBill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbSavePrePayBill.Location = new System.Drawing.Point(207, 19);
            this.cbSavePrePayBill.Name = "cbSavePrePayBill";
            this.cbSavePrePayBill.Size = new System.Drawing.Size(153, 16);
            this.cbSavePrePayBill.TabIndex = 3;
            this.cbSavePrePayBill.Text = "结账界面保留预结账信息";
            this.cbSavePrePayBill.UseVisualStyleBackColor = false;
            this.cbSavePrePayBill.CheckedChanged += new System.EventHandler(this.cbSavePrePayBill_CheckedChanged);
            // 
            // cbPrintBillWhenPay
            // 
            this.cbPrintBillWhenPay.AutoSize = true;
            this.cbPrintBillWhenPay.BackColor = System.Drawing.Color.Transparent;
            this.cbPrintBillWhenPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPrintBillWhenPay.Location = new System.Drawing.Point(207, 63);
            this.cbPrintBillWhenPay.Name = "cbPrintBillWhenPay";
            this.cbPrintBillWhenPay.Size = new System.Drawing.Size(129, 16);
            this.cbPrintBillWhenPay.TabIndex = 5;
            this.cbPrintBillWhenPay.Text = "结账同时打印结账单";
            this.cbPrintBillWhenPay.UseVisualStyleBackColor = false;
            this.cbPrintBillWhenPay.CheckedChanged += new System.EventHandler(this.cbPrintBillWhenPay_CheckedChanged);
            // 
            // cbPayAfterSubmit
            // 
            this.cbPayAfterSubmit.AutoSize = true;
            this.cbPayAfterSubmit.BackColor = System.Drawing.Color.Transparent;
            this.cbPayAfterSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbPayAfterSubmit.Location = new System.Drawing.Point(25, 63);
            this.cbPayAfterSubmit.Name = "cbPayAfterSubmit";
            this.cbPayAfterSubmit.Size = new System.Drawing.Size(129, 16);
            this.cbPayAfterSubmit.TabIndex = 4;
            this.cbPayAfterSubmit.Text = "菜例未落单允许结账";
            this.cbPayAfterSubmit.UseVisualStyleBackColor = false;
            // 
            // gbOddment
            // 
            this.gbOddment.BackColor = System.Drawing.Color.Transparent;
            this.gbOddment.Controls.Add(this.rbRemaind);
            this.gbOddment.Controls.Add(this.rbCarry);
            this.gbOddment.Controls.Add(this.rbRound);
            this.gbOddment.Controls.Add(this.rbTruncate);
            this.gbOddment.Location = new System.Drawing.Point(11, 4);
            this.gbOddment.Name = "gbOddment";
            this.gbOddment.Size = new System.Drawing.Size(455, 40);
            this.gbOddment.TabIndex = 0;
            this.gbOddment.TabStop = false;
            this.gbOddment.Text = "抹零";
            // 
            // rbRemaind
            // 
            this.rbRemaind.AutoSize = true;
            this.rbRemaind.BackColor = System.Drawing.Color.Transparent;
            this.rbRemaind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbRemaind.Location = new System.Drawing.Point(310, 16);
            this.rbRemaind.Name = "rbRemaind";
            this.rbRemaind.Size = new System.Drawing.Size(82, 16);
            this.rbRemaind.TabIndex = 3;
            this.rbRemaind.TabStop = true;
            this.rbRemaind.Text = "不处理零头";
            this.rbRemaind.UseVisualStyleBackColor = false;
            // 
            // rbCarry
            // 
            this.rbCarry.AutoSize = true;
            this.rbCarry.BackColor = System.Drawing.Color.Transparent;
            this.rbCarry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbCarry.Location = new System.Drawing.Point(207, 16);
            this.rbCarry.Name = "rbCarry";
            this.rbCarry.Size = new System.Drawing.Size(70, 16);
            this.rbCarry.TabIndex = 2;
            this.rbCarry.TabStop = true;
            this.rbCarry.Text = "零头进位";
            this.rbCarry.UseVisualStyleBackColor = false;
            // 
            // rbRound
            // 
            this.rbRound.AutoSize = true;
            this.rbRound.BackColor = System.Drawing.Color.Transparent;
            this.rbRound.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbRound.Location = new System.Drawing.Point(104, 16);
            this.rbRound.Name = "rbRound";
            this.rbRound.Size = new System.Drawing.Size(70, 16);
            this.rbRound.TabIndex = 1;
            this.rbRound.TabStop = true;
            this.rbRound.Text = "四舍五入";
            this.rbRound.UseVisualStyleBackColor = false;
            // 
            // rbTruncate
            // 
            this.rbTruncate.AutoSize = true;
            this.rbTruncate.BackColor = System.Drawing.Color.Transparent;
            this.rbTruncate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbTruncate.Location = new System.Drawing.Point(25, 16);
            this.rbTruncate.Name = "rbTruncate";
            this.rbTruncate.Size = new System.Drawing.Size(46, 16);
            this.rbTruncate.TabIndex = 0;
            this.rbTruncate.TabStop = true;
            this.rbTruncate.Text = "抹零";
            this.rbTruncate.UseVisualStyleBackColor = false;
            // 
            // cbIsUseOpenTableDeposit
            // 
            this.cbIsUseOpenTableDeposit.AutoSize = true;
            this.cbIsUseOpenTableDeposit.BackColor = System.Drawing.Color.Transparent;
            this.cbIsUseOpenTableDeposit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbIsUseOpenTableDeposit.Location = new System.Drawing.Point(36, 12);
            this.cbIsUseOpenTableDeposit.Name = "cbIsUseOpenTableDeposit";
            this.cbIsUseOpenTableDeposit.Size = new System.Drawing.Size(129, 16);
            this.cbIsUseOpenTableDeposit.TabIndex = 6;
            this.cbIsUseOpenTableDeposit.Text = "使用开台交订金功能";
            this.cbIsUseOpenTableDeposit.UseVisualStyleBackColor = false;
            this.cbIsUseOpenTableDeposit.Visible = false;
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.sLabelEx6);
            this.sGroupBoxEx1.Controls.Add(this.tbScores);
            this.sGroupBoxEx1.Controls.Add(this.cbUseScoreCompensate);
            this.sGroupBoxEx1.Location = new System.Drawing.Point(11, 300);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new System.Drawing.Size(455, 50);
            this.sGroupBoxEx1.TabIndex = 5;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "会员卡积分抵扣结账金额";
            // 
            // sLabelEx6
            // 
            this.sLabelEx6.AutoSize = true;
            this.sLabelEx6.BackColor = System.Drawing.Color.Transparent;
            this.sLabelEx6.Location = new System.Drawing.Point(265, 25);
            this.sLabelEx6.Name = "sLabelEx6";
            this.sLabelEx6.Size = new System.Drawing.Size(83, 12);
            this.sLabelEx6.TabIndex = 2;
            this.sLabelEx6.Text = "积分抵扣1元钱";
            // 
            // tbScores
            // 
            this.tbScores.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.tbScores.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbScores.Enabled = false;
            this.tbScores.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.tbScores.Location = new System.Drawing.Point(207, 21);
            this.tbScores.MaxLength = 5;
            this.tbScores.Name = "tbScores";
            this.tbScores.Size = new System.Drawing.Size(54, 21);
            this.tbScores.TabIndex = 1;
            // 
            // cbUseScoreCompensate
            // 
            this.cbUseScoreCompensate.AutoSize = true;
            this.cbUseScoreCompensate.BackColor = System.Drawing.Color.Transparent;
            this.cbUseScoreCompensate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbUseScoreCompensate.Location = new System.Drawing.Point(25, 24);
            this.cbUseScoreCompensate.Name = "cbUseScoreCompensate";
            this.cbUseScoreCompensate.Size = new System.Drawing.Size(153, 16);
            this.cbUseScoreCompensate.TabIndex = 0;
            this.cbUseScoreCompensate.Text = "会员卡积分抵扣结账金额";
            this.cbUseScoreCompensate.UseVisualStyleBackColor = false;
            this.cbUseScoreCompensate.CheckedChanged += new System.EventHandler(this.cbUseScoreCompensate_CheckedChanged);
            // 
            // TabPageMealSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(471, 480);
            this.Controls.Add(this.sGroupBoxEx1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbsequence);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbOddment);
            this.KeyPreview = true;
            this.Name = "TabPageMealSettings";
            this.Load += new System.EventHandler(this.TabPageMealSettings_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TabPageMealSettings_KeyDown);
            this.Controls.SetChildIndex(this.pButtons, 0);
            this.Controls.SetChildIndex(this.gbOddment, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.gbsequence, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.sGroupBoxEx1, 0);
            this.pButtons.ResumeLayout(false);
            this.pButtons.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbsequence.ResumeLayout(false);
            this.gbsequence.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbOddment.ResumeLayout(false);
            this.gbOddment.PerformLayout();
            this.sGroupBoxEx1.ResumeLayout(false);
            this.sGroupBoxEx1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private Obneza.Generic.SLabelEx lbBillNoModel;
        private Obneza.Generic.SComboBoxEx cbxSerialNoCount;
        private Obneza.Generic.SLabelEx sLabelEx4;
        private Obneza.Generic.SCheckBoxEx cbIsContainBarNo;
        private Obneza.Generic.SComboBoxEx cbxDateFormat;
        private Obneza.Generic.SLabelEx sLabelEx5;
        private System.Windows.Forms.GroupBox gbsequence;
        private Obneza.Generic.SComboBoxEx cbSerialNoReturnCount;
        private Obneza.Generic.SRadioButtonEx rbSerialNoDate;
        private Obneza.Generic.SRadioButtonEx rbSerialNoHour;
        private Obneza.Generic.SLabelEx sLabelEx2;
        private Obneza.Generic.SLabelEx sLabelEx1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Obneza.Generic.SCheckBoxEx cbUsingMuiltPrices;
        private Obneza.Generic.SCheckBoxEx cbSelectWaiterForOpenTable;
        private Obneza.Generic.SCheckBoxEx cbClearTableAfterPay;
        private Obneza.Generic.SCheckBoxEx cbSavePrePayBill;
        private Obneza.Generic.SCheckBoxEx cbPrintBillWhenPay;
        private Obneza.Generic.SCheckBoxEx cbPayAfterSubmit;
        private System.Windows.Forms.GroupBox gbOddment;
        private Obneza.Generic.SRadioButtonEx rbRemaind;
        private Obneza.Generic.SRadioButtonEx rbCarry;
        private Obneza.Generic.SRadioButtonEx rbRound;
        private Obneza.Generic.SRadioButtonEx rbTruncate;
        private Obneza.Generic.SLabelEx sLabelEx3;
        private Obneza.Generic.SCheckBoxEx cbxSubmitByMyself;
        private Obneza.Generic.SCheckBoxEx cbxShowOwnDrinks;
        private Obneza.Generic.SCheckBoxEx cbConsignmentNotInsertSCM;
        private Obneza.Generic.SCheckBoxEx cbPartPayPrint;
        private Obneza.Generic.SCheckBoxEx cbIsUseOpenTableDeposit;
        private Obneza.Generic.SCheckBoxEx cbIsUseClubPrice;
        private Obneza.Generic.SCheckBoxEx cbAskPrintBill;
        private Obneza.Generic.SCheckBoxEx cbUseScoreExchangeFood;
        private System.Windows.Forms.GroupBox sGroupBoxEx1;
        private Obneza.Generic.SCheckBoxEx cbUseScoreCompensate;
        private Obneza.Generic.SLabelEx sLabelEx6;
        private Obneza.Generic.STextBoxEx tbScores;
    }
}
