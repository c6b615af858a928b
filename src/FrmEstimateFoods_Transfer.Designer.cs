namespace Obneza.Meal
{
    partial class FrmEstimateFoods_Transfer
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle businessDateCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle priceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle estimateQuantityCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle saleQuantityCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle remainQuantityCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelTop = new System.Windows.Forms.Panel();
            this.gbxTransferInfo = new System.Windows.Forms.GroupBox();
            this.cbxToHours = new Obneza.Generic.SComboBoxEx();
            this.TobusinessHoursBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cbxFormHours = new Obneza.Generic.SComboBoxEx();
            this.FrombusinessHoursBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.sLabelEx6 = new Obneza.Generic.SLabelEx();
            this.sLabelEx5 = new Obneza.Generic.SLabelEx();
            this.txtToDate = new Obneza.Generic.SDateTimerPickerUserEx();
            this.sLabelEx2 = new Obneza.Generic.SLabelEx();
            this.sLabelEx3 = new Obneza.Generic.SLabelEx();
            this.txtFormDate = new Obneza.Generic.SDateTimerPickerUserEx();
            this.sLabelEx4 = new Obneza.Generic.SLabelEx();
            this.sLabelEx1 = new Obneza.Generic.SLabelEx();
            this.panelFull = new System.Windows.Forms.Panel();
            this.dgvEstimateFoods = new Obneza.Generic.SDataGridViewEx();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SelectCol = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.foodTypeIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodTypeNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.businessDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.businessHourNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodTypeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spellDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.specificationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.estimateQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.saleQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.remainQuantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.businessHourIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.businessHourNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.commentDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.estimateBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnNoSelect = new Obneza.Generic.SButtonEx();
            this.btnAllSelect = new Obneza.Generic.SButtonEx();
            this.btnOk = new Obneza.Generic.SButtonEx();
            this.btnCancel = new Obneza.Generic.SButtonEx();
            this.panelTop.SuspendLayout();
            this.gbxTransferInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TobusinessHoursBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrombusinessHoursBindingSource)).BeginInit();
            this.panelFull.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstimateFoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.estimateBindingSource)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.gbxTransferInfo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(540, 84);
            this.panelTop.TabIndex = 0;
            // 
            // gbxTransferInfo
            // 
            this.gbxTransferInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxTransferInfo.BackColor = System.Drawing.Color.Transparent;
            this.gbxTransferInfo.Controls.Add(this.cbxToHours);
            this.gbxTransferInfo.Controls.Add(this.cbxFormHours);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx6);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx5);
            this.gbxTransferInfo.Controls.Add(this.txtToDate);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx2);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx3);
            this.gbxTransferInfo.Controls.Add(this.txtFormDate);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx4);
            this.gbxTransferInfo.Controls.Add(this.sLabelEx1);
            this.gbxTransferInfo.Location = new System.Drawing.Point(7, 3);
            this.gbxTransferInfo.Name = "gbxTransferInfo";
            this.gbxTransferInfo.Size = new System.Drawing.Size(527, 76);
            this.gbxTransferInfo.TabIndex = 0;
            this.gbxTransferInfo.TabStop = false;
            this.gbxTransferInfo.Text = "沽清转移";
            // 
            // cbxToHours
            // 
            this.cbxToHours.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxToHours.DataSource = this.TobusinessHoursBindingSource;
            this.cbxToHours.DisplayMember = "BusinessHourName";
            this.cbxToHours.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxToHours.FormattingEnabled = true;
            this.cbxToHours.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxToHours.Location = new System.Drawing.Point(364, 45);
            this.cbxToHours.Name = "cbxToHours";
            this.cbxToHours.Size = new System.Drawing.Size(150, 20);
            this.cbxToHours.TabIndex = 7;
            this.cbxToHours.SelectedIndexChanged += new System.EventHandler(this.cbxToHours_SelectedIndexChanged);
            // 
            // TobusinessHoursBindingSource
            // 
            this.TobusinessHoursBindingSource.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursDataTable);
            // 
            // cbxFormHours
            // 
            this.cbxFormHours.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.cbxFormHours.DataSource = this.FrombusinessHoursBindingSource;
            this.cbxFormHours.DisplayMember = "BusinessHourName";
            this.cbxFormHours.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxFormHours.FormattingEnabled = true;
            this.cbxFormHours.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.cbxFormHours.Location = new System.Drawing.Point(363, 14);
            this.cbxFormHours.Name = "cbxFormHours";
            this.cbxFormHours.Size = new System.Drawing.Size(150, 20);
            this.cbxFormHours.TabIndex = 3;
            this.cbxFormHours.SelectedIndexChanged += new System.EventHandler(this.cbxFormHours_SelectedIndexChanged);
            this.cbxFormHours.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxFormHours_KeyPress);
            // 
            // FrombusinessHoursBindingSource
            // 
            this.FrombusinessHoursBindingSource.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursDataTable);
            // 
            // sLabelEx6
            // 
            this.sLabelEx6.AutoSize = true;
            this.sLabelEx6.Location = new System.Drawing.Point(19, 48);
            this.sLabelEx6.Name = "sLabelEx6";
            this.sLabelEx6.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx6.TabIndex = 17;
            this.sLabelEx6.Text = "转移至：";
            // 
            // sLabelEx5
            // 
            this.sLabelEx5.AutoSize = true;
            this.sLabelEx5.Location = new System.Drawing.Point(43, 17);
            this.sLabelEx5.Name = "sLabelEx5";
            this.sLabelEx5.Size = new System.Drawing.Size(29, 12);
            this.sLabelEx5.TabIndex = 16;
            this.sLabelEx5.Text = "由：";
            // 
            // txtToDate
            // 
            this.txtToDate.CalendarMonthBackground = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.txtToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txtToDate.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtToDate.Location = new System.Drawing.Point(138, 44);
            this.txtToDate.Name = "txtToDate";
            this.txtToDate.Size = new System.Drawing.Size(150, 21);
            this.txtToDate.TabIndex = 5;
            // 
            // sLabelEx2
            // 
            this.sLabelEx2.AutoSize = true;
            this.sLabelEx2.Location = new System.Drawing.Point(80, 48);
            this.sLabelEx2.Name = "sLabelEx2";
            this.sLabelEx2.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx2.TabIndex = 15;
            this.sLabelEx2.Text = "营业日期";
            // 
            // sLabelEx3
            // 
            this.sLabelEx3.AutoSize = true;
            this.sLabelEx3.Location = new System.Drawing.Point(304, 48);
            this.sLabelEx3.Name = "sLabelEx3";
            this.sLabelEx3.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx3.TabIndex = 14;
            this.sLabelEx3.Text = "营业时段";
            // 
            // txtFormDate
            // 
            this.txtFormDate.CalendarMonthBackground = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.txtFormDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txtFormDate.Getfocusbackcolor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.txtFormDate.Location = new System.Drawing.Point(138, 13);
            this.txtFormDate.Name = "txtFormDate";
            this.txtFormDate.Size = new System.Drawing.Size(150, 21);
            this.txtFormDate.TabIndex = 1;
            this.txtFormDate.ValueChanged += new System.EventHandler(this.txtFormDate_ValueChanged);
            // 
            // sLabelEx4
            // 
            this.sLabelEx4.AutoSize = true;
            this.sLabelEx4.Location = new System.Drawing.Point(80, 17);
            this.sLabelEx4.Name = "sLabelEx4";
            this.sLabelEx4.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx4.TabIndex = 11;
            this.sLabelEx4.Text = "营业日期";
            // 
            // sLabelEx1
            // 
            this.sLabelEx1.AutoSize = true;
            this.sLabelEx1.Location = new System.Drawing.Point(304, 17);
            this.sLabelEx1.Name = "sLabelEx1";
            this.sLabelEx1.Size = new System.Drawing.Size(53, 12);
            this.sLabelEx1.TabIndex = 10;
            this.sLabelEx1.Text = "营业时段";
            // 
            // panelFull
            // 
            this.panelFull.Controls.Add(this.dgvEstimateFoods);
            this.panelFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFull.Location = new System.Drawing.Point(0, 84);
            this.panelFull.Name = "panelFull";
            this.panelFull.Size = new System.Drawing.Size(540, 354);
            this.panelFull.TabIndex = 2;
            // 
            // dgvEstimateFoods
            // 
            this.dgvEstimateFoods.AllowUserToAddRows = false;
            this.dgvEstimateFoods.AllowUserToDeleteRows = false;
            alternatingRowsCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dgvEstimateFoods.AlternatingRowsDefaultCellStyle = alternatingRowsCellStyle;
            this.dgvEstimateFoods.AutoGenerateColumns = false;
            this.dgvEstimateFoods.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvEstimateFoods.BackgroundColor = System.Drawing.Color.White;
            this.dgvEstimateFoods.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvEstimateFoods.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvEstimateFoods.ColumnDeep = 1;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersCellStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEstimateFoods.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvEstimateFoods.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEstimateFoods.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.SelectCol,
            this.foodTypeIdDataGridViewTextBoxColumn,
            this.foodTypeNoDataGridViewTextBoxColumn,
            this.businessDateDataGridViewTextBoxColumn,
            this.businessHourNameDataGridViewTextBoxColumn,
            this.foodTypeNameDataGridViewTextBoxColumn,
            this.foodIdDataGridViewTextBoxColumn,
            this.foodNoDataGridViewTextBoxColumn,
            this.foodNameDataGridViewTextBoxColumn,
            this.spellDataGridViewTextBoxColumn,
            this.specificationDataGridViewTextBoxColumn,
            this.priceDataGridViewTextBoxColumn,
            this.estimateQuantityDataGridViewTextBoxColumn,
            this.saleQuantityDataGridViewTextBoxColumn,
            this.remainQuantityDataGridViewTextBoxColumn,
            this.businessHourIdDataGridViewTextBoxColumn,
            this.businessHourNoDataGridViewTextBoxColumn,
            this.commentDataGridViewTextBoxColumn});
            this.dgvEstimateFoods.ColumnTreeView = null;
            this.dgvEstimateFoods.DataSource = this.estimateBindingSource;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEstimateFoods.DefaultCellStyle = defaultCellStyle;
            this.dgvEstimateFoods.DisplayRowNumber = false;
            this.dgvEstimateFoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEstimateFoods.GridColor = System.Drawing.SystemColors.Control;
            this.dgvEstimateFoods.Location = new System.Drawing.Point(0, 0);
            this.dgvEstimateFoods.MultiSelect = false;
            this.dgvEstimateFoods.Name = "dgvEstimateFoods";
            this.dgvEstimateFoods.RowHeadersVisible = false;
            this.dgvEstimateFoods.RowTemplate.Height = 23;
            this.dgvEstimateFoods.SelectBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.dgvEstimateFoods.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEstimateFoods.Size = new System.Drawing.Size(540, 354);
            this.dgvEstimateFoods.TabIndex = 7;
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            this.idDataGridViewTextBoxColumn.HeaderText = "Id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.Visible = false;
            // 
            // SelectCol
            // 
            this.SelectCol.DataPropertyName = "Select";
            this.SelectCol.HeaderText = "";
            this.SelectCol.Name = "SelectCol";
            this.SelectCol.Width = 60;
            // 
            // foodTypeIdDataGridViewTextBoxColumn
            // 
            this.foodTypeIdDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeId";
            this.foodTypeIdDataGridViewTextBoxColumn.HeaderText = "FoodTypeId";
            this.foodTypeIdDataGridViewTextBoxColumn.Name = "foodTypeIdDataGridViewTextBoxColumn";
            this.foodTypeIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodTypeNoDataGridViewTextBoxColumn
            // 
            this.foodTypeNoDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeNo";
            this.foodTypeNoDataGridViewTextBoxColumn.HeaderText = "FoodTypeNo";
            this.foodTypeNoDataGridViewTextBoxColumn.Name = "foodTypeNoDataGridViewTextBoxColumn";
            this.foodTypeNoDataGridViewTextBoxColumn.Visible = false;
            // 
            // businessDateDataGridViewTextBoxColumn
            // 
            this.businessDateDataGridViewTextBoxColumn.DataPropertyName = "BusinessDate";
            businessDateCellStyle.Format = "d";
            businessDateCellStyle.NullValue = null;
            this.businessDateDataGridViewTextBoxColumn.DefaultCellStyle = businessDateCellStyle;
            this.businessDateDataGridViewTextBoxColumn.HeaderText = "营业日期";
            this.businessDateDataGridViewTextBoxColumn.Name = "businessDateDataGridViewTextBoxColumn";
            this.businessDateDataGridViewTextBoxColumn.Visible = false;
            this.businessDateDataGridViewTextBoxColumn.Width = 90;
            // 
            // businessHourNameDataGridViewTextBoxColumn
            // 
            this.businessHourNameDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourName";
            this.businessHourNameDataGridViewTextBoxColumn.HeaderText = "营业时段";
            this.businessHourNameDataGridViewTextBoxColumn.Name = "businessHourNameDataGridViewTextBoxColumn";
            this.businessHourNameDataGridViewTextBoxColumn.Visible = false;
            this.businessHourNameDataGridViewTextBoxColumn.Width = 80;
            // 
            // foodTypeNameDataGridViewTextBoxColumn
            // 
            this.foodTypeNameDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeName";
            this.foodTypeNameDataGridViewTextBoxColumn.HeaderText = "菜例类别";
            this.foodTypeNameDataGridViewTextBoxColumn.Name = "foodTypeNameDataGridViewTextBoxColumn";
            this.foodTypeNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // foodIdDataGridViewTextBoxColumn
            // 
            this.foodIdDataGridViewTextBoxColumn.DataPropertyName = "FoodId";
            this.foodIdDataGridViewTextBoxColumn.HeaderText = "FoodId";
            this.foodIdDataGridViewTextBoxColumn.Name = "foodIdDataGridViewTextBoxColumn";
            this.foodIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodNoDataGridViewTextBoxColumn
            // 
            this.foodNoDataGridViewTextBoxColumn.DataPropertyName = "FoodNo";
            this.foodNoDataGridViewTextBoxColumn.HeaderText = "菜例编号";
            this.foodNoDataGridViewTextBoxColumn.Name = "foodNoDataGridViewTextBoxColumn";
            this.foodNoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // foodNameDataGridViewTextBoxColumn
            // 
            this.foodNameDataGridViewTextBoxColumn.DataPropertyName = "FoodName";
            this.foodNameDataGridViewTextBoxColumn.HeaderText = "菜例名称";
            this.foodNameDataGridViewTextBoxColumn.Name = "foodNameDataGridViewTextBoxColumn";
            this.foodNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodNameDataGridViewTextBoxColumn.Width = 170;
            // 
            // spellDataGridViewTextBoxColumn
            // 
            this.spellDataGridViewTextBoxColumn.DataPropertyName = "Spell";
            this.spellDataGridViewTextBoxColumn.HeaderText = "Spell";
            this.spellDataGridViewTextBoxColumn.Name = "spellDataGridViewTextBoxColumn";
            this.spellDataGridViewTextBoxColumn.Visible = false;
            // 
            // specificationDataGridViewTextBoxColumn
            // 
            this.specificationDataGridViewTextBoxColumn.DataPropertyName = "Specification";
            this.specificationDataGridViewTextBoxColumn.HeaderText = "规格";
            this.specificationDataGridViewTextBoxColumn.Name = "specificationDataGridViewTextBoxColumn";
            this.specificationDataGridViewTextBoxColumn.Visible = false;
            this.specificationDataGridViewTextBoxColumn.Width = 80;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            priceCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.priceDataGridViewTextBoxColumn.DefaultCellStyle = priceCellStyle;
            this.priceDataGridViewTextBoxColumn.HeaderText = "单价";
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            this.priceDataGridViewTextBoxColumn.Visible = false;
            // 
            // estimateQuantityDataGridViewTextBoxColumn
            // 
            this.estimateQuantityDataGridViewTextBoxColumn.DataPropertyName = "EstimateQuantity";
            estimateQuantityCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.estimateQuantityDataGridViewTextBoxColumn.DefaultCellStyle = estimateQuantityCellStyle;
            this.estimateQuantityDataGridViewTextBoxColumn.HeaderText = "沽清数量";
            this.estimateQuantityDataGridViewTextBoxColumn.Name = "estimateQuantityDataGridViewTextBoxColumn";
            this.estimateQuantityDataGridViewTextBoxColumn.Visible = false;
            this.estimateQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // saleQuantityDataGridViewTextBoxColumn
            // 
            this.saleQuantityDataGridViewTextBoxColumn.DataPropertyName = "SaleQuantity";
            saleQuantityCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.saleQuantityDataGridViewTextBoxColumn.DefaultCellStyle = saleQuantityCellStyle;
            this.saleQuantityDataGridViewTextBoxColumn.HeaderText = "销售数量";
            this.saleQuantityDataGridViewTextBoxColumn.Name = "saleQuantityDataGridViewTextBoxColumn";
            this.saleQuantityDataGridViewTextBoxColumn.ReadOnly = true;
            this.saleQuantityDataGridViewTextBoxColumn.Visible = false;
            this.saleQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // remainQuantityDataGridViewTextBoxColumn
            // 
            this.remainQuantityDataGridViewTextBoxColumn.DataPropertyName = "RemainQuantity";
            remainQuantityCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.remainQuantityDataGridViewTextBoxColumn.DefaultCellStyle = remainQuantityCellStyle;
            this.remainQuantityDataGridViewTextBoxColumn.HeaderText = "剩余数量";
            this.remainQuantityDataGridViewTextBoxColumn.Name = "remainQuantityDataGridViewTextBoxColumn";
            this.remainQuantityDataGridViewTextBoxColumn.ReadOnly = true;
            this.remainQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // businessHourIdDataGridViewTextBoxColumn
            // 
            this.businessHourIdDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourId";
            this.businessHourIdDataGridViewTextBoxColumn.HeaderText = "BusinessHourId";
            this.businessHourIdDataGridViewTextBoxColumn.Name = "businessHourIdDataGridViewTextBoxColumn";
            this.businessHourIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // businessHourNoDataGridViewTextBoxColumn
            // 
            this.businessHourNoDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourNo";
            this.businessHourNoDataGridViewTextBoxColumn.HeaderText = "BusinessHourNo";
            this.businessHourNoDataGridViewTextBoxColumn.Name = "businessHourNoDataGridViewTextBoxColumn";
            this.businessHourNoDataGridViewTextBoxColumn.Visible = false;
            // 
            // commentDataGridViewTextBoxColumn
            // 
            this.commentDataGridViewTextBoxColumn.DataPropertyName = "Comment";
            this.commentDataGridViewTextBoxColumn.HeaderText = "Comment";
            this.commentDataGridViewTextBoxColumn.Name = "commentDataGridViewTextBoxColumn";
            this.commentDataGridViewTextBoxColumn.Visible = false;
            // 
            // estimateBindingSource
            // 
            this.estimateBindingSource.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnNoSelect);
            this.panelBottom.Controls.Add(this.btnAllSelect);
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 438);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(540, 30);
            this.panelBottom.TabIndex = 1;
            // 
            // btnNoSelect
            // 
            this.btnNoSelect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnNoSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnNoSelect.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnNoSelect.GlowColor = System.Drawing.Color.Empty;
            this.btnNoSelect.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnNoSelect.LeftOrRight = true;
            this.btnNoSelect.Location = new System.Drawing.Point(86, 3);
            this.btnNoSelect.Name = "btnNoSelect";
            this.btnNoSelect.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnNoSelect.PaintImg = false;
            this.btnNoSelect.Selected = false;
            this.btnNoSelect.ShineColor = System.Drawing.Color.Empty;
            this.btnNoSelect.Size = new System.Drawing.Size(75, 23);
            this.btnNoSelect.TabIndex = 20;
            this.btnNoSelect.Tabno1 = null;
            this.btnNoSelect.Text = "全清(&C)";
            this.btnNoSelect.UseVisualStyleBackColor = false;
            this.btnNoSelect.Click += new System.EventHandler(this.btnNoSelect_Click);
            // 
            // btnAllSelect
            // 
            this.btnAllSelect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnAllSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAllSelect.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnAllSelect.GlowColor = System.Drawing.Color.Empty;
            this.btnAllSelect.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnAllSelect.LeftOrRight = true;
            this.btnAllSelect.Location = new System.Drawing.Point(6, 3);
            this.btnAllSelect.Name = "btnAllSelect";
            this.btnAllSelect.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnAllSelect.PaintImg = false;
            this.btnAllSelect.Selected = false;
            this.btnAllSelect.ShineColor = System.Drawing.Color.Empty;
            this.btnAllSelect.Size = new System.Drawing.Size(75, 23);
            this.btnAllSelect.TabIndex = 19;
            this.btnAllSelect.Tabno1 = null;
            this.btnAllSelect.Text = "全选(&S)";
            this.btnAllSelect.UseVisualStyleBackColor = false;
            this.btnAllSelect.Click += new System.EventHandler(this.btnAllSelect_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnOk.GlowColor = System.Drawing.Color.Empty;
            this.btnOk.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnOk.LeftOrRight = false;
            this.btnOk.Location = new System.Drawing.Point(381, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnOk.PaintImg = false;
            this.btnOk.Selected = false;
            this.btnOk.ShineColor = System.Drawing.Color.Empty;
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 17;
            this.btnOk.Tabno1 = "2";
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCancel.GlowColor = System.Drawing.Color.Empty;
            this.btnCancel.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnCancel.LeftOrRight = false;
            this.btnCancel.Location = new System.Drawing.Point(460, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnCancel.PaintImg = false;
            this.btnCancel.Selected = false;
            this.btnCancel.ShineColor = System.Drawing.Color.Empty;
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Tabno1 = "1";
            this.btnCancel.Text = "取消(Esc)";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // FrmEstimateFoods_Transfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(540, 468);
            this.Controls.Add(this.panelFull);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEstimateFoods_Transfer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "沽清转移";
            this.Load += new System.EventHandler(this.FrmEstimateFoods_Transfer_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmEstimateFoods_Transfer_KeyDown);
            this.panelTop.ResumeLayout(false);
            this.gbxTransferInfo.ResumeLayout(false);
            this.gbxTransferInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TobusinessHoursBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FrombusinessHoursBindingSource)).EndInit();
            this.panelFull.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstimateFoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.estimateBindingSource)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.GroupBox gbxTransferInfo;
        private System.Windows.Forms.Panel panelFull;
        private System.Windows.Forms.Panel panelBottom;
        private Obneza.Generic.SButtonEx btnOk;
        private Obneza.Generic.SButtonEx btnCancel;
        private Obneza.Generic.SDateTimerPickerUserEx txtFormDate;
        private Obneza.Generic.SLabelEx sLabelEx4;
        private Obneza.Generic.SLabelEx sLabelEx1;
        private Obneza.Generic.SDateTimerPickerUserEx txtToDate;
        private Obneza.Generic.SLabelEx sLabelEx2;
        private Obneza.Generic.SLabelEx sLabelEx3;
        private Obneza.Generic.SLabelEx sLabelEx6;
        private Obneza.Generic.SLabelEx sLabelEx5;
        private Obneza.Generic.SButtonEx btnNoSelect;
        private Obneza.Generic.SButtonEx btnAllSelect;
        private System.Windows.Forms.BindingSource estimateBindingSource;
        private Obneza.Generic.SDataGridViewEx dgvEstimateFoods;
        private Obneza.Generic.SComboBoxEx cbxFormHours;
        private Obneza.Generic.SComboBoxEx cbxToHours;
        private System.Windows.Forms.BindingSource FrombusinessHoursBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn businessDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn businessHourNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn spellDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn specificationDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn estimateQuantityDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn saleQuantityDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn remainQuantityDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn businessHourIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn businessHourNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn commentDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource TobusinessHoursBindingSource;
    }
}
