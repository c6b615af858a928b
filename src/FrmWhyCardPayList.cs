/*
 * A read-only dialog that lists member card payment rows and shows one amount, either stored-value
 * spend or points deduction. Callers set WshInterface, PayAmount and IsCardPay before showing it,
 * because the Load handler reads those fields once to bind the grid, pick the label and fill the
 * disabled amount box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Generic;
using System.Runtime.InteropServices;
using Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;
namespace Obneza.Meal {
    public class FrmWhyCardPayList:Form {
        #region 设计器变量
         
        private IContainer components = null;
        private GroupBox sGroupBoxEx1;
        private SButtonEx btnCancel;
        private DataGridView dgvWshCoupon;
        private BindingSource bindingSourceCard;
        private GroupBox gbUseMoney;
        private Label label1;
        private TextBox tbUseCardMoney;
        #endregion
        
        private DataGridViewTextBoxColumn cardNoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn cardPossWordDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn customerMobileDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn useAmountDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn consumeTimesDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deltaTimesDataGridViewTextBoxColumn;
        /// <summary>
        /// Must be set before the form loads: Load reads its WhyCPDt without a null check on this
        /// field.
        /// </summary>
        private WeiShengHuoInterface wshInterface;
        private Guid mBillId;
        private decimal mPayAmount;
        /// <summary>
        /// Defaults to false, so unless a caller sets IsCardPay the label switches to the
        /// points-deduction wording.
        /// </summary>
        private bool isCardPay;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
            this.sGroupBoxEx1 = new GroupBox();
            this.dgvWshCoupon = new DataGridView();
            this.cardNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.cardPossWordDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.customerMobileDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.useAmountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.consumeTimesDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deltaTimesDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.bindingSourceCard = new BindingSource(this.components);
            this.btnCancel = new SButtonEx();
            this.gbUseMoney = new GroupBox();
            this.tbUseCardMoney = new TextBox();
            this.label1 = new Label();
            this.sGroupBoxEx1.SuspendLayout();
            ((ISupportInitialize)(this.dgvWshCoupon)).BeginInit();
            ((ISupportInitialize)(this.bindingSourceCard)).BeginInit();
            this.gbUseMoney.SuspendLayout();
            this.SuspendLayout();
            // 
            // sGroupBoxEx1
            // 
            this.sGroupBoxEx1.BackColor = Color.Transparent;
            this.sGroupBoxEx1.Controls.Add(this.dgvWshCoupon);
            this.sGroupBoxEx1.Location = new Point(4, 77);
            this.sGroupBoxEx1.Name = "sGroupBoxEx1";
            this.sGroupBoxEx1.Size = new Size(647, 345);
            this.sGroupBoxEx1.TabIndex = 3;
            this.sGroupBoxEx1.TabStop = false;
            this.sGroupBoxEx1.Text = "会员支付信息";
            // 
            // dgvWshCoupon
            // 
            this.dgvWshCoupon.AllowUserToAddRows = false;
            this.dgvWshCoupon.AllowUserToDeleteRows = false;
            alternatingStyle.BackColor = Color.WhiteSmoke;
            this.dgvWshCoupon.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dgvWshCoupon.AutoGenerateColumns = false;
            this.dgvWshCoupon.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            this.dgvWshCoupon.BackgroundColor = Color.White;
            this.dgvWshCoupon.BorderStyle = BorderStyle.Fixed3D;
            this.dgvWshCoupon.CellBorderStyle = DataGridViewCellBorderStyle.Raised;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = Color.FromArgb(242, 250, 253);
            headerStyle.Font = new Font("宋体", 12F);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.Padding = new Padding(0, 5, 0, 5);
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.ControlText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dgvWshCoupon.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvWshCoupon.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWshCoupon.Columns.AddRange(new DataGridViewColumn[] {
            this.cardNoDataGridViewTextBoxColumn,
            this.cardPossWordDataGridViewTextBoxColumn,
            this.customerMobileDataGridViewTextBoxColumn,
            this.useAmountDataGridViewTextBoxColumn,
            this.consumeTimesDataGridViewTextBoxColumn,
            this.deltaTimesDataGridViewTextBoxColumn});
            this.dgvWshCoupon.DataSource = this.bindingSourceCard;
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = SystemColors.Window;
            defaultStyle.Font = new Font("宋体", 12F);
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.SelectionBackColor = Color.FromArgb(220, 240, 255);
            defaultStyle.SelectionForeColor = Color.FromArgb(0, 0, 0);
            defaultStyle.WrapMode = DataGridViewTriState.False;
            this.dgvWshCoupon.DefaultCellStyle = defaultStyle;
            this.dgvWshCoupon.GridColor = SystemColors.Control;
            this.dgvWshCoupon.Location = new Point(7, 19);
            this.dgvWshCoupon.MultiSelect = false;
            this.dgvWshCoupon.Name = "dgvWshCoupon";
            this.dgvWshCoupon.ReadOnly = true;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("宋体", 12F);
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.Padding = new Padding(5);
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.ControlText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.dgvWshCoupon.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dgvWshCoupon.RowHeadersVisible = false;
            this.dgvWshCoupon.RowHeadersWidth = 35;
            rowsStyle.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            rowsStyle.Padding = new Padding(0, 5, 0, 5);
            this.dgvWshCoupon.RowsDefaultCellStyle = rowsStyle;
            this.dgvWshCoupon.RowTemplate.Height = 100;
            this.dgvWshCoupon.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvWshCoupon.Size = new Size(631, 320);
            this.dgvWshCoupon.TabIndex = 47;
            // 
            // cardNoDataGridViewTextBoxColumn
            // 
            this.cardNoDataGridViewTextBoxColumn.DataPropertyName = "CardNo";
            this.cardNoDataGridViewTextBoxColumn.HeaderText = "卡号";
            this.cardNoDataGridViewTextBoxColumn.Name = "cardNoDataGridViewTextBoxColumn";
            this.cardNoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // cardPossWordDataGridViewTextBoxColumn
            // 
            this.cardPossWordDataGridViewTextBoxColumn.DataPropertyName = "CardPossWord";
            this.cardPossWordDataGridViewTextBoxColumn.HeaderText = "客户";
            this.cardPossWordDataGridViewTextBoxColumn.Name = "cardPossWordDataGridViewTextBoxColumn";
            this.cardPossWordDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // customerMobileDataGridViewTextBoxColumn
            // 
            this.customerMobileDataGridViewTextBoxColumn.DataPropertyName = "CustomerMobile";
            this.customerMobileDataGridViewTextBoxColumn.HeaderText = "电话";
            this.customerMobileDataGridViewTextBoxColumn.Name = "customerMobileDataGridViewTextBoxColumn";
            this.customerMobileDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // useAmountDataGridViewTextBoxColumn
            // 
            this.useAmountDataGridViewTextBoxColumn.DataPropertyName = "UseAmount";
            this.useAmountDataGridViewTextBoxColumn.HeaderText = "使用储值";
            this.useAmountDataGridViewTextBoxColumn.Name = "useAmountDataGridViewTextBoxColumn";
            this.useAmountDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // consumeTimesDataGridViewTextBoxColumn
            // 
            this.consumeTimesDataGridViewTextBoxColumn.DataPropertyName = "consumeTimes";
            this.consumeTimesDataGridViewTextBoxColumn.HeaderText = "消耗积分";
            this.consumeTimesDataGridViewTextBoxColumn.Name = "consumeTimesDataGridViewTextBoxColumn";
            this.consumeTimesDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deltaTimesDataGridViewTextBoxColumn
            // 
            this.deltaTimesDataGridViewTextBoxColumn.DataPropertyName = "consumeAmount";
            this.deltaTimesDataGridViewTextBoxColumn.HeaderText = "抵扣金额";
            this.deltaTimesDataGridViewTextBoxColumn.Name = "deltaTimesDataGridViewTextBoxColumn";
            this.deltaTimesDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bindingSourceCard
            // 
            this.bindingSourceCard.DataSource = typeof(Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable);
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = Cursors.Default;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Popup;
            this.btnCancel.Font = new Font("宋体", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.ForeColor = Color.FromArgb(0, 0, 0);
            this.btnCancel.GlowColor = Color.Empty;
            this.btnCancel.InnerBorderColor = Color.Empty;
            this.btnCancel.LeftOrRight = false;
            this.btnCancel.Location = new Point(535, 428);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OuterBorderColor = Color.Empty;
            this.btnCancel.PaintImg = false;
            this.btnCancel.Selected = false;
            this.btnCancel.ShineColor = Color.Empty;
            this.btnCancel.Size = new Size(116, 44);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Tabno1 = null;
            this.btnCancel.Text = "退出(Esc)";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // gbUseMoney
            // 
            this.gbUseMoney.BackColor = Color.Transparent;
            this.gbUseMoney.Controls.Add(this.tbUseCardMoney);
            this.gbUseMoney.Controls.Add(this.label1);
            this.gbUseMoney.Location = new Point(4, 5);
            this.gbUseMoney.Name = "gbUseMoney";
            this.gbUseMoney.Size = new Size(647, 66);
            this.gbUseMoney.TabIndex = 4;
            this.gbUseMoney.TabStop = false;
            // 
            // tbUseCardMoney
            // 
            this.tbUseCardMoney.Enabled = false;
            this.tbUseCardMoney.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.tbUseCardMoney.Location = new Point(179, 20);
            this.tbUseCardMoney.Name = "tbUseCardMoney";
            this.tbUseCardMoney.Size = new Size(188, 31);
            this.tbUseCardMoney.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(16, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(157, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "使用储值金额：";
            // 
            // FrmWhyCardPayList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(234, 242, 253);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(659, 484);
            this.Controls.Add(this.gbUseMoney);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.sGroupBoxEx1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmWhyCardPayList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "微会员";
            this.Load += new EventHandler(this.FrmWshUseTickets_Load);
            this.sGroupBoxEx1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvWshCoupon)).EndInit();
            ((ISupportInitialize)(this.bindingSourceCard)).EndInit();
            this.gbUseMoney.ResumeLayout(false);
            this.gbUseMoney.PerformLayout();
            this.ResumeLayout(false);
        }

        public WeiShengHuoInterface WshInterface
        {
            get { return wshInterface; }
            set { wshInterface = value; }
        }

        public Guid BillId
        {
            get { return mBillId; }
            set { mBillId = value; }
        }

        public decimal PayAmount
        {
            get { return mPayAmount; }
            set { mPayAmount = value; }
        }

        /// <summary>
        /// 是否储值支付(否则为积分抵扣)
        /// </summary>
        public bool IsCardPay
        {
            get {
                return isCardPay; }
            set { isCardPay = value; }
        }
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public FrmWhyCardPayList() {
            // Builds the controls and wires Load, so the properties can still be set after
            // construction and before Show.
            InitializeComponent();
        }
        #region 控件事件
        

        #region  界面相关
         
           
        /// <summary>
        /// If WhyCPDt is null the grid keeps the design-time typed table and shows no rows.
        /// </summary>
        private void FrmWshUseTickets_Load(object sender,EventArgs e) {
            if (wshInterface.WhyCPDt != null) {
                bindingSourceCard.DataSource = wshInterface.WhyCPDt;
                // Mono's grid maps its columns only when its own DataSource is set: bound again,
                // it shows the payments' values.
                dgvWshCoupon.DataSource = null;
                dgvWshCoupon.DataSource = bindingSourceCard;
            }
            if (!isCardPay) {
                // The disabled box then shows the points deduction amount instead of stored-value
                // spend.
                label1.Text = "积分抵扣金额";
            }
            // The "0.00" format always gives two decimals, e.g. 12.5 shows as "12.50".
            tbUseCardMoney.Text = mPayAmount.ToString("0.00");
        }
        #endregion
        #endregion

    }
}
