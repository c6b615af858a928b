/*
 * Shows the rows of the dining-table card view in a read-only grid and lets the user assign card
 * numbers to tables. On load, the adapter first clears the temporary data and then fills the table
 * that the binding source feeds to the grid. The Set button and a double-click on the grid both
 * open a settings dialog for the current row. On OK, that path writes the returned card number
 * straight into the grid cell. The bulk action that uses table numbers as card numbers reloads the
 * whole table instead. Each reload swaps in a new data table from the adapter and rebinds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;
using Obneza.Common;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;

namespace Obneza.Meal
{
    public class FrmDiningTableCards : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel sPanelEx2;
        private Obneza.Generic.SButtonEx btnCancel;
        private Obneza.Generic.SButtonEx btnCreateCard;
        private Obneza.Generic.SDataGridViewEx dgvDiningTables;
        private System.Windows.Forms.BindingSource bindingSourceTableCards;
        private System.Windows.Forms.DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn noDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn diningTableNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn diningAreaNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn cardNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn cardPWDDataGridViewTextBoxColumn;
        private Obneza.Generic.SButtonEx btnMoreCards;
        private Obneza.Generic.SButtonEx btnCartSet;
        private Obneza.Generic.SButtonEx btnSetDiningTableNo;

        /// <summary>
        /// Replaced, not refilled, on every reload; the instance created here is discarded once
        /// Load assigns the adapter's result.
        /// </summary>
        private TerminalEmployeeDataSet.View_DiningTableCardsDataTable
            mDtCardDT = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.View_DiningTableCardsDataTable();

        private Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.View_DiningTableCardsTableAdapter
            mDtCardTA = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.View_DiningTableCardsTableAdapter();


        private TerminalEmployee mTerminalEmployee = new TerminalEmployee();



        public FrmDiningTableCards()
        {
            InitializeComponent();

            ColorPlan.SetFrmColor(this);
        }

        private void FrmDiningTableCards_Load(object sender, EventArgs e)
        {
            mDtCardTA.DeleteDiningTableCards();  // 先删除中间表中的临时数据

            mDtCardDT = mDtCardTA.GetData();
            this.bindingSourceTableCards.DataSource = mDtCardDT;           
        }


        /// <summary>
        /// Handler for the hidden create-card button. With no rows it returns before touching
        /// CurrentRow. The grid is reloaded after the dialog closes, whatever its result, so any
        /// change the dialog saved shows up.
        /// </summary>
        private void sButtonEx5_Click(object sender, EventArgs e)
        {
            if (this.dgvDiningTables.RowCount < 1)
            {
                return;
            }

            int rowIndex = this.dgvDiningTables.CurrentRow.Index;
            DataRowView aDRV = this.dgvDiningTables.CurrentRow.DataBoundItem as DataRowView;
            TerminalEmployeeDataSet.View_DiningTableCardsRow aRow = (TerminalEmployeeDataSet.View_DiningTableCardsRow)aDRV.Row;

            if (aRow == null)
            {
                return;
            }


            FrmCreateDiningtableCard aFrmCreateDiningtableCard = new FrmCreateDiningtableCard();
            aFrmCreateDiningtableCard.DCardRow = aRow;
            aFrmCreateDiningtableCard.ShowDialog();


            mDtCardDT = mDtCardTA.GetData();
            this.bindingSourceTableCards.DataSource = mDtCardDT;
        }

        /// <summary>
        /// Also runs on a grid double-click. It updates the display only on OK, by setting the cell
        /// in the row index captured before the dialog opened rather than by reloading. The column
        /// name used there must match the one set in InitializeComponent.
        /// </summary>
        private void btnCartSet_Click(object sender, EventArgs e)
        {
            if (this.dgvDiningTables.RowCount < 1)
            {
                return;
            }

            int rowIndex = this.dgvDiningTables.CurrentRow.Index;
            DataRowView aDRV = this.dgvDiningTables.CurrentRow.DataBoundItem as DataRowView;
            TerminalEmployeeDataSet.View_DiningTableCardsRow aRow = (TerminalEmployeeDataSet.View_DiningTableCardsRow)aDRV.Row;

            if (aRow == null)
            {
                return;
            }

            FrmDiningTableCardsSettings mFrmDiningTableCardsSettings = new FrmDiningTableCardsSettings();
            mFrmDiningTableCardsSettings.DTRow = aRow;
            mFrmDiningTableCardsSettings.ShowDialog();

            if (mFrmDiningTableCardsSettings.DialogResult == DialogResult.OK)
            {
                this.dgvDiningTables.Rows[rowIndex].Cells["cardNoDataGridViewTextBoxColumn"].Value
                        = mFrmDiningTableCardsSettings.mCardNo;
            }
        }

        private void btnMoreCards_Click(object sender, EventArgs e)
        {

        }

        private void btnSetDiningTableNo_Click(object sender, EventArgs e)
        {
            // DeleteQueryMessage returns the user's yes or no; its text warns that the card
            // numbers already set will be deleted.
            bool hasSetted =
                    HshotelMessage.DeleteQueryMessage("您已经设置了部分台位卡，继续此操作将会删除之前的台位卡信息！是否继续？");

            if (!hasSetted)
            {
                return;
            }

            try
            {
                // An exception here or in the reload below is shown as its message and leaves the
                // grid bound to its previous table.
                mTerminalEmployee.SetDindingTableAsTableCard();                              

                HshotelMessage.CheckInformationMessage("设置成功！");

                mDtCardDT = mDtCardTA.GetData();
                this.bindingSourceTableCards.DataSource = mDtCardDT;   

            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage(ex.Message);
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Esc closes the form through CancelButton, whose DialogResult is Cancel. The Id and
        /// CardPWD columns are bound but hidden. The grid and every column are read-only, so edits
        /// reach the data only through the dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.sPanelEx2 = new System.Windows.Forms.Panel();
            this.btnCartSet = new Obneza.Generic.SButtonEx();
            this.btnSetDiningTableNo = new Obneza.Generic.SButtonEx();
            this.btnMoreCards = new Obneza.Generic.SButtonEx();
            this.btnCancel = new Obneza.Generic.SButtonEx();
            this.btnCreateCard = new Obneza.Generic.SButtonEx();
            this.dgvDiningTables = new Obneza.Generic.SDataGridViewEx();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.noDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diningTableNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.diningAreaNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cardNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cardPWDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceTableCards = new System.Windows.Forms.BindingSource(this.components);
            this.sPanelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDiningTables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTableCards)).BeginInit();
            this.SuspendLayout();
            // 
            // sPanelEx2
            // 
            this.sPanelEx2.BackColor = System.Drawing.Color.Transparent;
            this.sPanelEx2.Controls.Add(this.btnCartSet);
            this.sPanelEx2.Controls.Add(this.btnSetDiningTableNo);
            this.sPanelEx2.Controls.Add(this.btnMoreCards);
            this.sPanelEx2.Controls.Add(this.btnCancel);
            this.sPanelEx2.Controls.Add(this.btnCreateCard);
            this.sPanelEx2.Dock = System.Windows.Forms.DockStyle.Top;
            this.sPanelEx2.Location = new System.Drawing.Point(0, 0);
            this.sPanelEx2.Name = "sPanelEx2";
            this.sPanelEx2.Size = new System.Drawing.Size(580, 33);
            this.sPanelEx2.TabIndex = 3;
            // 
            // btnCartSet
            // 
            this.btnCartSet.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCartSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCartSet.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCartSet.GlowColor = System.Drawing.Color.Empty;
            this.btnCartSet.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnCartSet.LeftOrRight = true;
            this.btnCartSet.Location = new System.Drawing.Point(3, 4);
            this.btnCartSet.Name = "btnCartSet";
            this.btnCartSet.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnCartSet.PaintImg = false;
            this.btnCartSet.Selected = false;
            this.btnCartSet.ShineColor = System.Drawing.Color.Empty;
            this.btnCartSet.Size = new System.Drawing.Size(75, 23);
            this.btnCartSet.TabIndex = 7;
            this.btnCartSet.Tabno1 = "2";
            this.btnCartSet.Text = "设置(&M)";
            this.btnCartSet.UseVisualStyleBackColor = false;
            this.btnCartSet.Click += new System.EventHandler(this.btnCartSet_Click);
            // 
            // btnSetDiningTableNo
            // 
            this.btnSetDiningTableNo.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSetDiningTableNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSetDiningTableNo.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSetDiningTableNo.GlowColor = System.Drawing.Color.Empty;
            this.btnSetDiningTableNo.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnSetDiningTableNo.LeftOrRight = true;
            this.btnSetDiningTableNo.Location = new System.Drawing.Point(83, 4);
            this.btnSetDiningTableNo.Name = "btnSetDiningTableNo";
            this.btnSetDiningTableNo.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnSetDiningTableNo.PaintImg = false;
            this.btnSetDiningTableNo.Selected = false;
            this.btnSetDiningTableNo.ShineColor = System.Drawing.Color.Empty;
            this.btnSetDiningTableNo.Size = new System.Drawing.Size(118, 23);
            this.btnSetDiningTableNo.TabIndex = 6;
            this.btnSetDiningTableNo.Tabno1 = "2";
            this.btnSetDiningTableNo.Text = "台位号作为台卡号";
            this.btnSetDiningTableNo.UseVisualStyleBackColor = false;
            this.btnSetDiningTableNo.Click += new System.EventHandler(this.btnSetDiningTableNo_Click);
            // 
            // btnMoreCards
            // 
            this.btnMoreCards.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnMoreCards.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnMoreCards.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnMoreCards.GlowColor = System.Drawing.Color.Empty;
            this.btnMoreCards.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnMoreCards.LeftOrRight = true;
            this.btnMoreCards.Location = new System.Drawing.Point(207, 5);
            this.btnMoreCards.Name = "btnMoreCards";
            this.btnMoreCards.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnMoreCards.PaintImg = false;
            this.btnMoreCards.Selected = false;
            this.btnMoreCards.ShineColor = System.Drawing.Color.Empty;
            this.btnMoreCards.Size = new System.Drawing.Size(94, 23);
            this.btnMoreCards.TabIndex = 6;
            this.btnMoreCards.Tabno1 = "2";
            this.btnMoreCards.Text = "批量制卡(&P)";
            this.btnMoreCards.UseVisualStyleBackColor = false;
            this.btnMoreCards.Visible = false;
            this.btnMoreCards.Click += new System.EventHandler(this.btnMoreCards_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCancel.GlowColor = System.Drawing.Color.Empty;
            this.btnCancel.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnCancel.LeftOrRight = false;
            this.btnCancel.Location = new System.Drawing.Point(500, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnCancel.PaintImg = false;
            this.btnCancel.Selected = false;
            this.btnCancel.ShineColor = System.Drawing.Color.Empty;
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Tabno1 = "1";
            this.btnCancel.Text = "退出(Esc)";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // btnCreateCard
            // 
            this.btnCreateCard.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCreateCard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCreateCard.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCreateCard.GlowColor = System.Drawing.Color.Empty;
            this.btnCreateCard.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnCreateCard.LeftOrRight = true;
            this.btnCreateCard.Location = new System.Drawing.Point(83, 4);
            this.btnCreateCard.Name = "btnCreateCard";
            this.btnCreateCard.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnCreateCard.PaintImg = false;
            this.btnCreateCard.Selected = false;
            this.btnCreateCard.ShineColor = System.Drawing.Color.Empty;
            this.btnCreateCard.Size = new System.Drawing.Size(75, 23);
            this.btnCreateCard.TabIndex = 1;
            this.btnCreateCard.Tabno1 = "2";
            this.btnCreateCard.Text = "制卡(&S)";
            this.btnCreateCard.UseVisualStyleBackColor = false;
            this.btnCreateCard.Visible = false;
            this.btnCreateCard.Click += new System.EventHandler(this.sButtonEx5_Click);
            // 
            // dgvDiningTables
            // 
            this.dgvDiningTables.AllowUserToAddRows = false;
            this.dgvDiningTables.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dgvDiningTables.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDiningTables.AutoGenerateColumns = false;
            this.dgvDiningTables.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvDiningTables.BackgroundColor = System.Drawing.Color.White;
            this.dgvDiningTables.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvDiningTables.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvDiningTables.ColumnDeep = 1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvDiningTables.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvDiningTables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDiningTables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.noDataGridViewTextBoxColumn,
            this.diningTableNameDataGridViewTextBoxColumn,
            this.diningAreaNameDataGridViewTextBoxColumn,
            this.cardNoDataGridViewTextBoxColumn,
            this.cardPWDDataGridViewTextBoxColumn});
            this.dgvDiningTables.ColumnTreeView = null;
            this.dgvDiningTables.DataSource = this.bindingSourceTableCards;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(220, 240, 255);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvDiningTables.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvDiningTables.DisplayRowNumber = false;
            this.dgvDiningTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDiningTables.GridColor = System.Drawing.SystemColors.Control;
            this.dgvDiningTables.Location = new System.Drawing.Point(0, 33);
            this.dgvDiningTables.MultiSelect = false;
            this.dgvDiningTables.Name = "dgvDiningTables";
            this.dgvDiningTables.ReadOnly = true;
            this.dgvDiningTables.RowTemplate.Height = 23;
            this.dgvDiningTables.SelectBackColor = System.Drawing.Color.FromArgb(220, 240, 255);
            this.dgvDiningTables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDiningTables.Size = new System.Drawing.Size(580, 633);
            this.dgvDiningTables.TabIndex = 4;
            this.dgvDiningTables.DoubleClick += new System.EventHandler(this.btnCartSet_Click);
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
            this.idDataGridViewTextBoxColumn.HeaderText = "Id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            this.idDataGridViewTextBoxColumn.Visible = false;
            // 
            // noDataGridViewTextBoxColumn
            // 
            this.noDataGridViewTextBoxColumn.DataPropertyName = "No";
            this.noDataGridViewTextBoxColumn.HeaderText = "台位编号";
            this.noDataGridViewTextBoxColumn.Name = "noDataGridViewTextBoxColumn";
            this.noDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // diningTableNameDataGridViewTextBoxColumn
            // 
            this.diningTableNameDataGridViewTextBoxColumn.DataPropertyName = "DiningTableName";
            this.diningTableNameDataGridViewTextBoxColumn.HeaderText = "名称";
            this.diningTableNameDataGridViewTextBoxColumn.Name = "diningTableNameDataGridViewTextBoxColumn";
            this.diningTableNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // diningAreaNameDataGridViewTextBoxColumn
            // 
            this.diningAreaNameDataGridViewTextBoxColumn.DataPropertyName = "DiningAreaName";
            this.diningAreaNameDataGridViewTextBoxColumn.HeaderText = "区域";
            this.diningAreaNameDataGridViewTextBoxColumn.Name = "diningAreaNameDataGridViewTextBoxColumn";
            this.diningAreaNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // cardNoDataGridViewTextBoxColumn
            // 
            this.cardNoDataGridViewTextBoxColumn.DataPropertyName = "CardNo";
            this.cardNoDataGridViewTextBoxColumn.HeaderText = "台位卡号";
            this.cardNoDataGridViewTextBoxColumn.Name = "cardNoDataGridViewTextBoxColumn";
            this.cardNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.cardNoDataGridViewTextBoxColumn.Width = 200;
            // 
            // cardPWDDataGridViewTextBoxColumn
            // 
            this.cardPWDDataGridViewTextBoxColumn.DataPropertyName = "CardPWD";
            this.cardPWDDataGridViewTextBoxColumn.HeaderText = "密码";
            this.cardPWDDataGridViewTextBoxColumn.Name = "cardPWDDataGridViewTextBoxColumn";
            this.cardPWDDataGridViewTextBoxColumn.ReadOnly = true;
            this.cardPWDDataGridViewTextBoxColumn.Visible = false;
            // 
            // bindingSourceTableCards
            // 
            this.bindingSourceTableCards.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSet.View_DiningTableCardsDataTable);
            // 
            // FrmDiningTableCards
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(580, 666);
            this.Controls.Add(this.dgvDiningTables);
            this.Controls.Add(this.sPanelEx2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDiningTableCards";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "台位卡设置";
            this.Load += new System.EventHandler(this.FrmDiningTableCards_Load);
            this.sPanelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDiningTables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceTableCards)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
