/*
 * A settings page that loads a table of parameter rows once, fills its controls from those rows
 * and from MealEnvironment properties when the form loads, and on OK writes the controls back
 * before saving the table through MealEnvironment.UpdateMealEnvironmentSettings. Rows are looked
 * up by parameter code through FindByParamCode, and every code used here must already exist as a
 * row. CheckedChanged handlers keep dependent options enabled, disabled or cleared. Serial-number
 * handlers rebuild a sample bill number in lbBillNoModel. The handlers also fire while
 * DisplaySettings assigns values, so the sample and the enabled states follow the loaded data.
 */
using System;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using schema = Obneza.HsHotelDAL.CommonActionDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// 基础资料
    /// </summary>
    public partial class TabPageMealSettings : TabPageSettingsBase
	{
		/// <summary>
		/// Loaded in the constructor and shared by DisplaySettings, isPermit, setChanges and
		/// SetParamValue. Edits stay in memory until saveSettings passes the table to
		/// UpdateMealEnvironmentSettings.
		/// </summary>
		private schema.Meal_EnvironmentSettingsDataTable meal_EnvironmentSettings;

		#region"构造及清理函数"

		public TabPageMealSettings()
		{
			this.InitializeComponent();
			ColorPlan.SetFrmColor(this);
			//创建一个食谱务实例
			meal_EnvironmentSettings = MealEnvironment.GetMealEnvironmentSettings();
            tbScores.Numeralization();
		}

		#endregion

		/// <summary>
		/// Order matters here: validate the score rate, call the base class, copy the controls into
		/// the rows, set three MealEnvironment properties, then persist the table.
		/// </summary>
		public override void saveSettings(object sender, EventArgs e)
		{
			///餐饮积分抵扣结账金额
            if (cbUseScoreCompensate.Checked)
            {
                // An empty rate or one below 1 (for example "0") stops the save before anything is
                // written, and focus returns to the rate box.
                if (tbScores.Text.Trim() == "" || Convert.ToInt32(tbScores.Text.Trim()) < 1)
                {
                    HshotelMessage.CheckInformationMessage("选择了积分抵扣结账金额，请录入积分抵扣率");
                    tbScores.Focus();
                    return;
                }
            }
			base.saveSettings(sender, e);
			// Runs outside the try, so the rows and the MealEnvironment score properties are
			// already changed even if the persist below fails.
			setChanges();
			try
			{
                MealEnvironment.SubmitByMyself = cbxSubmitByMyself.Checked;
                MealEnvironment.ShowIsOwnDrinks = cbxShowOwnDrinks.Checked;
                MealEnvironment.IsUseClubPrice = cbIsUseClubPrice.Checked;
                // Saves the rows that setChanges modified; SetParamValue leaves rows with
                // unchanged values alone.
                MealEnvironment.UpdateMealEnvironmentSettings(meal_EnvironmentSettings);
			}
			catch
			{
				// Any exception from the three assignments or the update ends up here; the
				// in-memory rows keep their new values.
				MessageBox.Show("系统设置保存失败！");
			}
		}


		#region 显示
		
		/// <summary>
		/// Called once from the Load handler; the order of assignments matters because each Checked
		/// or SelectedItem change can fire a handler that enables or clears another control.
		/// </summary>
		private void DisplaySettings()
		{
			schema.Meal_EnvironmentSettingsRow OddmentRow = meal_EnvironmentSettings.FindByParamCode("OddmentSetting");
			// A value that is not matched falls to default. This includes "Remain", which
			// setChanges writes, so it loads back as rbRemaind.
			switch (OddmentRow.ParamValue)
			{
				case "Round":
					rbRound.Checked = true;
					break;
				case "Truncate":
					rbTruncate.Checked = true;
					break;
				case "Carry":
					rbCarry.Checked = true;
					break;
				default:
					rbRemaind.Checked = true;
					break;
			}

			// isPermit parses the stored text with Convert.ToBoolean, which matches the
			// "True"/"False" strings that setChanges writes with bool.ToString.
			cbPayAfterSubmit.Checked = isPermit("IsEnableCheckoutHavingUnsubmittedFoods");
			cbPrintBillWhenPay.Checked = isPermit("PrintBillWhenCheckout");
			// Checking cbPrintBillWhenPay above has already enabled cbAskPrintBill through its
			// handler; when it is unchecked, the ask option stays unchecked and disabled.
			if (cbPrintBillWhenPay.Checked)
			{
				cbAskPrintBill.Checked = isPermit("AskPrintBillWhenCheck");
			}
			else
			{
				cbAskPrintBill.Enabled = false;
			}
			cbSavePrePayBill.Checked = isPermit("IsHoldCheckoutSettings");
			cbClearTableAfterPay.Checked = isPermit("IsClearupTableAfterCheckout");
			cbUsingMuiltPrices.Checked = isPermit("IsMultipleFoodPrice");
			cbSelectWaiterForOpenTable.Checked = isPermit("IsNeedWaiter");
            cbConsignmentNotInsertSCM.Checked = isPermit("IsConsignmentNotInsertSCM");
            cbIsUseOpenTableDeposit.Checked = isPermit("IsUseOpenTableDeposit");
            cbPartPayPrint.Checked = isPermit("PartPayPrint");

            // Zero is treated as "not set" and selects the first item, "2".
            if (MealEnvironment.SerialNoReturnCount != 0)
            {
                cbSerialNoReturnCount.SelectedItem = MealEnvironment.SerialNoReturnCount.ToString();
            }
            else
            {
                cbSerialNoReturnCount.SelectedIndex = 0;
            }

            // If the type is neither Date nor Hour, no radio is checked, and setChanges will then
            // save Hour.
            switch (MealEnvironment.SerialNoReturnType)
            {
                case EnumSerialNoReturnType.Date:
                    rbSerialNoDate.Checked = true;
                    break;
                case EnumSerialNoReturnType.Hour:
                    rbSerialNoHour.Checked = true;
                    break;
                default:
                    break;
            }

            // The exchange option is loaded only when the pre-checkout bill is kept, which mirrors
            // cbSavePrePayBill_CheckedChanged.
            if (cbSavePrePayBill.Checked)
            {
                cbUseScoreExchangeFood.Enabled = true;
                cbUseScoreExchangeFood.Checked = MealEnvironment.UseScoreExchangeFood;
            }
            else
            {
                cbUseScoreExchangeFood.Enabled = false;
            }

            cbUseScoreCompensate.Checked = MealEnvironment.UseScoreCompensate;
            if (cbUseScoreCompensate.Checked)
            {
                tbScores.Enabled = true;
                // The stored rate is shown only when compensation is on; otherwise the box stays
                // disabled and keeps its current text.
                tbScores.Text = MealEnvironment.ScoreCompensateRate.ToString();
            }
            else
            {
                tbScores.Enabled = false;
            }

            cbIsContainBarNo.Checked = isPermit("IsContainBarSerialNumber");
            
            // The enum values are added here rather than in the designer. The first selection
            // change below runs SetModelValue while cbxSerialNoCount has no selection, so
            // Convert.ToInt32(null) gives 0 and the sample has no serial part until the next line
            // selects a count.
            foreach (EnumDateFormat ed in EnumDateFormat.GetValues(typeof(EnumDateFormat)))
            {
                cbxDateFormat.Items.Add(ed);
            }
            cbxDateFormat.SelectedItem = MealEnvironment.DateFormat;
            // The count is matched as text against the items "3" to "6".
            cbxSerialNoCount.SelectedItem = MealEnvironment.BillSerialNoConut.ToString();

            cbxSubmitByMyself.Checked = MealEnvironment.SubmitByMyself;
            cbxShowOwnDrinks.Checked = MealEnvironment.ShowIsOwnDrinks;
            cbIsUseClubPrice.Checked = MealEnvironment.IsUseClubPrice;

            // Fastfood clears and hides six options. Because setChanges saves their Checked state,
            // saving stores False for each of them.
            if (HsHotelEnvironment.ProductionType == EnumProductionType.Fastfood)
            {
                cbClearTableAfterPay.Checked = false;
                cbxSubmitByMyself.Checked = false;
                cbxShowOwnDrinks.Checked = false;
                cbPartPayPrint.Checked = false;
                cbConsignmentNotInsertSCM.Checked = false;
                cbIsUseClubPrice.Checked = false;

                cbClearTableAfterPay.Visible = false;
                cbxSubmitByMyself.Visible = false;
                cbxShowOwnDrinks.Visible = false;
                cbPartPayPrint.Visible = false;
                cbConsignmentNotInsertSCM.Visible = false;
                cbIsUseClubPrice.Visible = false;
            }

            if (HsHotelEnvironment.ProductionType == EnumProductionType.Meal)
            {
                cbxShowOwnDrinks.Checked = false;
                cbxShowOwnDrinks.Visible = false;
                // The club-price box takes the place of the hidden own-drinks box so that no gap
                // is left.
                cbIsUseClubPrice.Location = cbxShowOwnDrinks.Location;
            }

            if (HsHotelEnvironment.ProductionType == EnumProductionType.House)
            {
                cbConsignmentNotInsertSCM.Checked = false;
                cbConsignmentNotInsertSCM.Visible = false;
            }
		}


		/// <summary>
		/// 判断某个操作ParamValue的值是否为true
		/// </summary>
		/// <param name="paramCode"></param>
        private bool isPermit(string paramCode)
		{
			// Returns the parsed boolean of the row with the given code.
			return Convert.ToBoolean(meal_EnvironmentSettings.FindByParamCode(paramCode).ParamValue);
		}



		#endregion

		#region 保存设置
		/// <summary>
		/// 保存设置
		/// </summary>
		private void setChanges()
		{
			// Maps the radio buttons to the stored oddment text; if none of the first three is
			// checked, the value is "Remain".
			string v = string.Empty;
			if (rbTruncate.Checked)
			{
				v = "Truncate";
			}
			else if (rbRound.Checked)
			{
				v = "Round";
			}
			else if (rbCarry.Checked)
			{
				v = "Carry";
			}
			else
			{
				v = "Remain";
			}

            string serialNoReturnType = string.Empty;
            // Hour is also stored when neither radio is checked.
            if (rbSerialNoDate.Checked)
            {
                serialNoReturnType = EnumSerialNoReturnType.Date.ToString();
            }
            else
            {
                serialNoReturnType = EnumSerialNoReturnType.Hour.ToString();
            }

			SetParamValue("OddmentSetting", v);
			SetParamValue("IsClearupTableAfterCheckout", cbClearTableAfterPay.Checked.ToString());
			SetParamValue("IsEnableCheckoutHavingUnsubmittedFoods", cbPayAfterSubmit.Checked.ToString());
			SetParamValue("IsHoldCheckoutSettings", cbSavePrePayBill.Checked.ToString());
			SetParamValue("IsMultipleFoodPrice", cbUsingMuiltPrices.Checked.ToString());
			SetParamValue("IsNeedWaiter", cbSelectWaiterForOpenTable.Checked.ToString());
            SetParamValue("PrintBillWhenCheckout", cbPrintBillWhenPay.Checked.ToString());
            SetParamValue("AskPrintBillWhenCheck", cbAskPrintBill.Checked.ToString());
            // With no count selected, the row keeps its previous value.
            if (cbSerialNoReturnCount.SelectedItem != null)
            {
                SetParamValue("SerialNoReturnCount", cbSerialNoReturnCount.SelectedItem.ToString());
            }
		    SetParamValue("SerialNoReturnType", serialNoReturnType);
            SetParamValue("IsContainBarSerialNumber", cbIsContainBarNo.Checked.ToString());
            SetParamValue("DateFormat", cbxDateFormat.SelectedItem.ToString());
            if (cbxSerialNoCount.SelectedItem != null)
            {
                SetParamValue("BillSerialNoConut", cbxSerialNoCount.SelectedItem.ToString());
            }
            SetParamValue("IsConsignmentNotInsertSCM", cbConsignmentNotInsertSCM.Checked.ToString());
            SetParamValue("IsUseOpenTableDeposit", cbIsUseOpenTableDeposit.Checked.ToString());
            SetParamValue("PartPayPrint", cbPartPayPrint.Checked.ToString());
            // These options are set directly on MealEnvironment rather than stored in a row.
            MealEnvironment.UseScoreExchangeFood = cbUseScoreExchangeFood.Checked;

            MealEnvironment.UseScoreCompensate = cbUseScoreCompensate.Checked;
            // When compensation is off, the previous rate is left as it was; saveSettings has
            // already checked that the text is at least 1.
            if (cbUseScoreCompensate.Checked)
            {
                MealEnvironment.ScoreCompensateRate = Convert.ToInt32(tbScores.Text.Trim());
            }
		}
		/// <summary>
		/// 设置食谱环境
		/// </summary>
		/// <param name="paramCode">参数代码</param>
		/// <param name="paramValue">参数值</param>
		private void SetParamValue(String paramCode,string paramValue)
		{
			// Only a differing value is assigned; an equal value leaves the row untouched.
			schema.Meal_EnvironmentSettingsRow row=meal_EnvironmentSettings.FindByParamCode(paramCode);
			if (row.ParamValue != paramValue)
			{
				row.ParamValue=paramValue;
			}
		}
		#endregion

		#region 事件处理
		/// <summary>
		/// Ctrl+Enter runs the same save path as clicking OK; KeyPreview on the form lets it see
		/// the key before the focused control.
		/// </summary>
		private void TabPageMealSettings_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.Return)
			{
				this.btnOk.PerformClick();
			}
		}

        private void TabPageMealSettings_Load(object sender, EventArgs e)
        {
            DisplaySettings();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 结账单序号

        /// <summary>
        /// The three selection handlers below share one body. The Items.Count guard skips the
        /// rebuild until DisplaySettings has filled the date formats.
        /// </summary>
        private void cbxDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxDateFormat.Items.Count > 0 && cbxSerialNoCount.Items.Count > 0)
            {
                SetModelValue((EnumDateFormat)cbxDateFormat.SelectedItem, Convert.ToInt32(cbxSerialNoCount.SelectedItem), cbIsContainBarNo.Checked);
            }
        }

        private void cbIsContainBarNo_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxDateFormat.Items.Count > 0 && cbxSerialNoCount.Items.Count > 0)
            {
                SetModelValue((EnumDateFormat)cbxDateFormat.SelectedItem, Convert.ToInt32(cbxSerialNoCount.SelectedItem), cbIsContainBarNo.Checked);
            }
        }

        private void cbxSerialNoCount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxDateFormat.Items.Count > 0 && cbxSerialNoCount.Items.Count > 0)
            {
                SetModelValue((EnumDateFormat)cbxDateFormat.SelectedItem, Convert.ToInt32(cbxSerialNoCount.SelectedItem), cbIsContainBarNo.Checked);
            }
        }

        /// <summary>
        /// Builds the sample bill number from the date part, an optional fixed cash-register part
        /// and a zero-padded serial ending in 1. For YearMonth, 4 digits and the register option
        /// on, the result is six digits of year and month, then "0001", then "0001", which makes 14
        /// characters. For YearMonthDay with 3 digits and no register part, it is 8 digits plus
        /// "001". Any other format or count leaves that part empty.
        /// </summary>
        private void SetModelValue(EnumDateFormat dateFormat, int serialNoCount, bool isContainBarNo)
        {
            string billNoModel = string.Empty;
            string dateFormatValue = string.Empty;
            string serialNoValue = string.Empty;
            string barNoValue = "0001";
            DateTime date = DateTime.Now;
            switch (dateFormat)
            {
                case EnumDateFormat.YearMonth:
                    dateFormatValue = date.ToString("yyyyMM");
                    break;
                case EnumDateFormat.YearMonthDay:
                    dateFormatValue = date.ToString("yyyyMMdd");
                    break;
                default:
                    break;
            }

            switch (serialNoCount)
            {
                case 3:
                    serialNoValue = "001";
                    break;
                case 4:
                    serialNoValue = "0001";
                    break;
                case 5:
                    serialNoValue = "00001";
                    break;
                case 6:
                    serialNoValue = "000001";
                    break;
                default:
                    break;
            }

            lbBillNoModel.Text = isContainBarNo ? (dateFormatValue + barNoValue + serialNoValue) : (dateFormatValue + serialNoValue);
        }

        #endregion

        #region 结账设置

        /// <summary>
        /// Unchecking printing also clears the ask option, so setChanges saves it as False.
        /// </summary>
        private void cbPrintBillWhenPay_CheckedChanged(object sender, EventArgs e)
        {
            if (cbPrintBillWhenPay.Checked)
            {
                cbAskPrintBill.Enabled = true;
            }
            else
            {
                cbAskPrintBill.Enabled = false;
                cbAskPrintBill.Checked = false;
            }
        }

        /// <summary>
        /// Turning off the kept pre-checkout bill clears the score-exchange option in the same way.
        /// </summary>
        private void cbSavePrePayBill_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSavePrePayBill.Checked)
            {
                cbUseScoreExchangeFood.Enabled = true;
            }
            else
            {
                cbUseScoreExchangeFood.Enabled = false;
                cbUseScoreExchangeFood.Checked = false;
            }
        }
        #endregion

        #region 积分消费
        /// <summary>
        /// Only the enabled state changes; the typed rate is kept but ignored by setChanges while
        /// compensation is off.
        /// </summary>
        private void cbUseScoreCompensate_CheckedChanged(object sender, EventArgs e)
        {
            if (cbUseScoreCompensate.Checked)
            {
                tbScores.Enabled = true;
            }
            else
            {
                tbScores.Enabled = false;
            }
        }
        #endregion
    }
}
