/*
 * Shows food estimate settings in a grid and lets the user add, edit, delete, clear old records,
 * transfer and print them, reloading the grid from the data layer after each change. The grid
 * reads a V_EstimateFoodsDataTable through estimateBindingSource, and RefreshDataSource or
 * btnSelect_Click replaces that table each time. The query dialog sets name filters and a date
 * range; later refreshes keep the date range but reset both name filters to the "%" wildcard.
 * buttonflag records the last action so that DataBindingComplete can select the last row after an
 * add. Child dialogs are modal, so each reload runs only after its dialog closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;
using Obneza.HsHotelDAL;
using Obneza.Common;
using Obneza.Generic;
namespace Obneza.Meal
{
    public partial class FrmEstimateFoods : Form, IIdParameter
    {
        public FrmEstimateFoods()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);
        }
        #region 定义变量
        /// <summary>
        /// Backing store for IdParameter; starts null.
        /// </summary>
        private string idParameter=null;
        /// <summary>
        /// The table currently bound to the grid; it is replaced on every refresh or query and is
        /// also the data passed to the print viewer.
        /// </summary>
        HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable dtV_EstimateFoods = new HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsDataTable();
        EstimateFoods estimateFoods = new EstimateFoods();

        HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow rowV_EstimateFoods = null;
        /// <summary>
        /// Position of the current row, captured before a dialog or delete and reused to restore
        /// the selection by index.
        /// </summary>
        int rowIndex = 0;
        /// <summary>
        /// Name filters set only by the query dialog; RefreshDataSource ignores them and passes "%"
        /// instead.
        /// </summary>
        string foodNames = string.Empty;
        String bussinessNames = string.Empty;
        /// <summary>
        /// Both bounds start at the server's current date: formatting with ToShortDateString and
        /// parsing back drops the time of day, so the first load covers that single day.
        /// </summary>
        DateTime beginTimes = System.Convert.ToDateTime(HsHotelEnvironment.GetServerDatetime().ToShortDateString());
        DateTime endTimes = System.Convert.ToDateTime(HsHotelEnvironment.GetServerDatetime().ToShortDateString());
        /// <summary>
        /// Read by dgvEstimateFoods_DataBindingComplete to decide whether to jump to the last row.
        /// </summary>
        EnumOpenFormFlag buttonflag;
        bool isActive = true;

        #endregion
        #region 事件处理
        #region 窗体事件
        //窗体加载
        private void FrmEstimateFoods_Load(object sender, System.EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
            CancelButton = btnExit;
            // Sets the flag to 查询 before the first load so that binding does not move the
            // selection to the last row.
            buttonflag = EnumOpenFormFlag.查询;
            RefreshDataSource();
        }


        #endregion
        #region 按钮事件
        //新增
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Setting 新增 before the dialog means the rebind in RefreshDataSource selects the last
            // grid row.
            buttonflag = EnumOpenFormFlag.新增;
            FrmEstimateFoods_iu frm = new FrmEstimateFoods_iu();
            frm.Text = "新增" + Text;
            frm.mGroupName = this.Text;
            frm.openFormFlag = EnumOpenFormFlag.新增;
            frm.ShowDialog();
            RefreshDataSource();
        }
        //修改
        private void btnUpdate_Click(object sender, EventArgs e)
        {

            // With an empty grid there is no current row to read.
            if (dgvEstimateFoods.RowCount < 1)
                return;
            rowIndex = dgvEstimateFoods.CurrentRow.Index;

            buttonflag = EnumOpenFormFlag.修改;
            DataRowView dr = dgvEstimateFoods.CurrentRow.DataBoundItem as DataRowView;
            // The as casts give null when the bound item is not a typed estimate row; the user is
            // then asked to pick a row again.
            rowV_EstimateFoods = dr.Row as HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow;
            if (rowV_EstimateFoods == null)
            {
                HshotelMessage.CheckInformationMessage("请重新选择行");
                return;
            }
            FrmEstimateFoods_iu frm = new FrmEstimateFoods_iu();
            frm.Text = "修改" + Text;
            frm.mGroupName = this.Text;
            frm.mrowV_EstimateFoods = rowV_EstimateFoods;
            frm.openFormFlag = EnumOpenFormFlag.修改;
            frm.ShowDialog();
            // Restores the selection by the index saved before the dialog opened, then the grid is
            // reloaded.
            dgvEstimateFoods.Rows[rowIndex].Selected = true;
            dgvEstimateFoods.CurrentCell = dgvEstimateFoods.Rows[rowIndex].Cells["foodNoDataGridViewTextBoxColumn"];
            RefreshDataSource();
        }
        //删除
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvEstimateFoods.RowCount < 1)
                return;
            rowIndex = dgvEstimateFoods.CurrentRow.Index;

            buttonflag = EnumOpenFormFlag.删除;
            DataRowView dr = dgvEstimateFoods.CurrentRow.DataBoundItem as DataRowView;
            rowV_EstimateFoods = dr.Row as HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow;
            // Name, date and time-slot name are read before deleting, for the confirmation text
            // and the error message.
            string foodName = rowV_EstimateFoods.FoodName;

            string businessDate = rowV_EstimateFoods.BusinessDate.ToShortDateString();
            String bussinesshour = rowV_EstimateFoods.BusinessHourName;
            if (!HshotelMessage.DeleteQueryMessage("确实要删除“" + businessDate + bussinesshour + "营业时段的" + foodName + "菜例”的沽清设置吗?"))
                return;
            try
            {
                // On failure the grid is reloaded and the same row index is selected again.
                estimateFoods.Delete(rowV_EstimateFoods.Id);
                RefreshDataSource();
            }
            catch (Exception)
            {
                MessageBox.Show("“" + foodName + "” 删除失败", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                RefreshDataSource();
                dgvEstimateFoods.Rows[rowIndex].Selected = true;
                dgvEstimateFoods.CurrentCell = dgvEstimateFoods.Rows[rowIndex].Cells["foodNoDataGridViewTextBoxColumn"];
                return;
            }

            // After a successful delete the previous row is selected: deleting row 3 selects row
            // 2; deleting row 0 gives -1 and no row is chosen here.
            int index = rowIndex - 1;

            if (index > -1 && dgvEstimateFoods.RowCount > 0 && index < dgvEstimateFoods.RowCount)
            {
                dgvEstimateFoods.Rows[index].Selected = true;
                dgvEstimateFoods.CurrentCell = dgvEstimateFoods.Rows[index].Cells["foodNoDataGridViewTextBoxColumn"];
            }

        }
        //查询
        private void btnSelect_Click(object sender, EventArgs e)
        {
            FrmEstimateFoodsQuery frm = new FrmEstimateFoodsQuery();
            frm.ShowDialog();
            // A cancelled query leaves the current filters and grid untouched.
            if (frm.DialogResult == DialogResult.OK)
            {
                foodNames = frm.foodName;
                bussinessNames = frm.bussinessName;
                beginTimes = frm.beginTime;
                endTimes = frm.endTime;
                // Only this call passes the typed name filters; the dates stay in the fields for
                // later refreshes.
                dtV_EstimateFoods = estimateFoods.GetV_EstimateFoods(foodNames, bussinessNames, beginTimes, endTimes);
                estimateBindingSource.DataSource = dtV_EstimateFoods;
                dgvEstimateFoods.DataSource = estimateBindingSource;
            }
        }
        //清除
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (dgvEstimateFoods.RowCount < 1)
                return;
            rowIndex = dgvEstimateFoods.CurrentRow.Index;

            buttonflag = EnumOpenFormFlag.删除;
            DataRowView dr = dgvEstimateFoods.CurrentRow.DataBoundItem as DataRowView;
            rowV_EstimateFoods = dr.Row as HsHotelDAL.MealDAL.MealKitchenDataSet.V_EstimateFoodsRow;

            // The cutoff shown is the environment business date, not the query date range.
            string businessDate = Common.HsHotelEnvironment.BusinessDate.ToShortDateString();

            if (!HshotelMessage.DeleteQueryMessage("确实要清除“" + businessDate + "”日期之前的所有记录吗?"))
                return;
            try
            {
                // The delete works by business date, not on the selected row; rowIndex is kept
                // only to restore the selection afterwards.
                estimateFoods.DeleteBeforeCurrentBusinessDate();
                RefreshDataSource();
            }
            catch (Exception)
            {
                MessageBox.Show("“" + businessDate + "” 清除失败", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                RefreshDataSource();
                dgvEstimateFoods.Rows[rowIndex].Selected = true;
                dgvEstimateFoods.CurrentCell = dgvEstimateFoods.Rows[rowIndex].Cells["foodNoDataGridViewTextBoxColumn"];
                return;
            }

            int index = rowIndex - 1;

            if (index > -1 && dgvEstimateFoods.RowCount > 0 && index < dgvEstimateFoods.RowCount)
            {
                dgvEstimateFoods.Rows[index].Selected = true;
                dgvEstimateFoods.CurrentCell = dgvEstimateFoods.Rows[index].Cells["foodNoDataGridViewTextBoxColumn"];
            }
        }
        //打印
        private void btnPrint_Click(object sender, EventArgs e)
        {
            //如果查询参数为空则默认为当天
            DateTime dt = HsHotelEnvironment.BusinessDate;
            // Round-tripping through the short date string strips the time of day.
            dt = Convert.ToDateTime(dt.ToShortDateString());
            string beginDate;
            string endDate;
            // A bound left at DateTime.MinValue falls back to the business date; for example, if
            // endTimes were MinValue, endDate would be the business date.
            if (beginTimes > System.DateTime.MinValue)
                beginDate = beginTimes.ToShortDateString();
            else
                beginDate = dt.ToShortDateString();
            if (endTimes > System.DateTime.MinValue)
                endDate = endTimes.ToShortDateString();
            else
                endDate = dt.ToShortDateString();
            // Printing needs at least one grid row and sends the bound table, so the report shows
            // the result of the last query or refresh.
            if (dgvEstimateFoods.Rows.Count > 0)
            {
                FrmBasicViewer viewer = new FrmBasicViewer();
                viewer.AddRepParameter("beginDate", beginDate);
                viewer.AddRepParameter("endDate", endDate);
                viewer.AddRepParameter("param1", string.Empty);
                viewer.AddRepParameter("param2", string.Empty);
                viewer.PrintViews("MealBaseInfoReports\\EstimateFoods.rdlc", this.Text + "打印", dtV_EstimateFoods, "MealKitchenDataSet_V_EstimateFoods");
            }
        }
        //退出
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void dgvEstimateFoods_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Only an add changes the selection here; the other actions set it in their own
            // handlers.
            if (dgvEstimateFoods.RowCount < 1) return;
            if (buttonflag == EnumOpenFormFlag.新增)
            {
                SetCurrentRow(dgvEstimateFoods, dgvEstimateFoods.RowCount - 1);
                return;
            }
        }
        /// <summary>
        /// index must be a valid row, and the column name must match the designer's column name.
        /// </summary>
        private void SetCurrentRow(DataGridView dgv, int index)
        {
            dgv.Rows[index].Selected = true;
            dgv.CurrentCell = dgv.Rows[index].Cells["foodNoDataGridViewTextBoxColumn"];
        }
        #endregion
        #endregion

        #region IIdParameter 成员

        /// <summary>
        /// Implements IIdParameter by storing the value in idParameter.
        /// </summary>
        public string IdParameter
        {
            get
            {
                return idParameter;
            }
            set
            {
                idParameter = value;
            }
        }

        #endregion

        private void btnTransfer_Click(object sender, EventArgs e)
        {
            // Opened modally; the grid reloads once it closes.
            FrmEstimateFoods_Transfer frm
                = new FrmEstimateFoods_Transfer();
            frm.ShowDialog();
            RefreshDataSource();
        }

        public void RefreshDataSource()
        {
            // "%" matches any food name and any time slot, so only the date range limits the rows.
            dtV_EstimateFoods = estimateFoods.GetV_EstimateFoods("%", "%", beginTimes, endTimes);
            estimateBindingSource.DataSource = dtV_EstimateFoods;
            dgvEstimateFoods.DataSource = estimateBindingSource;
        }
    }
}
