namespace Obneza.Meal
{
    partial class FrmEstimateFoods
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvEstimateFoods = new Obneza.Generic.SDataGridViewEx();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.sPanelEx1 = new System.Windows.Forms.Panel();
            this.btnTransfer = new Obneza.Generic.SButtonEx();
            this.btnClear = new Obneza.Generic.SButtonEx();
            this.btnSelect = new Obneza.Generic.SButtonEx();
            this.btnExit = new Obneza.Generic.SButtonEx();
            this.btnPrint = new Obneza.Generic.SButtonEx();
            this.btnDelete = new Obneza.Generic.SButtonEx();
            this.btnUpdate = new Obneza.Generic.SButtonEx();
            this.btnAdd = new Obneza.Generic.SButtonEx();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstimateFoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.estimateBindingSource)).BeginInit();
            this.sPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvEstimateFoods
            // 
            this.dgvEstimateFoods.AllowUserToAddRows = false;
            this.dgvEstimateFoods.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dgvEstimateFoods.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvEstimateFoods.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvEstimateFoods.AutoGenerateColumns = false;
            this.dgvEstimateFoods.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvEstimateFoods.BackgroundColor = System.Drawing.Color.White;
            this.dgvEstimateFoods.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvEstimateFoods.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvEstimateFoods.ColumnDeep = 1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEstimateFoods.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvEstimateFoods.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEstimateFoods.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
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
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEstimateFoods.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvEstimateFoods.DisplayRowNumber = false;
            this.dgvEstimateFoods.GridColor = System.Drawing.SystemColors.Control;
            this.dgvEstimateFoods.Location = new System.Drawing.Point(4, 42);
            this.dgvEstimateFoods.MultiSelect = false;
            this.dgvEstimateFoods.Name = "dgvEstimateFoods";
            this.dgvEstimateFoods.ReadOnly = true;
            this.dgvEstimateFoods.RowTemplate.Height = 23;
            this.dgvEstimateFoods.SelectBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.dgvEstimateFoods.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEstimateFoods.Size = new System.Drawing.Size(796, 540);
            this.dgvEstimateFoods.TabIndex = 6;
            this.dgvEstimateFoods.DoubleClick += new System.EventHandler(this.btnUpdate_Click);
            this.dgvEstimateFoods.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvEstimateFoods_DataBindingComplete);
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            this.idDataGridViewTextBoxColumn.HeaderText = "Id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            this.idDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodTypeIdDataGridViewTextBoxColumn
            // 
            this.foodTypeIdDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeId";
            this.foodTypeIdDataGridViewTextBoxColumn.HeaderText = "FoodTypeId";
            this.foodTypeIdDataGridViewTextBoxColumn.Name = "foodTypeIdDataGridViewTextBoxColumn";
            this.foodTypeIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodTypeNoDataGridViewTextBoxColumn
            // 
            this.foodTypeNoDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeNo";
            this.foodTypeNoDataGridViewTextBoxColumn.HeaderText = "FoodTypeNo";
            this.foodTypeNoDataGridViewTextBoxColumn.Name = "foodTypeNoDataGridViewTextBoxColumn";
            this.foodTypeNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeNoDataGridViewTextBoxColumn.Visible = false;
            // 
            // businessDateDataGridViewTextBoxColumn
            // 
            this.businessDateDataGridViewTextBoxColumn.DataPropertyName = "BusinessDate";
            dataGridViewCellStyle4.Format = "d";
            dataGridViewCellStyle4.NullValue = null;
            this.businessDateDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.businessDateDataGridViewTextBoxColumn.HeaderText = "营业日期";
            this.businessDateDataGridViewTextBoxColumn.Name = "businessDateDataGridViewTextBoxColumn";
            this.businessDateDataGridViewTextBoxColumn.ReadOnly = true;
            this.businessDateDataGridViewTextBoxColumn.Width = 90;
            // 
            // businessHourNameDataGridViewTextBoxColumn
            // 
            this.businessHourNameDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourName";
            this.businessHourNameDataGridViewTextBoxColumn.HeaderText = "营业时段";
            this.businessHourNameDataGridViewTextBoxColumn.Name = "businessHourNameDataGridViewTextBoxColumn";
            this.businessHourNameDataGridViewTextBoxColumn.ReadOnly = true;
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
            this.foodIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodNoDataGridViewTextBoxColumn
            // 
            this.foodNoDataGridViewTextBoxColumn.DataPropertyName = "FoodNo";
            this.foodNoDataGridViewTextBoxColumn.HeaderText = "菜例编号";
            this.foodNoDataGridViewTextBoxColumn.Name = "foodNoDataGridViewTextBoxColumn";
            this.foodNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodNoDataGridViewTextBoxColumn.Width = 80;
            // 
            // foodNameDataGridViewTextBoxColumn
            // 
            this.foodNameDataGridViewTextBoxColumn.DataPropertyName = "FoodName";
            this.foodNameDataGridViewTextBoxColumn.HeaderText = "菜例名称";
            this.foodNameDataGridViewTextBoxColumn.Name = "foodNameDataGridViewTextBoxColumn";
            this.foodNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodNameDataGridViewTextBoxColumn.Width = 120;
            // 
            // spellDataGridViewTextBoxColumn
            // 
            this.spellDataGridViewTextBoxColumn.DataPropertyName = "Spell";
            this.spellDataGridViewTextBoxColumn.HeaderText = "Spell";
            this.spellDataGridViewTextBoxColumn.Name = "spellDataGridViewTextBoxColumn";
            this.spellDataGridViewTextBoxColumn.ReadOnly = true;
            this.spellDataGridViewTextBoxColumn.Visible = false;
            // 
            // specificationDataGridViewTextBoxColumn
            // 
            this.specificationDataGridViewTextBoxColumn.DataPropertyName = "Specification";
            this.specificationDataGridViewTextBoxColumn.HeaderText = "规格";
            this.specificationDataGridViewTextBoxColumn.Name = "specificationDataGridViewTextBoxColumn";
            this.specificationDataGridViewTextBoxColumn.ReadOnly = true;
            this.specificationDataGridViewTextBoxColumn.Width = 80;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.priceDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.priceDataGridViewTextBoxColumn.HeaderText = "单价";
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            this.priceDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // estimateQuantityDataGridViewTextBoxColumn
            // 
            this.estimateQuantityDataGridViewTextBoxColumn.DataPropertyName = "EstimateQuantity";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.estimateQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.estimateQuantityDataGridViewTextBoxColumn.HeaderText = "起始沽清数量";
            this.estimateQuantityDataGridViewTextBoxColumn.Name = "estimateQuantityDataGridViewTextBoxColumn";
            this.estimateQuantityDataGridViewTextBoxColumn.ReadOnly = true;
            this.estimateQuantityDataGridViewTextBoxColumn.Visible = false;
            this.estimateQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // saleQuantityDataGridViewTextBoxColumn
            // 
            this.saleQuantityDataGridViewTextBoxColumn.DataPropertyName = "SaleQuantity";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.saleQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.saleQuantityDataGridViewTextBoxColumn.HeaderText = "销售数量";
            this.saleQuantityDataGridViewTextBoxColumn.Name = "saleQuantityDataGridViewTextBoxColumn";
            this.saleQuantityDataGridViewTextBoxColumn.ReadOnly = true;
            this.saleQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // remainQuantityDataGridViewTextBoxColumn
            // 
            this.remainQuantityDataGridViewTextBoxColumn.DataPropertyName = "RemainQuantity";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.remainQuantityDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle8;
            this.remainQuantityDataGridViewTextBoxColumn.HeaderText = "沽清数量";
            this.remainQuantityDataGridViewTextBoxColumn.Name = "remainQuantityDataGridViewTextBoxColumn";
            this.remainQuantityDataGridViewTextBoxColumn.ReadOnly = true;
            this.remainQuantityDataGridViewTextBoxColumn.Width = 85;
            // 
            // businessHourIdDataGridViewTextBoxColumn
            // 
            this.businessHourIdDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourId";
            this.businessHourIdDataGridViewTextBoxColumn.HeaderText = "BusinessHourId";
            this.businessHourIdDataGridViewTextBoxColumn.Name = "businessHourIdDataGridViewTextBoxColumn";
            this.businessHourIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.businessHourIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // businessHourNoDataGridViewTextBoxColumn
            // 
            this.businessHourNoDataGridViewTextBoxColumn.DataPropertyName = "BusinessHourNo";
            this.businessHourNoDataGridViewTextBoxColumn.HeaderText = "BusinessHourNo";
            this.businessHourNoDataGridViewTextBoxColumn.Name = "businessHourNoDataGridViewTextBoxColumn";
            this.businessHourNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.businessHourNoDataGridViewTextBoxColumn.Visible = false;
            // 
            // commentDataGridViewTextBoxColumn
            // 
            this.commentDataGridViewTextBoxColumn.DataPropertyName = "Comment";
            this.commentDataGridViewTextBoxColumn.HeaderText = "Comment";
            this.commentDataGridViewTextBoxColumn.Name = "commentDataGridViewTextBoxColumn";
            this.commentDataGridViewTextBoxColumn.ReadOnly = true;
            this.commentDataGridViewTextBoxColumn.Visible = false;
            // 
            // estimateBindingSource
            // 
            this.estimateBindingSource.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable);
            // 
            // sPanelEx1
            // 
            this.sPanelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sPanelEx1.BackColor = System.Drawing.Color.Transparent;
            this.sPanelEx1.Controls.Add(this.btnTransfer);
            this.sPanelEx1.Controls.Add(this.btnClear);
            this.sPanelEx1.Controls.Add(this.btnSelect);
            this.sPanelEx1.Controls.Add(this.btnExit);
            this.sPanelEx1.Controls.Add(this.btnPrint);
            this.sPanelEx1.Controls.Add(this.btnDelete);
            this.sPanelEx1.Controls.Add(this.btnUpdate);
            this.sPanelEx1.Controls.Add(this.btnAdd);
            this.sPanelEx1.Location = new System.Drawing.Point(4, 3);
            this.sPanelEx1.Name = "sPanelEx1";
            this.sPanelEx1.Size = new System.Drawing.Size(796, 33);
            this.sPanelEx1.TabIndex = 5;
            // 
            // btnTransfer
            // 
            this.btnTransfer.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnTransfer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnTransfer.ForeColor = System.Drawing.Color.Black;
            this.btnTransfer.GlowColor = System.Drawing.Color.Empty;
            this.btnTransfer.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnTransfer.LeftOrRight = true;
            this.btnTransfer.Location = new System.Drawing.Point(330, 5);
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnTransfer.PaintImg = false;
            this.btnTransfer.Selected = false;
            this.btnTransfer.ShineColor = System.Drawing.Color.Empty;
            this.btnTransfer.Size = new System.Drawing.Size(75, 23);
            this.btnTransfer.TabIndex = 5;
            this.btnTransfer.Tabno1 = "5";
            this.btnTransfer.Text = "转移(&Z)";
            this.btnTransfer.UseVisualStyleBackColor = false;
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // btnClear
            // 
            this.btnClear.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnClear.ForeColor = System.Drawing.Color.Black;
            this.btnClear.GlowColor = System.Drawing.Color.Empty;
            this.btnClear.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnClear.LeftOrRight = true;
            this.btnClear.Location = new System.Drawing.Point(249, 5);
            this.btnClear.Name = "btnClear";
            this.btnClear.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnClear.PaintImg = false;
            this.btnClear.Selected = false;
            this.btnClear.ShineColor = System.Drawing.Color.Empty;
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 3;
            this.btnClear.Tabno1 = "4";
            this.btnClear.Text = "清除(&C)";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelect.ForeColor = System.Drawing.Color.Black;
            this.btnSelect.GlowColor = System.Drawing.Color.Empty;
            this.btnSelect.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnSelect.LeftOrRight = false;
            this.btnSelect.Location = new System.Drawing.Point(636, 5);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnSelect.PaintImg = false;
            this.btnSelect.Selected = false;
            this.btnSelect.ShineColor = System.Drawing.Color.Empty;
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Tabno1 = "3";
            this.btnSelect.Text = "查询(&S)";
            this.btnSelect.UseVisualStyleBackColor = false;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnExit
            // 
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.ForeColor = System.Drawing.Color.Black;
            this.btnExit.GlowColor = System.Drawing.Color.Empty;
            this.btnExit.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnExit.LeftOrRight = false;
            this.btnExit.Location = new System.Drawing.Point(716, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnExit.PaintImg = false;
            this.btnExit.Selected = false;
            this.btnExit.ShineColor = System.Drawing.Color.Empty;
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 4;
            this.btnExit.Tabno1 = "1";
            this.btnExit.Text = "退出(Esc)";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPrint.ForeColor = System.Drawing.Color.Black;
            this.btnPrint.GlowColor = System.Drawing.Color.Empty;
            this.btnPrint.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnPrint.LeftOrRight = false;
            this.btnPrint.Location = new System.Drawing.Point(556, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnPrint.PaintImg = false;
            this.btnPrint.Selected = false;
            this.btnPrint.ShineColor = System.Drawing.Color.Empty;
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Tabno1 = "2";
            this.btnPrint.Text = "打印(&P)";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDelete.ForeColor = System.Drawing.Color.Black;
            this.btnDelete.GlowColor = System.Drawing.Color.Empty;
            this.btnDelete.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnDelete.LeftOrRight = true;
            this.btnDelete.Location = new System.Drawing.Point(169, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnDelete.PaintImg = false;
            this.btnDelete.Selected = false;
            this.btnDelete.ShineColor = System.Drawing.Color.Empty;
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Tabno1 = "3";
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUpdate.ForeColor = System.Drawing.Color.Black;
            this.btnUpdate.GlowColor = System.Drawing.Color.Empty;
            this.btnUpdate.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnUpdate.LeftOrRight = true;
            this.btnUpdate.Location = new System.Drawing.Point(89, 5);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnUpdate.PaintImg = false;
            this.btnUpdate.Selected = false;
            this.btnUpdate.ShineColor = System.Drawing.Color.Empty;
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 1;
            this.btnUpdate.Tabno1 = "2";
            this.btnUpdate.Text = "修改(&M)";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdd.ForeColor = System.Drawing.Color.Black;
            this.btnAdd.GlowColor = System.Drawing.Color.Empty;
            this.btnAdd.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnAdd.LeftOrRight = true;
            this.btnAdd.Location = new System.Drawing.Point(9, 5);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnAdd.PaintImg = false;
            this.btnAdd.Selected = false;
            this.btnAdd.ShineColor = System.Drawing.Color.Empty;
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Tabno1 = "1";
            this.btnAdd.Text = "新增(&N)";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // FrmEstimateFoods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(804, 585);
            this.Controls.Add(this.dgvEstimateFoods);
            this.Controls.Add(this.sPanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FrmEstimateFoods";
            this.ShowInTaskbar = false;
            this.Text = "沽清设置";
            this.Load += new System.EventHandler(this.FrmEstimateFoods_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstimateFoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.estimateBindingSource)).EndInit();
            this.sPanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Obneza.Generic.SDataGridViewEx dgvEstimateFoods;
        private System.Windows.Forms.Panel sPanelEx1;
        private Obneza.Generic.SButtonEx btnExit;
        private Obneza.Generic.SButtonEx btnPrint;
        private Obneza.Generic.SButtonEx btnDelete;
        private Obneza.Generic.SButtonEx btnUpdate;
        private Obneza.Generic.SButtonEx btnAdd;
        private System.Windows.Forms.BindingSource estimateBindingSource;
        private Obneza.Generic.SButtonEx btnSelect;
        private Obneza.Generic.SButtonEx btnClear;
        private Obneza.Generic.SButtonEx btnTransfer;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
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
    }
}
