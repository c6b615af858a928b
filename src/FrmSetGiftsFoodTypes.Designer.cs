namespace Obneza.Meal
{
    partial class FrmSetGiftsFoodTypes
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bindingSourceFoodTypes = new System.Windows.Forms.BindingSource(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lbOperateName = new System.Windows.Forms.Label();
            this.groupBoxFill = new System.Windows.Forms.GroupBox();
            this.dgvFoodType = new System.Windows.Forms.DataGridView();
            this.Ischecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.foodTypeNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodTypeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodTypeNameEngDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foodTypeNameOtherDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.spellDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.departmentIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isServingDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.enableAddToSuitDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFoodTypes)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.groupBoxFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFoodType)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSourceFoodTypes
            // 
            this.bindingSourceFoodTypes.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnExit);
            this.panelBottom.Controls.Add(this.btnOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 358);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(414, 33);
            this.panelBottom.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.Location = new System.Drawing.Point(330, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "取消(&Esc)";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Location = new System.Drawing.Point(247, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.lbOperateName);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(414, 33);
            this.panelTop.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "员工信息：";
            // 
            // lbOperateName
            // 
            this.lbOperateName.AutoSize = true;
            this.lbOperateName.Font = new System.Drawing.Font("新宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbOperateName.Location = new System.Drawing.Point(80, 8);
            this.lbOperateName.Name = "lbOperateName";
            this.lbOperateName.Size = new System.Drawing.Size(98, 14);
            this.lbOperateName.TabIndex = 0;
            this.lbOperateName.Text = "001（操作员）";
            // 
            // groupBoxFill
            // 
            this.groupBoxFill.Controls.Add(this.dgvFoodType);
            this.groupBoxFill.Controls.Add(this.cbSelectAll);
            this.groupBoxFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFill.Location = new System.Drawing.Point(0, 33);
            this.groupBoxFill.Name = "groupBoxFill";
            this.groupBoxFill.Size = new System.Drawing.Size(414, 325);
            this.groupBoxFill.TabIndex = 3;
            this.groupBoxFill.TabStop = false;
            this.groupBoxFill.Text = "    允许赠送所有菜类";
            // 
            // dgvFoodType
            // 
            this.dgvFoodType.AllowUserToAddRows = false;
            this.dgvFoodType.AllowUserToDeleteRows = false;
            this.dgvFoodType.AutoGenerateColumns = false;
            this.dgvFoodType.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFoodType.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvFoodType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvFoodType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Ischecked,
            this.foodTypeNoDataGridViewTextBoxColumn,
            this.foodTypeNameDataGridViewTextBoxColumn,
            this.idDataGridViewTextBoxColumn,
            this.foodTypeNameEngDataGridViewTextBoxColumn,
            this.foodTypeNameOtherDataGridViewTextBoxColumn,
            this.spellDataGridViewTextBoxColumn,
            this.departmentIdDataGridViewTextBoxColumn,
            this.isServingDataGridViewCheckBoxColumn,
            this.enableAddToSuitDataGridViewCheckBoxColumn});
            this.dgvFoodType.DataSource = this.bindingSourceFoodTypes;
            this.dgvFoodType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFoodType.Location = new System.Drawing.Point(3, 17);
            this.dgvFoodType.MultiSelect = false;
            this.dgvFoodType.Name = "dgvFoodType";
            this.dgvFoodType.ReadOnly = true;
            this.dgvFoodType.RowHeadersWidth = 30;
            this.dgvFoodType.RowTemplate.Height = 23;
            this.dgvFoodType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFoodType.Size = new System.Drawing.Size(408, 305);
            this.dgvFoodType.TabIndex = 1;
            this.dgvFoodType.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFoodType_CellClick);
            // 
            // Ischecked
            // 
            this.Ischecked.HeaderText = "";
            this.Ischecked.Name = "Ischecked";
            this.Ischecked.ReadOnly = true;
            this.Ischecked.Width = 30;
            // 
            // foodTypeNoDataGridViewTextBoxColumn
            // 
            this.foodTypeNoDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeNo";
            this.foodTypeNoDataGridViewTextBoxColumn.HeaderText = "编号";
            this.foodTypeNoDataGridViewTextBoxColumn.Name = "foodTypeNoDataGridViewTextBoxColumn";
            this.foodTypeNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeNoDataGridViewTextBoxColumn.Width = 80;
            // 
            // foodTypeNameDataGridViewTextBoxColumn
            // 
            this.foodTypeNameDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeName";
            this.foodTypeNameDataGridViewTextBoxColumn.HeaderText = "菜类名称";
            this.foodTypeNameDataGridViewTextBoxColumn.Name = "foodTypeNameDataGridViewTextBoxColumn";
            this.foodTypeNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeNameDataGridViewTextBoxColumn.Width = 240;
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            this.idDataGridViewTextBoxColumn.HeaderText = "Id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            this.idDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodTypeNameEngDataGridViewTextBoxColumn
            // 
            this.foodTypeNameEngDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeNameEng";
            this.foodTypeNameEngDataGridViewTextBoxColumn.HeaderText = "FoodTypeNameEng";
            this.foodTypeNameEngDataGridViewTextBoxColumn.Name = "foodTypeNameEngDataGridViewTextBoxColumn";
            this.foodTypeNameEngDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeNameEngDataGridViewTextBoxColumn.Visible = false;
            // 
            // foodTypeNameOtherDataGridViewTextBoxColumn
            // 
            this.foodTypeNameOtherDataGridViewTextBoxColumn.DataPropertyName = "FoodTypeNameOther";
            this.foodTypeNameOtherDataGridViewTextBoxColumn.HeaderText = "FoodTypeNameOther";
            this.foodTypeNameOtherDataGridViewTextBoxColumn.Name = "foodTypeNameOtherDataGridViewTextBoxColumn";
            this.foodTypeNameOtherDataGridViewTextBoxColumn.ReadOnly = true;
            this.foodTypeNameOtherDataGridViewTextBoxColumn.Visible = false;
            // 
            // spellDataGridViewTextBoxColumn
            // 
            this.spellDataGridViewTextBoxColumn.DataPropertyName = "Spell";
            this.spellDataGridViewTextBoxColumn.HeaderText = "Spell";
            this.spellDataGridViewTextBoxColumn.Name = "spellDataGridViewTextBoxColumn";
            this.spellDataGridViewTextBoxColumn.ReadOnly = true;
            this.spellDataGridViewTextBoxColumn.Visible = false;
            // 
            // departmentIdDataGridViewTextBoxColumn
            // 
            this.departmentIdDataGridViewTextBoxColumn.DataPropertyName = "DepartmentId";
            this.departmentIdDataGridViewTextBoxColumn.HeaderText = "DepartmentId";
            this.departmentIdDataGridViewTextBoxColumn.Name = "departmentIdDataGridViewTextBoxColumn";
            this.departmentIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.departmentIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // isServingDataGridViewCheckBoxColumn
            // 
            this.isServingDataGridViewCheckBoxColumn.DataPropertyName = "IsServing";
            this.isServingDataGridViewCheckBoxColumn.HeaderText = "IsServing";
            this.isServingDataGridViewCheckBoxColumn.Name = "isServingDataGridViewCheckBoxColumn";
            this.isServingDataGridViewCheckBoxColumn.ReadOnly = true;
            this.isServingDataGridViewCheckBoxColumn.Visible = false;
            // 
            // enableAddToSuitDataGridViewCheckBoxColumn
            // 
            this.enableAddToSuitDataGridViewCheckBoxColumn.DataPropertyName = "EnableAddToSuit";
            this.enableAddToSuitDataGridViewCheckBoxColumn.HeaderText = "EnableAddToSuit";
            this.enableAddToSuitDataGridViewCheckBoxColumn.Name = "enableAddToSuitDataGridViewCheckBoxColumn";
            this.enableAddToSuitDataGridViewCheckBoxColumn.ReadOnly = true;
            this.enableAddToSuitDataGridViewCheckBoxColumn.Visible = false;
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.AutoSize = true;
            this.cbSelectAll.Location = new System.Drawing.Point(14, 0);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new System.Drawing.Size(15, 14);
            this.cbSelectAll.TabIndex = 0;
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.Click += new System.EventHandler(this.cbSelectAll_Click);
            // 
            // FrmSetGiftsFoodTypes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(414, 391);
            this.Controls.Add(this.groupBoxFill);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSetGiftsFoodTypes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "赠送菜类设置";
            this.Load += new System.EventHandler(this.FrmSetGiftsFoodTypes_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFoodTypes)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupBoxFill.ResumeLayout(false);
            this.groupBoxFill.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFoodType)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.BindingSource bindingSourceFoodTypes;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.GroupBox groupBoxFill;
        private System.Windows.Forms.DataGridView dgvFoodType;
        private System.Windows.Forms.CheckBox cbSelectAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbOperateName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Ischecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNameEngDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn foodTypeNameOtherDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn spellDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn departmentIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isServingDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn enableAddToSuitDataGridViewCheckBoxColumn;
    }
}
