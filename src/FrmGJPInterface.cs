/*
 * Edits the mappings between this program's items and details and the accounts in the package's
 * database. The mappings are kept in two tables, relations and details, which are loaded once in
 * Load and saved as wholes. Each table is built by merging the groups GJP returns and is bound to
 * its own grid, where only the columns from the account code on stay editable. The account list is
 * read only when 管家婆科目 is clicked. A double-click in that list copies the account's code and name
 * into the current row of the mapping grid shown last, so the mapping row must be selected before
 * switching to the account page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The accounting-package (管家婆) interface's setup, opened from the settings page's finance
    /// interface: the interface chosen, the package's database connection (FrmConnectionString),
    /// and the items (income, payments, stock, club cards) and details (customers, material
    /// classes, kitchens, suppliers) mapped to the package's accounts (GJP). 管家婆科目 lists the
    /// package's accounts from its database; double-clicking one puts it on the mapping row chosen.
    /// </summary>
    public class FrmGJPInterface : Form
    {
        private SLabelEx lbInterface = new SLabelEx();
        private TabControl tabMappings = new TabControl();
        private DataGridView dgvRelations = new DataGridView();
        private DataGridView dgvDetails = new DataGridView();
        private DataGridView dgvAccounts = new DataGridView();
        private SButtonEx btnConnectionString = new SButtonEx();
        private SButtonEx btnAccounts = new SButtonEx();
        private SButtonEx btnSave = new SButtonEx();
        private SButtonEx btnExit = new SButtonEx();
        /// <summary>
        /// Every read and save on this form goes through this one GJP instance.
        /// </summary>
        private GJP gjp = new GJP();
        /// <summary>
        /// Filled in Load and bound to dgvRelations; the grid edits these rows in place, so saving
        /// this same table carries the edits.
        /// </summary>
        private GJPDataSet.GetRelationDataTable relations;
        /// <summary>
        /// Filled in Load and bound to dgvDetails, edited and saved the same way as relations.
        /// </summary>
        private GJPDataSet.GetRelationDetailDataTable details;
        /// <summary>
        /// Index of the mapping page seen last: 0 is relations, 1 is details. It starts at 0, so
        /// when no page has been switched, a double-clicked account goes to dgvRelations.
        /// </summary>
        private int lastMappingPage;

        public FrmGJPInterface()
        {
            Text = "财务接口设置";
            ClientSize = new Size(720, 520);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            lbInterface.Location = new Point(15, 15);
            lbInterface.AutoSize = true;
            tabMappings.Location = new Point(15, 45);
            tabMappings.Size = new Size(690, 420);
            AddPage("科目对照", dgvRelations);
            AddPage("明细对照", dgvDetails);
            AddPage("管家婆科目", dgvAccounts);
            dgvAccounts.ReadOnly = true;
            // Page 2, the account list, is left out, so switching to it keeps the mapping page
            // that the double-click writes back to.
            tabMappings.SelectedIndexChanged += delegate
            {
                if (tabMappings.SelectedIndex < 2)
                {
                    lastMappingPage = tabMappings.SelectedIndex;
                }
            };
            dgvAccounts.CellDoubleClick += dgvAccounts_CellDoubleClick;
            btnConnectionString.Text = "账套数据库连接";
            btnConnectionString.Location = new Point(15, 478);
            btnConnectionString.Size = new Size(120, 28);
            // Opens the connection dialog modally, owned by this form; the error shown when
            // reading the accounts fails points the user to this connection.
            btnConnectionString.Click += delegate { new FrmConnectionString().ShowDialog(this); };
            btnAccounts.Text = "管家婆科目";
            btnAccounts.Location = new Point(145, 478);
            btnAccounts.Size = new Size(100, 28);
            btnAccounts.Click += btnAccounts_Click;
            btnSave.Text = "保存(&S)";
            btnSave.Location = new Point(535, 478);
            btnSave.Size = new Size(80, 28);
            btnSave.Click += btnSave_Click;
            btnExit.Text = "退出(Esc)";
            btnExit.Location = new Point(625, 478);
            btnExit.Size = new Size(80, 28);
            // With CancelButton also set, both this button and Esc close the dialog with Cancel
            // and nothing is saved.
            btnExit.DialogResult = DialogResult.Cancel;
            CancelButton = btnExit;
            Controls.AddRange(new Control[] { lbInterface, tabMappings, btnConnectionString, btnAccounts, btnSave, btnExit });
            Load += FrmGJPInterface_Load;
        }

        /// <summary>
        /// Pages get indexes in the order they are added, which makes them 0, 1 and 2 as the
        /// constructor adds them. Rows can be neither added nor deleted, so only existing mapping
        /// rows are edited.
        /// </summary>
        private void AddPage(string text, DataGridView grid)
        {
            TabPage page = new TabPage(text);
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            page.Controls.Add(grid);
            tabMappings.TabPages.Add(page);
        }

        private void FrmGJPInterface_Load(object sender, EventArgs e)
        {
            // Shows which finance interface is configured.
            lbInterface.Text = "财务接口：" + MealEnvironment.MealFinanceInterface;
            // Saving replaces every mapping, so every group is shown and saved together.
            relations = gjp.GetRelationData(EnumGJPDataType.BusinessData);
            relations.Merge(gjp.GetRelationData(EnumGJPDataType.StockAndCost));
            relations.Merge(gjp.GetRelationData(EnumGJPDataType.ClubCard));
            details = gjp.GetRelationDetailData(EnumGJPDetailTypecs.CustomerType);
            details.Merge(gjp.GetRelationDetailData(EnumGJPDetailTypecs.ClassType));
            details.Merge(gjp.GetRelationDetailData(EnumGJPDetailTypecs.DepartmentType));
            details.Merge(gjp.GetRelationDetailData(EnumGJPDetailTypecs.SupplierType));
            // Headers are set by position, so the first five columns get these names whatever
            // their data names are.
            Bind(dgvRelations, relations, new string[] { "项目", "类型", "科目代码", "科目名称", "借贷方向(借方/贷方)" });
            Bind(dgvDetails, details, new string[] { "类型", "编号", "名称", "科目代码", "科目名称" });
        }

        /// <summary>
        /// Shows the table with the headers given; the leading columns (up to the account code)
        /// are the program's own and stay read-only.
        /// </summary>
        private static void Bind(DataGridView grid, System.Data.DataTable table, string[] headers)
        {
            grid.DataSource = table;
            // Binding generates one grid column per table column in table order, and the loop
            // relies on that. If the table has no CoursesNo column, IndexOf gives -1 and no column
            // becomes read-only. Example: with CoursesNo at index 2, columns 0 and 1 are read-only
            // and columns 2 onward stay editable. Columns beyond the shorter of the two counts
            // keep their generated headers.
            int code = table.Columns.IndexOf("CoursesNo");
            for (int i = 0; i < grid.Columns.Count && i < headers.Length; i++)
            {
                grid.Columns[i].HeaderText = headers[i];
                grid.Columns[i].ReadOnly = i < code;
            }
        }

        private void btnAccounts_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the list anew on each click and then switches to its page. If the read
                // fails, for example because the database can't be reached, the previous list
                // stays and the message is shown instead.
                dgvAccounts.DataSource = gjp.GetGJPTypeData();
                tabMappings.SelectedIndex = 2;
            }
            catch (Exception ex)
            {
                HshotelMessage.CheckInformationMessage("读取管家婆科目失败，请检查账套数据库连接：" + ex.Message);
            }
        }

        /// <summary>
        /// Puts the account double-clicked on the row chosen in the mapping page shown last.
        /// </summary>
        private void dgvAccounts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GJPDataSet.atypecwDataTable accounts = dgvAccounts.DataSource as GJPDataSet.atypecwDataTable;
            // Before the list has been read, the grid has no such data source, and a double-click
            // on the header gives row -1; both cases are ignored.
            if (accounts == null || e.RowIndex < 0)
            {
                return;
            }
            GJPDataSet.atypecwRow account = accounts[e.RowIndex];
            DataGridView grid = lastMappingPage == 1 ? dgvDetails : dgvRelations;
            // With no current row on the target grid, nothing is written and the account page
            // stays shown.
            if (grid.CurrentRow != null)
            {
                // Writes through the DataRow behind the grid row, so the change lands in relations
                // or details and is saved with them. A null code or name is stored as empty text.
                System.Data.DataRow row = ((System.Data.DataRowView)grid.CurrentRow.DataBoundItem).Row;
                row["CoursesNo"] = account.IsUserCodeNull() ? string.Empty : account.UserCode;
                row["CoursesName"] = account.IsFullNameNull() ? string.Empty : account.FullName;
                // Returns to the page just written to, so the change is visible.
                tabMappings.SelectedIndex = lastMappingPage;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell still being edited so its value reaches the row, and
            // EndCurrentEdit then commits the row edit held for each table. Without both steps, a
            // value just typed could be left out of the save.
            dgvRelations.EndEdit();
            dgvDetails.EndEdit();
            BindingContext[relations].EndCurrentEdit();
            BindingContext[details].EndCurrentEdit();
            // Relations are saved before details, and the success message appears only after both
            // calls return.
            gjp.SaveRelationData(relations);
            gjp.SaveRelationDetailData(details);
            HshotelMessage.CheckInformationMessage("保存成功！");
        }
    }
}
