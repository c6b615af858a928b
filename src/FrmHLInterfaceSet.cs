/*
 * Edits interface settings held in Belleza: store code, item number, export folder, FTP server
 * address, user name, password and a payment-method table. Load copies each value into the form
 * and binds the table to the grid through bindingSource1. OKButton_Click runs CheckData and, only
 * if it passes, writes every value back and closes with DialogResult.OK. The grid shows names
 * looked up in payTable in place of payment-method ids. Ctrl+Enter clicks OK, while a plain Enter
 * moves focus to the next tab stop.
 */
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using System;
using System.Windows.Forms;

namespace Obneza.Meal
{
	public partial class FrmHLInterfaceSet : Form
	{
		/// <summary>
		/// Loaded once when the form is built; used to turn payment-method ids into names for the
		/// grid and for error text.
		/// </summary>
		private HotelBaseInfoDataSet.PaymentMethodsDataTable payTable = new PaymentMethod().GetPaymentMethods();

		public FrmHLInterfaceSet()
		{
			this.InitializeComponent();
			// The export path can't be typed; it comes from Belleza on load or from the folder
			// dialog.
			this.txtOutPath.textBox1.ReadOnly = true;
			ColorPlan.SetFrmColor(this);
		}

		private void FrmHLInterfaceSet_Load(object sender, EventArgs e)
		{
			try
			{
				this.txtStorecode.Textbox = Belleza.HLStorecode;
				this.txtPlu.Textbox = Belleza.HLPlu;
				this.txtOutPath.Textbox = Belleza.HLOutPath;
				this.txtFtpSeverIP.Textbox = Belleza.FtpServerIp;
				this.txtUserName.Textbox = Belleza.UserName;
				this.txtPassWord.Textbox = Belleza.PassWord;
				this.bindingSource1.DataSource = Belleza.HLPaymentMethod;
			}
			catch (Exception ex)
			{
				// A failure while reading settings closes the form instead of leaving it with
				// partial values.
				HshotelMessage.CheckInformationMessage("获取信息出错，" + ex.Message);
				this.Close();
			}
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			if (!this.CheckData())
			{
				return;
			}
			try
			{
				Belleza.HLStorecode = this.txtStorecode.Textbox;
				Belleza.HLPlu = this.txtPlu.Textbox;
				Belleza.HLOutPath = this.txtOutPath.Textbox;
				Belleza.FtpServerIp = this.txtFtpSeverIP.Textbox;
				Belleza.UserName = this.txtUserName.Textbox;
				Belleza.PassWord = this.txtPassWord.Textbox;
				// The grid edits rows of the bound table in place, so that same table is stored
				// back.
				Belleza.HLPaymentMethod = (MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable)this.bindingSource1.DataSource;
				base.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				HshotelMessage.CheckInformationMessage("保存出错，" + ex.Message);
			}
		}

		private bool CheckData()
		{
			// Stops at the first empty field in this order and focuses it; the FTP, user name and
			// password fields may stay empty.
			if (!this.CheckContrl(this.txtStorecode) || !this.CheckContrl(this.txtPlu) || !this.CheckContrl(this.txtOutPath))
			{
				return false;
			}
			foreach (MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsRow item in (MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable)this.bindingSource1.DataSource)
			{
				// A method with both 国内卡 and 国外卡 checked is rejected; one with neither checked
				// passes.
				if (item.Is4China && item.Is4Fremdness)
				{
					HshotelMessage.CheckInformationMessage(string.Format("{0}，不能同时为“国内卡”和“国外卡”。", this.payTable.FindById(item.PaymentMethodId).PaymentMethodName));
					return false;
				}
			}
			return true;
		}

		private bool CheckContrl(UserlabeltextboxEx txt)
		{
			if (txt.Textbox.Trim().Length == 0)
			{
				HshotelMessage.CheckInformationMessage(string.Format("“{0}”不能为空", txt.Labeltext.Trim()));
				txt.textBox1.Select();
				return false;
			}
			return true;
		}

		private void dgvHLPayment_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			// Only the display text changes; the bound row keeps the id.
			if (e.ColumnIndex == dataGridView.Columns["PaymentMethodId"].Index)
			{
				int paymentMethodId = Convert.ToInt32(e.Value);
				e.Value = this.payTable.FindById(paymentMethodId).PaymentMethodName;
			}
		}

		private void btnInterfaceSet_Click(object sender, EventArgs e)
		{
			string textbox = this.txtOutPath.Textbox;
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			// The dialog starts at the current path only when that folder exists.
			if (System.IO.Directory.Exists(textbox))
			{
				folderBrowserDialog.SelectedPath = textbox;
			}
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				this.txtOutPath.Textbox = folderBrowserDialog.SelectedPath;
			}
		}

		private void FrmHLInterfaceSet_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.Return)
			{
				this.OKButton.PerformClick();
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				// Focus moves on, and the key is still passed to the base handler.
				base.SelectNextControl(base.ActiveControl, forward: true, tabStopOnly: true, nested: true, wrap: true);
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
