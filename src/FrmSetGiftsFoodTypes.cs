/*
 * Lets a user choose which food types an employee may give away as gifts. On Load, every food type
 * is bound into the grid and the employee's stored gift food types are fetched. The unbound
 * Ischecked column is then ticked either on every row (permit-all mode) or only on rows whose Id
 * matches a stored gift entry. Row clicks and the select-all box keep the ticks and that box in
 * step. OK replaces the employee's stored gift food types with the ticked rows. EmployeeInfo and
 * IsPermitGiftAllFoodType are read on Load, so they must be set before the form is shown.
 */
using System;

using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Meal;
using Obneza.Generic;
using Obneza.Common;
using Obneza.Empowerment;
using Obneza.HsHotelDAL;
using EmployeesRow = Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow;
using FoodTypesRow = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesRow;
using FoodTypesDataTable = Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable;
using GiftFoodType4EmployeesRow = Obneza.HsHotelDAL.EmpowermentDataSet.GiftFoodType4EmployeesRow;
using GiftFoodType4EmployeesDataTable = Obneza.HsHotelDAL.EmpowermentDataSet.GiftFoodType4EmployeesDataTable;

namespace Obneza.Meal
{
    public partial class FrmSetGiftsFoodTypes : Form
    {
        /// <summary>
        /// Supplied by the caller through EmployeeInfo; when null, Load leaves the label text
        /// unchanged and BindData skips the gift lookup.
        /// </summary>
        private EmployeesRow mEmployeeInfo;
        private FoodType mFoodTypeBll = new FoodType();
        //全部菜类数据
        private FoodTypesDataTable dtFoodTypes = new FoodTypesDataTable();
        private Empower mEmpowerBll = new Empower();
        private GiftFoodType4EmployeesDataTable dtGiftFoodTypes = new GiftFoodType4EmployeesDataTable();

        //允许赠送所有菜类
        private bool mIsPermitGiftAllFoodType = true;
        /// <summary>
        /// Scratch flags rebuilt on every cell click: this one records that at least one row is
        /// unticked, the next that at least one row is ticked.
        /// </summary>
        private bool IsFalseCheckedAll;
        private bool IsTrueCheckedAll;
        /// <summary>
        /// Scratch rows shared by the loops in btnOK_Click and SetDGViewDisPlay.
        /// </summary>
        FoodTypesRow rowFoodType;
        GiftFoodType4EmployeesRow rowGiftFoodType;
        /// <summary>
        /// Cleared and refilled on each OK, then handed to the save call.
        /// </summary>
        GiftFoodType4EmployeesDataTable dtNewGiftFoodTypes = new GiftFoodType4EmployeesDataTable();
        /// <summary>
        /// Public so the caller can read, after OK, whether every food type was left ticked.
        /// </summary>
        public bool CommentValue = true;
        public FrmSetGiftsFoodTypes()
        {
            InitializeComponent();
            ColorPlan.SetFrmColor(this);   //加载色调方案

            //最佳视觉效果为默认风格
            if (Obneza.Common.HsHotelEnvironment.ColorPlan == "默认")
            {
                this.BackColor = Color.FromArgb(234, 242, 253);
            }
        }
        System.Data.DataRowView dr;
        public EmployeesRow EmployeeInfo
        {
            get { return mEmployeeInfo; }
            set { mEmployeeInfo = value; }
        }
        public bool IsPermitGiftAllFoodType
        {
            get { return mIsPermitGiftAllFoodType; }
            set { mIsPermitGiftAllFoodType = value; }
        }
        private void FrmSetGiftsFoodTypes_Load(object sender, EventArgs e)
        {
            // Makes Esc trigger btnExit.
            this.CancelButton = btnExit;
            // BindData must run first, because SetDGViewDisPlay walks the grid rows and
            // dtGiftFoodTypes that it fills.
            BindData();
            SetDGViewDisPlay();

            if (mEmployeeInfo == null)
            {
                return;
            }
            lbOperateName.Text = EmployeeInfo.EmployeeNo + "(" + EmployeeInfo.EmployeeName + ")";
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (HshotelMessage.DeleteQueryMessage("确定要保存当前设置吗？"))
                {
                    // The stored set is replaced wholesale: the employee's old rows are deleted,
                    // then one row is inserted for each ticked grid row.
                    mEmpowerBll.DeleteGiftFoodTypeByEmployeeId(mEmployeeInfo.Id);
                    dtNewGiftFoodTypes.Clear();
                    for (int i = 0; i < dgvFoodType.Rows.Count; i++)
                    {
                        // A cell that was never ticked holds null and counts as unticked.
                        if ((dgvFoodType.Rows[i].Cells["Ischecked"].Value != null) && ((bool)dgvFoodType.Rows[i].Cells["Ischecked"].Value == true))
                        {
                            dr = dgvFoodType.Rows[i].DataBoundItem as System.Data.DataRowView;
                            if (dr != null)
                            {
                                rowFoodType = dr.Row as FoodTypesRow;
                            }
                            rowGiftFoodType = dtNewGiftFoodTypes.NewGiftFoodType4EmployeesRow();
                            rowGiftFoodType.Id = Guid.NewGuid();
                            rowGiftFoodType.EmployeeId = mEmployeeInfo.Id;
                            rowGiftFoodType.EmployeeNo = mEmployeeInfo.EmployeeNo;
                            rowGiftFoodType.FoodTypeId = rowFoodType.Id;
                            rowGiftFoodType.FoodTypeName = rowFoodType.FoodTypeName;
                            dtNewGiftFoodTypes.AddGiftFoodType4EmployeesRow(rowGiftFoodType);
                        }
                    }

                    // A count match means every food type was ticked; for example, 12 food types
                    // with 12 ticked gives true, while 11 ticked gives false.
                    if (dtNewGiftFoodTypes.Rows.Count == dtFoodTypes.Rows.Count)
                    {
                        CommentValue = true;
                    }
                    else
                    {
                        CommentValue = false;
                    }
                    mEmpowerBll.UpdateGiftFoodType4Employee(dtNewGiftFoodTypes);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the dialog stays open because Close is not
                // reached.
                TxtLogs.Write("设置允许赠送菜类，保存数据出错", ex.ToString());
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// 绑定数据，获得允许赠送菜类数据集，和菜品菜类数据集
        /// </summary>
        private void BindData()
        {
            try
            {
                dtFoodTypes = mFoodTypeBll.GetFoodTypes(false);
                bindingSourceFoodTypes.DataSource = dtFoodTypes;
                // Mono's grid maps its columns only when its own DataSource is set: bound again,
                // it shows the table's values.
                dgvFoodType.DataSource = null;
                dgvFoodType.DataSource = bindingSourceFoodTypes;
                // Without an employee, dtGiftFoodTypes stays the empty table from its field
                // initialiser, so restricted mode ticks nothing.
                if (mEmployeeInfo != null)
                {
                    dtGiftFoodTypes = mEmpowerBll.GetGiftFoodTypeByEmployeeId(mEmployeeInfo.Id);
                }
            }
            catch (Exception ex)
            {
                TxtLogs.Write("设置允许赠送菜类，绑定数据出错", ex.ToString());

            }
        }
        private void SetDGViewDisPlay()
        {
            // Restricted mode with stored gifts: each grid row is compared against every stored
            // entry by food type Id, and each match ticks that row.
            if (mIsPermitGiftAllFoodType == false && dtGiftFoodTypes.Rows.Count > 0 && dtFoodTypes.Rows.Count > 0)
            {
                for (int j = 0; j < dgvFoodType.Rows.Count; j++)
                {
                    dr = dgvFoodType.Rows[j].DataBoundItem as System.Data.DataRowView;
                    if (dr != null)
                    {
                        rowFoodType = dr.Row as FoodTypesRow;
                    }
                    for (int i = 0; i < dtGiftFoodTypes.Rows.Count; i++)
                    {
                        rowGiftFoodType = (GiftFoodType4EmployeesRow)dtGiftFoodTypes[i];
                        if (rowGiftFoodType.FoodTypeId == rowFoodType.Id)
                        {
                            dgvFoodType.Rows[j].Cells["Ischecked"].Value = true;
                            // Tag keeps the same state as text beside the boolean Value; every
                            // writer in this form sets both together.
                            dgvFoodType.Rows[j].Cells["Ischecked"].Tag = "True";
                        }
                    }
                }
             }
            else
            {
                // Permit-all mode ticks the select-all box and every row. In restricted mode with
                // no stored gifts, or with no food types, all rows stay unticked.
                if (mIsPermitGiftAllFoodType == true)
                {
                    cbSelectAll.Checked = true;
                    if (dgvFoodType.Rows.Count > 0)
                    {
                        for (int i = 0; i < dgvFoodType.Rows.Count; i++)
                        {
                            // Setting Checked in code does not raise the box's Click event, so
                            // this loop does the row ticking itself.
                            dgvFoodType["Ischecked", i].Value = cbSelectAll.Checked;
                            dgvFoodType["Ischecked", i].Tag = cbSelectAll.Checked.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Click fires after the box has toggled, so its new Checked state is copied into every
        /// row.
        /// </summary>
        private void cbSelectAll_Click(object sender, EventArgs e)
        {
            if (dgvFoodType.Rows.Count > 0)
            {
                for (int i = 0; i < dgvFoodType.Rows.Count; i++)
                {
                    dgvFoodType["Ischecked", i].Value = cbSelectAll.Checked;
                    dgvFoodType["Ischecked", i].Tag = cbSelectAll.Checked.ToString();
                }
            }
        }

        private void dgvFoodType_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column header clicks arrive with RowIndex -1 and are ignored.
            if (e.RowIndex < 0)
            {
                return;
            }
            IsFalseCheckedAll = false;
            IsTrueCheckedAll = false;
            // The grid is read-only, so a click anywhere on a row toggles its tick in code rather
            // than through checkbox editing; null counts as unticked, so the first click ticks.
            if ((dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Value == null) || ((bool)dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Value == false))
            {

                dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Value = true;
                dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Tag = "True";
            }
            else
            {
                dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Value = false;
                dgvFoodType.Rows[e.RowIndex].Cells["Ischecked"].Tag = "False";
            }
            // After the toggle, every row is scanned. The select-all box ends up checked only when
            // no row is unticked and at least one is ticked: with 3 rows all ticked it is checked,
            // and with one of them unticked it is cleared.
            for (int i = 0; i < dgvFoodType.Rows.Count; i++)
            {
                if ((dgvFoodType["Ischecked", i].Value == null) || ((bool)dgvFoodType["Ischecked", i].Value == false))
                {
                    IsFalseCheckedAll = true;
                }
                else
                {
                    IsTrueCheckedAll = true;
                }
            }
            if ((IsFalseCheckedAll == false) && (IsTrueCheckedAll == true))
            {
                cbSelectAll.Checked = true;
                return;
            }
            cbSelectAll.Checked = false;
        }
    }
}
