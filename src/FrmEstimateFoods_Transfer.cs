/*
 * Lets the user carry the remaining estimate quantities of foods from one business date and hour
 * over to a later date or hour. Load fills both hour combos from one business-hours table and
 * calls Binding. Binding queries the source records into dtV_EstimateFoods, adds a checked Select
 * column and binds that table to the grid. Changing the source date or source hour repeats that
 * query, while the target date and hour are only read on save. btnOk_Click validates the target
 * and reads the target's existing records. It overwrites matching foods after a Yes/No/Cancel
 * prompt, inserts new rows for the rest, and writes each row through EstimateFoods.Update.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;
#endregion

namespace Obneza.Meal
{
    /// <summary>
    /// <para>菜例转移到其他营业时段的窗体</para>
    /// </summary>
    public partial class FrmEstimateFoods_Transfer : Form
    {
        /// <summary>
        /// Shared data-access object; Binding and btnOk_Click both query and save through it.
        /// </summary>
        EstimateFoods estimateFoods = new EstimateFoods();
        /// <summary>
        /// Source records shown in the grid; Binding replaces it on each reload, and the select
        /// buttons and btnOk_Click read its Select column.
        /// </summary>
        Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable dtV_EstimateFoods = new Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable();
        Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursDataTable dtBussinessHours = new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursDataTable();
        /// <summary>
        /// Only btnOk_Click uses this field, as the new target row being built; the loops elsewhere
        /// declare a local of the same name.
        /// </summary>
        Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow rowV_EstimateFoods;
        /// <summary>
        /// Current source and target hour rows, updated by the combo handlers; Binding reads
        /// fromHoursRow and btnOk_Click reads toHoursRow.
        /// </summary>
        Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursRow fromHoursRow;
        Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursRow toHoursRow;

        /// <summary>
        /// Start and end of the source date range passed to GetV_EstimateFoods; the constructor
        /// replaces the DateTime.Now initial values with the business date, and a caller may set
        /// them before the form loads.
        /// </summary>
        DateTime beginTimes = System.DateTime.Now;
        public DateTime BeginTimes
        {
            get { return this.beginTimes; }
            set { this.beginTimes = value; }
        }

        DateTime endTimes = System.DateTime.Now;
        public DateTime EndTimes
        {
            get { return this.endTimes; }
            set { this.endTimes = value; }
        }

        #region constructor
        /// <summary>
        /// 菜例转移
        /// </summary>
        public FrmEstimateFoods_Transfer()
        {
            InitializeComponent();
            this.beginTimes = HsHotelEnvironment.BusinessDate;
            this.endTimes = HsHotelEnvironment.BusinessDate;
            ColorPlan.SetFrmColor(this);
        }
        #endregion

        /// <summary>
        /// <para>页面加载时的操作</para>
        /// </summary>
        private void FrmEstimateFoods_Transfer_Load(object sender, EventArgs e)
        {
            // Both combos get this one table through separate binding sources, so they list the
            // same hours in the same order; btnOk_Click relies on that order when it compares
            // indexes.
            dtBussinessHours = new BusinessHours().GetBusinessHours(true);
            FrombusinessHoursBindingSource.DataSource = dtBussinessHours;
            TobusinessHoursBindingSource.DataSource = dtBussinessHours;

            // Requires at least one business hour, because indexing row 0 throws on an empty
            // table.
            fromHoursRow = dtBussinessHours[0];
            toHoursRow = dtBussinessHours[0];

            HsHotelEnvironment.GetServerDatetime();

            cbxFormHours.SelectedItem = fromHoursRow;
            cbxToHours.SelectedItem = toHoursRow;

            // If the picker raises ValueChanged here, its handler sets both beginTimes and
            // endTimes to this date and reloads, so txtToDate then also receives beginTimes.
            this.txtFormDate.Value = this.beginTimes;
            this.txtToDate.Value = this.endTimes;

            // Final reload so the grid reflects the source hour and dates set above.
            Binding();
        }

        /// <summary>
        /// <para>进行页面的数据绑定操作</para>
        /// </summary>
        private void Binding()
        {
            try
            {
                // If the query throws, the message is shown and dtV_EstimateFoods keeps its
                // previous table, which is then rebound below.
                dtV_EstimateFoods = estimateFoods.GetV_EstimateFoods("%", fromHoursRow.BusinessHourNo, beginTimes, endTimes);
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage("获取沽清信息失败，" + ex.Message);
            }

            // The typed table has no Select column, so it is added once per table instance and the
            // grid's check box column binds to it by name; every row starts ticked after each
            // reload, dropping earlier ticks.
            if (!dtV_EstimateFoods.Columns.Contains("Select"))
            {
                dtV_EstimateFoods.Columns.Add("Select", typeof(bool));
            }
            foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow rowV_EstimateFoods in dtV_EstimateFoods)
            {
                rowV_EstimateFoods["Select"] = true;
            }
            estimateBindingSource.DataSource = dtV_EstimateFoods;
        }

        /// <summary>
        /// <para>改变时间区间重新加载菜例信息</para>
        /// </summary>
        private void txtFormDate_ValueChanged(object sender, EventArgs e)
        {
            SDateTimerPickerUserEx datePicker = sender as SDateTimerPickerUserEx;
            if (datePicker != null)
            {
                // Both ends of the range take the picked date, so the source query covers that
                // single day.
                beginTimes = datePicker.Value;
                endTimes = datePicker.Value;
                Binding();
            }
        }

        /// <summary>
        /// 菜例转移到的时段改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxToHours_SelectedIndexChanged(object sender, EventArgs e)
        {
            SComboBoxEx cmb = sender as SComboBoxEx;
            if (cmb != null)
            {
                // Only the target hour is stored and the grid is not reloaded, since the grid
                // lists source records; with no ValueMember set, SelectedValue is the bound
                // DataRowView, whose Row is the hours row.
                toHoursRow = ((DataRowView)cmb.SelectedValue).Row as Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursRow;
            }
        }

        /// <summary>
        /// <para>转移的营业时段改变时重新加载菜例列表</para>
        /// </summary>
        private void cbxFormHours_SelectedIndexChanged(object sender, EventArgs e)
        {
            SComboBoxEx cmb = sender as SComboBoxEx;
            if (cmb != null)
            {
                // Changing the source hour reloads the grid, which resets every Select tick to
                // true.
                fromHoursRow = ((DataRowView)cmb.SelectedValue).Row as Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.BussinessHoursRow;
                Binding();
            }
        }

        /// <summary>
        /// <para>全选</para>
        /// </summary>
        private void btnAllSelect_Click(object sender, EventArgs e)
        {
            // Writes to the table rows; the grid shows the change through estimateBindingSource.
            foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow rowV_EstimateFoods in dtV_EstimateFoods)
            {
                rowV_EstimateFoods["Select"] = true;
            }
        }

        /// <summary>
        /// <para>全不选</para>
        /// </summary>
        private void btnNoSelect_Click(object sender, EventArgs e)
        {
            foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow rowV_EstimateFoods in dtV_EstimateFoods)
            {
                rowV_EstimateFoods["Select"] = false;
            }
        }

        /// <summary>
        /// <para>保存操作</para>
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable dtToV_EstimateFoods = new Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable();

            #region 判断牙验证
            // A target date earlier than the source date is rejected.
            if (txtToDate.Value < txtFormDate.Value)
            {
                HshotelMessage.CheckInformationMessage("不能转移到之前的时间");
                this.txtToDate.Select();
                return;
            }
            // On the same date the target hour must come later in the combo list: with source
            // index 1, target index 0 or 1 is rejected and target index 2 is accepted; any hour on
            // a later date passes.
            if ((txtToDate.Value == txtFormDate.Value) && (cbxToHours.SelectedIndex <= cbxFormHours.SelectedIndex))
            {
                HshotelMessage.CheckInformationMessage("应该转移到下一时段");
                this.cbxToHours.Select();
                return;
            }
            // Grid rows mirror dtV_EstimateFoods, so zero means the source hour has no records.
            if (dgvEstimateFoods.RowCount == 0)
            {
                HshotelMessage.CheckInformationMessage("当前时段没有沽清");
                this.cbxFormHours.Select();
                return;
            }
            #endregion

            try
            {
                // Target records for the chosen hour on the single target date, used to find foods
                // that already have an estimate there.
                dtToV_EstimateFoods = estimateFoods.GetV_EstimateFoods("%", toHoursRow.BusinessHourNo, txtToDate.Value, txtToDate.Value);
                string occurFoodName = string.Empty;

                List<Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow> updateV_EstimateFoods = new List<Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow>();
                List<Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow> addNewV_EstimateFoods = new List<Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow>();

                //在同一时段下已有的沽清菜例将被覆盖
                foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow dr in dtV_EstimateFoods)
                {
                    // Only ticked rows with something left are moved; a ticked row with
                    // RemainQuantity 0 is skipped.
                    if (Convert.ToBoolean(dr["Select"]) && dr.RemainQuantity > 0)
                    {
                        // Matches by FoodId and only the first match is used. Example: source
                        // remain 3 against a target estimate of 10 sets the target row's
                        // EstimateQuantity to 3 in memory, saved only if the user answers Yes.
                        DataRow[] rows = dtToV_EstimateFoods.Select("FoodId = '" + dr.FoodId + "'");
                        if (rows.Length > 0)
                        {
                            Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow toV_EstimateFoodsRow = rows[0] as Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow;
                            // Collects the names for the overwrite prompt, one quoted name per
                            // line.
                            occurFoodName = occurFoodName + "\n“" + dr.FoodName + "”\r";
                            toV_EstimateFoodsRow.EstimateQuantity = dr.RemainQuantity;
                            updateV_EstimateFoods.Add(toV_EstimateFoodsRow);
                        }
                        else
                        {
                            addNewV_EstimateFoods.Add(dr);
                        }
                    }
                }
                // Nothing qualified: either no row was ticked or every ticked row had
                // RemainQuantity 0 or less.
                if (updateV_EstimateFoods.Count == 0 && addNewV_EstimateFoods.Count == 0)
                {
                    HshotelMessage.CheckInformationMessage("未选择沽清菜例或者选择的沽清菜例都无剩余，无法转移");
                    this.btnAllSelect.Focus();
                    return;
                }

                if (updateV_EstimateFoods.Count > 0)
                {
                    // Yes saves the overwrites; No skips them but still inserts the new foods
                    // below; Cancel returns before anything is saved.
                    DialogResult res = HshotelMessage.ShowYesNoCancel(string.Format("菜例{0}在{1}{2}已有沽清,是否覆盖？", occurFoodName, txtToDate.Value.ToString("yyyy-MM-dd"), toHoursRow.BusinessHourName));
                    if (res == DialogResult.Yes)
                    {
                        foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow dr in updateV_EstimateFoods)
                        {
                            estimateFoods.Update(dr);
                        }
                    }
                    if (res == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Each new food gets a fresh Guid id plus the target hour and date, and its
                // remaining quantity becomes the estimate; the other fields are copied from the
                // source row.
                foreach (Obneza.HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow dr in addNewV_EstimateFoods)
                {
                    rowV_EstimateFoods = dtToV_EstimateFoods.NewV_EstimateFoodsRow();
                    rowV_EstimateFoods.Id = Guid.NewGuid();
                    rowV_EstimateFoods.FoodId = dr.FoodId;
                    rowV_EstimateFoods.FoodNo = dr.FoodNo;
                    rowV_EstimateFoods.FoodName = dr.FoodName;
                    rowV_EstimateFoods.FoodTypeId = dr.FoodTypeId;
                    rowV_EstimateFoods.FoodTypeNo = dr.FoodTypeNo;
                    rowV_EstimateFoods.FoodTypeName = dr.FoodTypeName;
                    rowV_EstimateFoods.EstimateQuantity = dr.RemainQuantity;
                    rowV_EstimateFoods.BusinessHourId = toHoursRow.Id;
                    rowV_EstimateFoods.BusinessHourNo = toHoursRow.BusinessHourNo;
                    rowV_EstimateFoods.BusinessHourName = toHoursRow.BusinessHourName;
                    rowV_EstimateFoods.BusinessDate = txtToDate.Value;
                    rowV_EstimateFoods.Price = dr.Price;
                    rowV_EstimateFoods.Specification = dr.Specification;
                    rowV_EstimateFoods.Spell = dr.Spell;
                    rowV_EstimateFoods.Comment = dr.Comment;
                    dtToV_EstimateFoods.AddV_EstimateFoodsRow(rowV_EstimateFoods);
                    // Rows are saved one at a time; if a later Update throws, the catch only
                    // reports it, and this method does not undo rows saved before.
                    estimateFoods.Update(rowV_EstimateFoods);
                }
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage("保存失败，" + ex.Message);
                return;
            }

            HshotelMessage.CheckInformationMessage("转移成功");
            // OK tells the caller the transfer was saved; Cancel comes from btnCancel through the
            // form's CancelButton.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 按ctrl+Enter执行保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmEstimateFoods_Transfer_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Ctrl+Enter reaches the form from any focused control and takes
            // the same path as clicking OK.
            if (e.Control && e.KeyCode == Keys.Enter)
            {
                this.btnOk.PerformClick();
            }
        }

        /// <summary>
        /// <para>enter键跳转控件</para>
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter on a button keeps its default handling; elsewhere it moves focus to the next
            // tab stop, wrapping at the end.
            if (keyData == Keys.Enter)
            {
                if (this.ActiveControl is Button) { return base.ProcessDialogKey(keyData); }
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
                // Returning true consumes the Enter once focus has landed on a date picker; in
                // every other case the key still goes to the base handler after focus has moved.
                if (this.ActiveControl is SDateTimerPickerUserEx)
                {
                    return true;//控制不跳转到日期控件
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        private void cbxFormHours_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Discards typed characters in the source hour combo, so typing text cannot change the
            // source hour.
            e.Handled = true;
        }
    }
}
