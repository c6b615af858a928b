/*
 * Shows a read-only view of a restaurant bill together with every reversed version of it, each
 * rendered as a printed-bill DataWindow plus an order tree in a vertical scrolling panel.
 * FrmReversesDetails_Load looks up the bill named by BillNo, then builds each view in the same
 * order: item rows from SetOrderFoodsDisplay, a text footer of non-zero totals laid out in
 * columns, payment lines from SetPaymentDisplay, header fields, and finally the order tree from
 * createTreeOrderFood. The footer is assembled in shared fields such as footDisplay, columns,
 * columnlength, templine, footDisplayClubCard and footDisplaySign. SetPaymentDisplay appends to
 * and resets some of these fields, so it must run after the totals are written and before the
 * payment section is closed. A check box switches every view between the printed bill and the
 * tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters;
using Obneza.Generic;
using Obneza.CRM;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.MealReportsDataSet;
using static Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using System.IO;
using static Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet;

namespace Obneza.Meal
{
	/// <summary>
	/// Each bill view is a UserDataWindowTree holding a DataWindow (dw_printbill), a tree
	/// (tv_printbill) and a label (labeltimes). The form assumes every control in flowLayoutPanel
	/// is one of these views.
	/// </summary>
	public class FrmReversesDetails : Form
	{
		public FrmReversesDetails()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Releases the designer container only when disposing is true, then defers to
		/// Form.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        /// <summary>
        /// Builds a fixed-size, centered dialog. The scrolling top-down flowLayoutPanel fills the
        /// area above a 27-pixel bottom strip that holds the view toggle on the left and the exit
        /// button on the right. The exit button's Cancel dialog result, the CheckedChanged handler
        /// and the Load and KeyDown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExit = new Obneza.Generic.SButtonEx();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 622);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(903, 27);
            this.panel1.TabIndex = 1;
            // 
            // btnExit
            // 
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnExit.GlowColor = System.Drawing.Color.Empty;
            this.btnExit.InnerBorderColor = System.Drawing.Color.Empty;
            this.btnExit.LeftOrRight = false;
            this.btnExit.Location = new System.Drawing.Point(822, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.OuterBorderColor = System.Drawing.Color.Empty;
            this.btnExit.PaintImg = false;
            this.btnExit.Selected = false;
            this.btnExit.ShineColor = System.Drawing.Color.Empty;
            this.btnExit.Size = new System.Drawing.Size(81, 27);
            this.btnExit.TabIndex = 1;
            this.btnExit.Tabno1 = null;
            this.btnExit.Text = "退出(Esc)";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.sButtonEx1_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(12, 6);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(72, 16);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "查看菜单";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(903, 622);
            this.flowLayoutPanel.TabIndex = 2;
            // 
            // FrmReversesDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(234, 242, 253);
            this.ClientSize = new System.Drawing.Size(903, 649);
            this.Controls.Add(this.flowLayoutPanel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmReversesDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "返位详细列表";
            this.Load += new System.EventHandler(this.FrmReversesDetails_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmReversesDetails_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Designer container that Dispose releases; it stays null unless the designer adds
        /// components to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private Obneza.Generic.SButtonEx btnExit;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// Receives the current bill's view first, then all reversed views in one AddRange call, so
        /// the current bill is always at the top.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        /// <summary>
        /// Builds every bill view when the form opens, so BillNo must be set before the form is
        /// shown. On the current bill, the footer layout (font, footwidth, columns) comes from the
        /// template. The same footer logic is then repeated for each reversed bill.
        /// </summary>
        private void FrmReversesDetails_Load(object sender, EventArgs e)
        {
            // With KeyPreview on, FrmReversesDetails_KeyDown sees Esc before child controls do.
            // CancelButton also maps Esc to btnExit.
            this.CancelButton = btnExit;
            this.KeyPreview = true;
            UserDataWindowTree userdwtree = new UserDataWindowTree();
            // A template file named 结账单.psr in the startup folder takes priority. Otherwise
            // d_printbill is loaded from the mealdw.pbl library there. The reversed views repeat
            // this same choice.
            if (File.Exists(Application.StartupPath + "\\结账单.psr"))
            {
                userdwtree.dw_printbill.DataWindowObject = "结账单.psr";
            }
            else
            {
                userdwtree.dw_printbill.LibraryList = System.Windows.Forms.Application.StartupPath + "\\mealdw.pbl";
                userdwtree.dw_printbill.DataWindowObject = "d_printbill";
            }
            // The current view is added before the bill lookup, so it sits first in the panel even
            // though it is filled in later.
            this.flowLayoutPanel.Controls.Add(userdwtree);
            billsrow = mealbusiness.GetABill(m_billNo);

            // A null result means there is no bill to show. The form closes during Load and
            // returns before any reversed bills are queried.
            if (billsrow == null)
            {
                HshotelMessage.CheckInformationMessage("原结账记录已联台结账或作废，不能查看详细信息！");
                this.Close();
                return;
            }
            // The serial number is read once from the current bill and later written into every
            // view, reversed ones included.
            mSequenceNo = mealbusiness.GetSerialNoByBillId(billsrow.Id);
            // The footer goes into t_footall when t_footinsummary is hidden ("0"), and otherwise
            // into t_footinsummary. The chosen object's font and width set the footer layout. The
            // height property loses its first character before conversion; for example, "-9"
            // becomes 9.
            if (userdwtree.dw_printbill.GetProperty("t_footinsummary.visible") == "0")
            {
                font = new Font(userdwtree.dw_printbill.GetProperty("t_footall.Font.Face"), Convert.ToInt32(userdwtree.dw_printbill.GetProperty("t_footall.Font.Height").Substring(1)));
                footwidth = Convert.ToInt32(userdwtree.dw_printbill.GetProperty("t_footall.Width"));
            }
            else
            {
                font = new Font(userdwtree.dw_printbill.GetProperty("t_footinsummary.Font.Face"), Convert.ToInt32(userdwtree.dw_printbill.GetProperty("t_footinsummary.Font.Height").Substring(1)));
                footwidth = Convert.ToInt32(userdwtree.dw_printbill.GetProperty("t_footinsummary.Width"));
            }
            if (billsrow != null)
            {
                // The hotel address and phone block is built once here. It is reused as the
                // closing part of every footer, the reversed ones included.
                footDisplayMessage = "酒店地址:" + HsHotelEnvironment.HotelBaseInfo.Address + "\r\n酒店电话:" + HsHotelEnvironment.HotelBaseInfo.Tel; 
                // The consumption total starts the footer. Its formatted width (slength) is the
                // width that later amounts are left-padded to. For example, a total of "1234.50"
                // (7 characters) with a discount of "20.00" (5 characters) gives "  20.00", so the
                // figures line up on the right.
                string s = "菜金合计:" + setDot(Math.Round(billsrow.VolumeOfConsumption, 2)) + "  ";
                int slength = setDot(Math.Round(billsrow.VolumeOfConsumption, 2)).Length;
                int templength = 0;
                Graphics g = this.CreateGraphics();
                SizeF ff = g.MeasureString(s, font);
                // Columns per footer line is the footer width divided by the measured pixel width
                // of the first entry, with the fraction dropped. For example, a width of 600 and
                // an entry 120 wide give 5, which the next step lowers to 4. A count of 3 or fewer
                // is kept as is.
                columns = Convert.ToInt32(Math.Truncate(footwidth / ff.Width));
                if (columns > 3)
                {
                    columns--;
                }
                // rowFlag counts the entries on the current footer line. The first entry, s,
                // already occupies slot 1.
                int rowFlag = 1;
                // The rule line has footwidth / 16 (rounded) + 3 characters. For example, a width
                // of 640 gives 40, so the loop runs 42 times on top of the starting character,
                // making 43 characters.
                templine = "─";
                for (int i = 0; i <= (Convert.ToInt32(Math.Round(footwidth / SinglelineWidth)) + 1); i++)
                {
                    templine = templine + "─";
                }
                footDisplay = templine + "\r\n" + s;
                // columnlength is the character width of one footer cell. SetPaymentDisplay pads
                // each payment entry to this width.
                columnlength = s.Length;
                string mvaluestring = "";
                // Each adjustment below is written only when it is non-zero, using the same
                // pattern: label, amount left-padded to slength, two spaces. If rowFlag has
                // reached columns, the entry starts a new line and rowFlag resets to 1; otherwise
                // it is appended and rowFlag grows. With columns = 3, line one holds the total
                // plus two entries, and every later line holds three.
                if (billsrow.ConsumeValue != 0)
                {
                    mvaluestring = "费用合计:";
                    templength = setDot(Math.Round(billsrow.ConsumeValue, 2)).Length;
                    // Padding applies only when the amount is narrower than the total. A wider
                    // amount is written as is, which pushes the rest of that line to the right.
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.ConsumeValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.ConsumeValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The member discount uses the same padding and column wrapping as the entry
                // above.
                if (billsrow.FoodClubDis != 0)
                {
                    mvaluestring = "会员优惠:";
                    templength = setDot(Math.Round(billsrow.FoodClubDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.FoodClubDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.FoodClubDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The leading full-width spaces in this label keep it the same character count as
                // the four-character labels.
                if (billsrow.DiscountValue != 0)
                {
                    mvaluestring = "　　折扣:";
                    templength = setDot(Math.Round(billsrow.DiscountValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.DiscountValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.DiscountValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }                
                // The price promotion amount follows the same column rules.
                if (billsrow.PricePromotionDis != 0)
                {
                    mvaluestring = "菜例促销:";
                    templength = setDot(Math.Round(billsrow.PricePromotionDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.PricePromotionDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.PricePromotionDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // From here on, each adjustment (charge discounts, gratis, oddment, derate, score
                // exchange and score compensation) uses the same layout, so the order of these
                // blocks sets the order of entries in the footer.
                if (billsrow.ConsumeClubDis != 0)
                {
                    mvaluestring = "费用优惠:";
                    templength = setDot(Math.Round(billsrow.ConsumeClubDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.ConsumeClubDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.ConsumeClubDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (billsrow.ConsumeDiscountValue != 0)
                {
                    mvaluestring = "费用折扣:";
                    templength = setDot(Math.Round(billsrow.ConsumeDiscountValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.ConsumeDiscountValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.ConsumeDiscountValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // A gratis amount is listed only when non-zero, like the others.
                if (billsrow.GratisValue != 0)
                {
                    mvaluestring = "　　赠送:";
                    templength = setDot(Math.Round(billsrow.GratisValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.GratisValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.GratisValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // An oddment is formatted like the other amounts, through setDot after rounding to
                // two places.
                if (billsrow.Oddment != 0)
                {
                    mvaluestring = "　　抹零:";
                    templength = setDot(Math.Round(billsrow.Oddment, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.Oddment, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.Oddment, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // A derate amount takes the next column slot, or starts a new line if the current
                // one is full.
                if (billsrow.DerateValue != 0)
                {
                    mvaluestring = "　　减免:";
                    templength = setDot(Math.Round(billsrow.DerateValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.DerateValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.DerateValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The score exchange amount is added only when non-zero.
                if (billsrow.ScoreExchangeFoodAmount != 0)
                {
                    mvaluestring = "积分兑换:";
                    templength = setDot(Math.Round(billsrow.ScoreExchangeFoodAmount, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.ScoreExchangeFoodAmount, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.ScoreExchangeFoodAmount, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The score compensation amount is the last optional adjustment before the pay
                // amount.
                if (billsrow.ScoreCompensateAmount != 0)
                {
                    mvaluestring = "积分抵扣:";
                    templength = setDot(Math.Round(billsrow.ScoreCompensateAmount, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(billsrow.ScoreCompensateAmount, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(billsrow.ScoreCompensateAmount, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The pay amount is always written, even when zero, and it takes part in the same
                // column wrapping.
                footDisplayFoodSum = "结账金额:" + setDot(Math.Round(billsrow.PayAmount, 2));
                if (rowFlag != columns)
                {
                    footDisplay = footDisplay + footDisplayFoodSum;
                    rowFlag++;
                }
                else
                {
                    rowFlag = 1;
                    footDisplay = footDisplay + "\r\n" + footDisplayFoodSum;
                }
                // Closes the totals section with a rule line and a line break. The payment entries
                // from SetPaymentDisplay then start on a fresh line.
                footDisplay = footDisplay + "\r\n" + templine + "\r\n";
                // Fills the item rows first, then appends the payment entries to footDisplay. The
                // payment step also sets the club card and sign texts used just below.
                SetOrderFoodsDisplay(billsrow.Id,userdwtree);
                SetPaymentDisplay(billsrow.Id, userdwtree);
                // Sorts the DataWindow by the template's own sort criteria after all item and
                // charge rows are inserted.
                userdwtree.dw_printbill.Sort();
                userdwtree.dw_printbill.SetProperty("tableno.text",billsrow.DiningTableNo + "(" + billsrow.DiningTableName + ")");
                userdwtree.dw_printbill.SetProperty("customernum.text",billsrow.NumberOfPersons.ToString());
                // A non-null BalanceSerialNo is also stored in billno. Each reversed view then
                // shows this number instead of its own BillNo.
                if (billsrow.BalanceSerialNo != null)
                {
                    billno = billsrow.BalanceSerialNo.ToString();
                    userdwtree.dw_printbill.SetProperty("serialno.text", billsrow.BalanceSerialNo.ToString());
                }
                userdwtree.dw_printbill.SetProperty("begintime.text", billsrow.ArrangeDatetime.ToString());
                userdwtree.dw_printbill.SetProperty("t_syy.text", billsrow.OperatorName);
                userdwtree.dw_printbill.SetProperty("sequenceno.text", (mSequenceNo==null)?string.Empty:mSequenceNo);
                // The finish time is written only when the bill has a payment time; otherwise the
                // template's default text stays.
                if (!billsrow.IsPayDatetimeNull())
                {
                    userdwtree.dw_printbill.SetProperty("overtime.text", billsrow.PayDatetime.ToString());
                }
                // With payments present, the payment section is closed with a rule line. If the
                // last payment row ended a line, no extra line break is added. Next come the
                // optional club card block, the hotel block and the optional sign lines. Without
                // payments, only the hotel block follows the totals.
                if (mealbusiness.GetPaymentList(billsrow.Id).Rows.Count > 0)
                {
                    if (footDisplay.Substring(footDisplay.Length - 2, 2) == "\r\n")
                    {
                        footDisplay = footDisplay + templine + "\r\n";
                    }
                    else
                    {
                        footDisplay = footDisplay + "\r\n" + templine + "\r\n";
                    }
                    if (footDisplayClubCard.Length > 0)
                    {
                        footDisplay = footDisplay + footDisplayClubCard + "\r\n" + templine + "\r\n";
                    }
                    footDisplay = footDisplay + footDisplayMessage + "\r\n" + templine;
                    if (footDisplaySign.Length > 0)
                    {
                        footDisplay = footDisplay + "\r\n" + footDisplaySign;
                    }
                }
                else
                {
                    footDisplay = footDisplay + footDisplayMessage + "\r\n" + templine;
                }
                // Writes the finished footer to the same text object whose font and width were
                // measured above.
                if (userdwtree.dw_printbill.GetProperty("t_footinsummary.visible") == "1")
                {
                    userdwtree.dw_printbill.SetProperty("t_footinsummary.text", footDisplay);
                }
                else
                {
                    userdwtree.dw_printbill.SetProperty("t_footall.text", footDisplay);
                }
                // setdwitemdisplay has an empty body, so this call changes nothing.
                setdwitemdisplay(true,userdwtree);
                // Builds the tree view from the tables arranged under this bill.
                arrangetable = mealbusiness.GetArrangedTablesByBill(billsrow.Id);
                createTreeOrderFood(arrangetable,userdwtree);
            }
            // Fetches the reversed versions of the same bill number. The descending pay-time sort
            // is set on DefaultView, while the loop below walks the Rows collection.
            reversedbillsdatetable = mealbusiness.GetReversedBills(m_billNo);
            reversedbillsdatetable.DefaultView.Sort = "PayDatetime desc";
            // The array holds one view per reversed bill and is filled from its last slot
            // backwards. The first row walked ends up last in the panel.
            UserDataWindowTree[] Tabpages = new UserDataWindowTree[reversedbillsdatetable.Rows.Count];
            int tempnumberflag = reversedbillsdatetable.Rows.Count - 1;
            int templastnumber = 0;
            // Each reversed bill gets a new view built the same way as the current one. Redraw is
            // off while it is filled. The footer state fields are rebuilt from scratch for every
            // row.
            foreach (V_ReversedBillsRow row in reversedbillsdatetable.Rows)
            {
                UserDataWindowTree usertempdw = new UserDataWindowTree();
                if (File.Exists(Application.StartupPath + "\\结账单.psr"))
                {
                    usertempdw.dw_printbill.DataWindowObject = "结账单.psr";
                }
                else
                {
                    usertempdw.dw_printbill.LibraryList = System.Windows.Forms.Application.StartupPath + "\\mealdw.pbl";
                    usertempdw.dw_printbill.DataWindowObject = "d_printbill";
                }
                Tabpages[tempnumberflag] = usertempdw;
                usertempdw.dw_printbill.SetRedrawOff();
                SetOrderFoodsDisplay(row.Id, usertempdw); 
                // Sets the finish time for this reversed bill only when its payment time is
                // present.
                if (!row.IsPayDatetimeNull())
                {
                    usertempdw.dw_printbill.SetProperty("overtime.text", row.PayDatetime.ToString());
                }
                // The footer starts again from this bill's own consumption total. Its width sets
                // slength and the column count for this view.
                s = "菜金合计:" + setDot(Math.Round(row.VolumeOfConsumption, 2)) + "  ";
                slength = setDot(Math.Round(row.VolumeOfConsumption, 2)).Length;
                templength = 0;
                if (g == null)
                {
                    g = this.CreateGraphics();
                }
                ff = g.MeasureString(s, font);
                // Here the column count is used as measured; the decrement applied to the current
                // bill when it exceeds 3 is not applied.
                columns = Convert.ToInt32(Math.Truncate(footwidth / ff.Width));
                rowFlag = 1;
                // The rule line is rebuilt from the same footwidth, so it has the same length as
                // the current bill's line.
                templine = "─";

                for (int i = 0; i <= (Convert.ToInt32(Math.Round(footwidth / SinglelineWidth)) + 1); i++)
                {
                    templine = templine + "─";
                }
                footDisplay = templine + "\r\n" + s;
                columnlength = s.Length;
                mvaluestring = "";
                // These adjustment blocks mirror the current bill's, reading each field from the
                // reversed row instead.
                if (row.ConsumeValue != 0)
                {
                    mvaluestring = "费用合计:";
                    templength = setDot(Math.Round(row.ConsumeValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.ConsumeValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.ConsumeValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.FoodClubDis != 0)
                {
                    mvaluestring = "会员优惠:";
                    templength = setDot(Math.Round(row.FoodClubDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.FoodClubDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.FoodClubDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.DiscountValue != 0)
                {
                    mvaluestring = "　　折扣:";
                    templength = setDot(Math.Round(row.DiscountValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.DiscountValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.DiscountValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.PricePromotionDis != 0)
                {
                    mvaluestring = "菜例促销:";
                    templength = setDot(Math.Round(row.PricePromotionDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.PricePromotionDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.PricePromotionDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.ConsumeClubDis != 0)
                {
                    mvaluestring = "费用优惠:";
                    templength = setDot(Math.Round(row.ConsumeClubDis, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.ConsumeClubDis, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.ConsumeClubDis, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.ConsumeDiscountValue != 0)
                {
                    mvaluestring = "费用折扣:";
                    templength = setDot(Math.Round(row.ConsumeDiscountValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.ConsumeDiscountValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.ConsumeDiscountValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.GratisValue != 0)
                {
                    mvaluestring = "　　赠送:";
                    templength = setDot(Math.Round(row.GratisValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.GratisValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.GratisValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.Oddment != 0)
                {
                    mvaluestring = "　　抹零:";
                    templength = setDot(Math.Round(row.Oddment, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.Oddment, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.Oddment, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.DerateValue != 0)
                {
                    mvaluestring = "　　减免:";
                    templength = setDot(Math.Round(row.DerateValue, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.DerateValue, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.DerateValue, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.ScoreExchangeFoodAmount != 0)
                {
                    mvaluestring = "积分兑换:";
                    templength = setDot(Math.Round(row.ScoreExchangeFoodAmount, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.ScoreExchangeFoodAmount, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.ScoreExchangeFoodAmount, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                if (row.ScoreCompensateAmount != 0)
                {
                    mvaluestring = "积分抵扣:";
                    templength = setDot(Math.Round(row.ScoreCompensateAmount, 2)).Length;
                    if (templength < slength)
                    {
                        mvaluestring = mvaluestring + createFoodSumString(slength - templength, setDot(Math.Round(row.ScoreCompensateAmount, 2)), "left") + "  ";
                    }
                    else
                    {
                        mvaluestring = mvaluestring + setDot(Math.Round(row.ScoreCompensateAmount, 2)) + "  ";
                    }
                    if (rowFlag != columns)
                    {
                        footDisplay = footDisplay + mvaluestring;
                        rowFlag++;
                    }
                    else
                    {
                        rowFlag = 1;
                        footDisplay = footDisplay + "\r\n" + mvaluestring;
                    }
                }
                // The pay amount closes the totals for this reversed bill, using the same wrapping
                // rule.
                footDisplayFoodSum = "结账金额:" + setDot(Math.Round(row.PayAmount, 2));
                if (rowFlag != columns)
                {
                    footDisplay = footDisplay + footDisplayFoodSum;
                    rowFlag++;
                }
                else
                {
                    rowFlag = 1;
                    footDisplay = footDisplay + "\r\n" + footDisplayFoodSum;
                }
                footDisplay = footDisplay + "\r\n" + templine + "\r\n";
                // The payment entries must be appended before the payment section is closed below.
                // The call also resets and refills the club card and sign texts for this bill.
                SetPaymentDisplay(row.Id,usertempdw);
                if (mealbusiness.GetPaymentList(row.Id).Rows.Count > 0)
                {
                    if (footDisplay.Substring(footDisplay.Length - 2, 2) == "\r\n")
                    {
                        footDisplay = footDisplay + templine + "\r\n";
                    }
                    else
                    {
                        footDisplay = footDisplay + "\r\n" + templine + "\r\n";
                    }
                    if (footDisplayClubCard.Length > 0)
                    {
                        footDisplay = footDisplay + footDisplayClubCard + "\r\n" + templine + "\r\n";
                    }
                    footDisplay = footDisplay + footDisplayMessage + "\r\n" + templine;
                    if (footDisplaySign.Length > 0)
                    {
                        footDisplay = footDisplay + "\r\n" + footDisplaySign;
                    }
                }
                else
                {
                    footDisplay = footDisplay + footDisplayMessage + "\r\n" + templine;
                }
                // The footer target is chosen from the current bill's template property, read on
                // userdwtree, and written into this reversed view.
                if (userdwtree.dw_printbill.GetProperty("t_footinsummary.visible") == "1")
                {
                    usertempdw.dw_printbill.SetProperty("t_footinsummary.text", footDisplay);
                }
                else
                {
                    usertempdw.dw_printbill.SetProperty("t_footall.text", footDisplay);
                }
                usertempdw.dw_printbill.Sort();
                usertempdw.dw_printbill.SetProperty("tableno.text", row.DiningTableNo + "(" + row.DiningTableName + ")");
                // The headcount is optional on reversed rows and is shown as an empty string when
                // null.
                if (row.IsNumberOfPersonsNull())
                {
                    usertempdw.dw_printbill.SetProperty("customernum.text", "");
                }
                else
                {
                    usertempdw.dw_printbill.SetProperty("customernum.text", row.NumberOfPersons.ToString());
                }
                if (billno != null)
                {
                    usertempdw.dw_printbill.SetProperty("serialno.text", billno);
                }
                else
                {
                    usertempdw.dw_printbill.SetProperty("serialno.text", row.BillNo);
                }
                usertempdw.dw_printbill.SetProperty("begintime.text", row.ArrangeDatetime.ToString());
                // The cashier field shows the employee who performed the reversal, looked up by
                // ReverseOperatorId.
                usertempdw.dw_printbill.SetProperty("t_syy.text", memployee.GetAnEmployee(row.ReverseOperatorId).EmployeeName);
                usertempdw.dw_printbill.SetProperty("sequenceno.text", (mSequenceNo == null) ? string.Empty : mSequenceNo);
                setdwitemdisplay(true,usertempdw);
                // Redraw is turned back on only after all fields and the footer are set.
                usertempdw.dw_printbill.SetRedrawOn();
                arrangetable = mealbusiness.GetArrangedTablesByBill(row.Id);
                createTreeOrderFood(arrangetable,usertempdw);
                // Labels reversed views 1, 2, 3 in loop order. lastNumber keeps the count, so the
                // current bill is labeled one higher; with no reversed bills it shows 1.
                templastnumber++;
                lastNumber = templastnumber;
                usertempdw.labeltimes.Text = templastnumber.ToString();
                tempnumberflag--;
            }
            // Adds all reversed views at once, after the current bill's view that is already in
            // the panel.
            this.flowLayoutPanel.Controls.AddRange(Tabpages);
            // The marker text set here is what checkBox1_CheckedChanged compares against to leave
            // the printed bill hidden.
            if (billsrow == null)
            {
                userdwtree.labeltimes.Text = "并台,没有结账单";
                userdwtree.dw_printbill.Visible = false;
            }
            else
            {
                userdwtree.labeltimes.Text = Convert.ToString(lastNumber + 1);
            } 
        }
        /// <summary>
        /// Formats an amount with exactly two decimals by working on its string form. 12 becomes
        /// "12.00", 12.5 becomes "12.50", and longer fractions are cut to two digits after
        /// Math.Round has rounded them. The search for '.' relies on the current culture using a
        /// period as the decimal separator.
        /// </summary>
        private string setDot(decimal de)
        {
            string de1 = Math.Round(de, 2).ToString();
            int tempnum;
            string mde1;
            if (de1.LastIndexOf('.') < 0)
            {
                de1 = de1 + ".00";
            }
            else
            {
                tempnum = 0;
                tempnum = de1.LastIndexOf('.') + 1;
                mde1 = de1.Substring(tempnum);
                if (mde1.Length < 2)
                {
                    de1 = de1 + "0";
                }
                else
                {
                    de1 = de1.Substring(0, tempnum + 2);
                }
            }
            return de1;
        }
        /// <summary>
        /// Pads mstring with l spaces, on the left for "left" and on the right for any other arrow
        /// value. For example, l = 3 with "5.00" and "left" gives "   5.00". A zero or negative l
        /// returns the string unchanged.
        /// </summary>
        private string createFoodSumString(int l, string mstring, string arrow)
        {
            if (arrow == "left")
            {
                for (int i = 0; i < l; i++)
                {
                    mstring = " " + mstring;
                }
            }
            else
            {
                for (int i = 0; i < l; i++)
                {
                    mstring = mstring + " ";
                }
            }
            return mstring;
        }
        private void setdwitemdisplay(System.Boolean flag, UserDataWindowTree control)
        {
        }
        private string billno;
        /// <summary>
        /// Clears the DataWindow and refills it with the bill's ordered foods and time charges,
        /// then sorts it. The hotel name goes into the header first.
        /// </summary>
        private void SetOrderFoodsDisplay(Guid billid, UserDataWindowTree control)
        {
            control.dw_printbill.SetProperty("t_head.text", HsHotelEnvironment.HotelBaseInfo.HotelName);
            V_OrderFoodsDataTable orderfoodsdatatable = mealbusiness.GetPlacedOrderFoods(billid);
            control.dw_printbill.Reset();
            foreach (V_OrderFoodsRow row in orderfoodsdatatable.Rows)
            {
                // Each row is inserted at position 0, which in a DataWindow appends it at the end.
                // The returned row number is used for every column set on that row.
                int newrow = control.dw_printbill.InsertRow(0);
                control.dw_printbill.SetItemString(newrow, "foodname", row.FoodName);
                // The shown price is the list price minus the promotion discount. The club
                // discount is subtracted only in tempcost and in the line amount.
                control.dw_printbill.SetItemDecimal(newrow, "price", row.Price - row.PricePromotionDis);
                control.dw_printbill.SetItemString(newrow, "unit", row.Specification);
                control.dw_printbill.SetItemDecimal(newrow, "qty", row.Quantity);
                control.dw_printbill.SetItemDecimal(newrow, "discountcost_7", (decimal)row.Discount);
                control.dw_printbill.SetItemString(newrow, "foodtypeno", row.FoodTypeName);
                control.dw_printbill.SetItemString(newrow, "foodid", row.FoodId.ToString());
                // A failure writing tempcost is swallowed, so the row keeps the values already
                // set.
                try
                {
                    control.dw_printbill.SetItemDecimal(newrow, "tempcost", row.Price - row.ClubPriceDis - row.PricePromotionDis);
                }
                catch
                {
                }
                // Line amount = net unit price × quantity × discount percent / 100. For example,
                // price 50, club 5, promotion 0, quantity 2 and discount 90 give 45 × 2 × 90 / 100
                // = 81.
                decimal foodexpense = (row.Price - row.ClubPriceDis - row.PricePromotionDis) * row.Quantity * (decimal)row.Discount / 100;
                EnumOrderFoodCategory orderfoodcategory = (EnumOrderFoodCategory)row.OrderFoodCategory;
                // Only the two listed categories set cheep and present; rows of any other category
                // keep the DataWindow defaults for both columns.
                switch (orderfoodcategory)
                {
                    case EnumOrderFoodCategory.点菜:
                        control.dw_printbill.SetItemDecimal(newrow, "cheep", foodexpense);
                        // Score exchange is checked before promotion, so a row with both flags is
                        // marked "2".
                        if (row.IsScoreExchange)
                        {
                            control.dw_printbill.SetItemString(newrow, "present", "2");
                        }
                        else if (row.IsPromotion)
                        {
                            control.dw_printbill.SetItemString(newrow, "present", "促");
                        }
                        else
                        {
                            control.dw_printbill.SetItemString(newrow, "present", "0");
                        }
                        break;
                    // Gratis dishes are listed with a zero line amount and marked "1".
                    case EnumOrderFoodCategory.赠菜:
                        control.dw_printbill.SetItemDecimal(newrow, "cheep", 0);
                        control.dw_printbill.SetItemString(newrow, "present", "1");
                        break;
                }
            }
            {
                // Charge items, including reversed ones, are added as extra rows with quantity 1.
                // Each gets a fixed group value in foodtypeno and "费用" as the type name, so the
                // sort can group them apart from dishes.
                V_BillTimeChargesDataTable billchargedatatable = chargeitems.QueryBillChargesContainReversedByBillId(billid);
                if (billchargedatatable.Rows.Count > 0)
                {
                    foreach (V_BillTimeChargesRow billchargerow in billchargedatatable)
                    {
                        int newrow = control.dw_printbill.InsertRow(0);
                        control.dw_printbill.SetItemString(newrow, "foodname", billchargerow.ChargeItemsName);
                        control.dw_printbill.SetItemString(newrow, "unit", "");
                        control.dw_printbill.SetItemDecimal(newrow, "qty", 1);
                        control.dw_printbill.SetItemString(newrow, "foodtypeno", "重重重重");
                        control.dw_printbill.SetItemString(newrow, "foodtypename", "费用");
                        control.dw_printbill.SetItemString(newrow, "foodid", billchargerow.ChargeItemsId.ToString());
                        control.dw_printbill.SetItemDecimal(newrow, "discountcost_7", (decimal)billchargerow.Discount);
                        control.dw_printbill.SetItemDecimal(newrow, "price", billchargerow.Dues4Cosume);
                        // For charges, the line amount comes straight from Charge4Consume instead
                        // of being computed from price and discount.
                        control.dw_printbill.SetItemDecimal(newrow, "cheep", billchargerow.Charge4Consume);
                        try
                        {
                            control.dw_printbill.SetItemDecimal(newrow, "tempcost", billchargerow.Dues4Cosume - billchargerow.ConsumeDis);
                        }
                        catch
                        {
                        }
                    }
                }                  
                control.dw_printbill.Sort();
            }
        }
		/// <summary>
		/// Appends one padded entry per payment to footDisplay and wraps lines after columns
		/// entries. It first clears the club card and sign texts, so those reflect only this bill's
		/// payments. The local flag restarts at 1, so payments always begin a new column row,
		/// independent of rowFlag.
		/// </summary>
		private void SetPaymentDisplay(Guid guid, UserDataWindowTree control)
		{
			int flag = 1;
            footDisplayClubCard = "";
            footDisplaySign = "";
			foreach (V_PaymentListRow paymentListRow in mealbusiness.GetPaymentList(guid).Rows)
			{
                string paymentname = m_paymentmethod.GetAPaymentMethod(paymentListRow.PaymentMethodId).PaymentMethodName;
                // Payments with method id 5 look up the card by CardNo and set a
                // card-number-and-balance line. If the card is not found, the text is cleared.
                // With several such payments, the last one wins.
                if (paymentListRow.PaymentMethodId == 5)
                {
                mVCCRow = mClubCard.GetAClubCard(paymentListRow.CardNo);
                    if (mVCCRow != null)
                {
                    footDisplayClubCard = "会员卡号：" + paymentListRow.CardNo + "  余额：" + mVCCRow.Balance.ToString();
                }
                else
                {
                    footDisplayClubCard = "";
                    }
                }
                // Payments with method id 4 produce sign lines. These take the company and
                // customer names from billsrow, the current bill's row, even when a reversed bill
                // is being listed.
                if (paymentListRow.PaymentMethodId == 4)
                {
                    footDisplaySign = "签单单位：" + billsrow.CompanyName + "\r\n签单人：" + billsrow.CustomerName;
                }
                string tempstring = m_paymentmethod.GetAPaymentMethod(paymentListRow.PaymentMethodId).PaymentMethodName + ":" + setDot(paymentListRow.PayAmount);
                // Right-pads the entry to the footer cell width. For example, with columnlength
                // 13, a 9-character entry gets 4 trailing spaces, while a longer one stays
                // unpadded.
                string displaystring = createFoodSumString(columnlength - tempstring.Length, tempstring, "right");
                // A full row gets a trailing line break. This is why Load checks whether
                // footDisplay already ends with "\r\n" before adding the next rule line.
                if (flag == columns)
                {
                    footDisplay = footDisplay + displaystring + "\r\n";
                    flag = 1;
                }
                else
                {
                    footDisplay = footDisplay + displaystring;
                    flag++;
                }
            }
		}
        /// <summary>
        /// Builds a three-level tree: arranged table, then captain's order, then ordered food, and
        /// expands it all.
        /// </summary>
        private void createTreeOrderFood(V_ArrangedTablesDataTable datatable, UserDataWindowTree control)
        {
            foreach (V_ArrangedTablesRow row in datatable.Rows)
            {
                TreeNode newbillnode = new TreeNode(row.DiningTableName.ToString());
                control.tv_printbill.Nodes.Add(newbillnode);
                captainsorderstable = mealbusiness.GetCaptainsOrders(row.Id,row.BillId);
                foreach (V_CaptainsOrdersRow temprow in captainsorderstable.Rows)
                {
                    TreeNode newchildnode = new TreeNode(createdisplayorderfoodstring(temprow));
                    // Return-sales red is set after gratis blue, so an order with both flags shows
                    // red. Food nodes take their color from their parent order's flags, not from
                    // their own row.
                    if (temprow.IsGratis)
                    {
                        newchildnode.ForeColor = Color.Blue;
                    }
                    if (temprow.IsReturnSales)
                    {
                        newchildnode.ForeColor = Color.Red;
                    }
                    newbillnode.Nodes.Add(newchildnode);
                    v_orderfoodstable = mealbusiness.GetOrderFoods(temprow.Id,row.BillId);
                    foreach (V_OrderFoodsRow foodrow in v_orderfoodstable.Rows)
                    {
                        TreeNode newgrandchildnode = new TreeNode(createdisplayfoodstring(foodrow));
                        if (temprow.IsGratis)
                        {
                            newgrandchildnode.ForeColor = Color.Blue;
                        }
                        if (temprow.IsReturnSales)
                        {
                            newgrandchildnode.ForeColor = Color.Red;
                        }
                        newchildnode.Nodes.Add(newgrandchildnode);
                    }
                }
            }
            control.tv_printbill.ExpandAll();
        
        }
        /// <summary>
        /// Creates a new Employee helper for each order to look up the operator's name shown next
        /// to the order number.
        /// </summary>
        private string createdisplayorderfoodstring(V_CaptainsOrdersRow row)
        {
            Employee employee = new Employee();
            string ss = row.No + " " + row.CaptainsOrderName + " " + employee.GetAnEmployee(row.OperatorId).EmployeeName;
            return ss;
        }
        /// <summary>
        /// Joins food number, name, unit price, quantity and specification with single spaces.
        /// </summary>
        private string createdisplayfoodstring(V_OrderFoodsRow row)
        {
            string ss = row.FoodNo + " " + row.FoodName + " " + row.Price.ToString() + " " + row.Quantity.ToString() + " " + row.Specification;
            return ss;
        }

        /// <summary>
        /// Switches every view between its tree and its printed bill. When unchecked, a view
        /// labeled with the merged-table marker keeps its printed bill hidden; its tree stays
        /// visible after being checked once.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBox1.Checked)
            {
                foreach (Control control in this.flowLayoutPanel.Controls)
                {
                    // The direct cast fails for any control that is not a UserDataWindowTree, so
                    // only such views may be added to the panel.
                    UserDataWindowTree userdwtree = (UserDataWindowTree)control;
                    userdwtree.tv_printbill.Visible = true;
                    userdwtree.dw_printbill.Visible = false;
                }
            }
            else
            {
                foreach (Control control in this.flowLayoutPanel.Controls)
                {
                    UserDataWindowTree userdwtree = (UserDataWindowTree)control;
                    if (userdwtree.labeltimes.Text != "并台,没有结账单")
                    {
                        userdwtree.tv_printbill.Visible = false;
                        userdwtree.dw_printbill.Visible = true;
                    }
                }
            } 
        }
        private void sButtonEx1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Closes on Esc. This works for any focused child because Load turns on KeyPreview.
        /// </summary>
        private void FrmReversesDetails_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Bill number whose current and reversed versions are shown. It is read only in Load, so
        /// setting it after the form has loaded has no effect.
        /// </summary>
        public string BillNo
        {
            get{
                return m_billNo;
            }
            set
            {
                m_billNo = value;
            }
        }
        private Obneza.CRM.ClubCard mClubCard = new Obneza.CRM.ClubCard();
        private MealBusiness mealbusiness = new MealBusiness();
        private V_ClubCardsRow mVCCRow;
        private Obneza.Common.PaymentMethod m_paymentmethod=new Obneza.Common.PaymentMethod();
        private DiningTable m_diningtable = new DiningTable();
        /// <summary>
        /// The footDisplay* fields are shared between Load and SetPaymentDisplay: Load reads the
        /// club card and sign texts right after SetPaymentDisplay resets and fills them.
        /// </summary>
        private string footDisplayFoodSum="";
        private string footDisplayClubCard="";
        private string footDisplayMessage="";
        private string footDisplaySign="";
        private string m_billNo;
        /// <summary>
        /// Width per rule-line character that footwidth is divided by to size templine.
        /// </summary>
        private double SinglelineWidth=16;
        private string footDisplay = "";
        private string templine="─";
        /// <summary>
        /// This field is shadowed by the local rowFlag in Load, and SetPaymentDisplay uses its own
        /// flag.
        /// </summary>
        private int rowFlag=1;
        private string mvaluestring = "";        
        private V_ArrangedTablesDataTable arrangetable;
        private V_CaptainsOrdersDataTable captainsorderstable;
        private V_OrderFoodsDataTable v_orderfoodstable;
        private ChargeItems chargeitems=new ChargeItems();
        private Obneza.Common.Employee memployee = new Obneza.Common.Employee();
        /// <summary>
        /// Number of reversed bills built in Load, used to label the current bill one higher.
        /// </summary>
        private int lastNumber;
        private int footwidth;
        private Font font;
        /// <summary>
        /// Entries per footer line, shared with SetPaymentDisplay for wrapping payment entries; it
        /// holds the value of whichever bill was built last.
        /// </summary>
        private int columns;
        /// <summary>
        /// Character length of the first footer entry, which SetPaymentDisplay pads each payment
        /// entry to.
        /// </summary>
        private int columnlength;
        private string s;
        private int slength;
        private int templength;
        private Graphics g;
        private SizeF ff;
        /// <summary>
        /// Serial number of the current bill, shown as an empty string when null in every view.
        /// </summary>
        private string mSequenceNo;
        private V_ReversedBillsDataTable reversedbillsdatetable;
        /// <summary>
        /// Row of the current bill. It stays set after Load and is also read by SetPaymentDisplay
        /// for the sign lines.
        /// </summary>
        V_BillsRow billsrow;
        
	}
}
