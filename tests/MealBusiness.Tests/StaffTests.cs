/*
 * Runs xUnit tests in the "Database" collection against the meal business classes and their
 * WinForms windows, using a live database. Helpers seed rows directly with DBHelper, and LogIn
 * sets HsHotelEnvironment.CurrentOperator to employee 001; every test that opens FrmMain or the
 * gift dialog calls LogIn first. Modal dialogs block the calling code, so WithDialog and the Ui
 * helpers drive them from Windows Forms timers that tick inside the dialog's own message loop.
 * Static settings such as HsHotelEnvironment.ChainType and CommonSetting.WithStock are changed in
 * place, and ChainType is set back before its test ends. Seeded rows get fresh Guids, and tests
 * look them up by number or name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Empowerment;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Handheld terminals, table cards, the settings and permission pages, the gift types, the card
    /// login and the dish-return line.
    /// </summary>
    [Collection("Database")]
    public class StaffTests
    {
        /// <summary>
        /// Asserts that employee 001 logs in with password 123, then publishes the returned row as
        /// the current operator. The row is also returned so that callers can pass it to forms that
        /// take an employee directly, such as the gift dialog's EmployeeInfo.
        /// </summary>
        private static EmployeeDataSet.EmployeesRow LogIn()
        {
            // Starts as null and is filled through the ref argument by Login.
            EmployeeDataSet.EmployeesRow employee = null;
            Assert.True(new Operator().Login("001", "123", ref employee));
            HsHotelEnvironment.CurrentOperator = employee;
            return employee;
        }

        /// <summary>
        /// The table's name is its number with 桌 appended, so "C01" gets the name "C01桌", which is
        /// the text the duplicate-card message quotes later.
        /// </summary>
        private static Guid AddTable(string no)
        {
            Guid id = Guid.NewGuid();
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.DiningTables (Id, DiningTableNo, DiningTableName) values ('{0}', '{1}', '{1}桌')", id, no));
            return id;
        }

        /// <summary>
        /// Reloads the whole view on every call and then finds the row by Id, so it reflects what
        /// is stored now rather than a cached copy.
        /// </summary>
        private static TerminalEmployeeDataSet.View_DiningTableCardsRow CardRow(Guid table)
        {
            return new View_DiningTableCardsTableAdapter().GetData().FindById(table);
        }

        /// <summary>
        /// A single DoEvents pass may not drain messages that earlier handlers posted, such as
        /// focus changes and validation, so five passes are run.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Runs the action, and does with the first modal dialog of type T that it opens what use says;
        /// message boxes are answered yes. Returns their texts.
        /// </summary>
        private static List<string> WithDialog<T>(Func<List<string>> open, Action<T> use) where T : Form
        {
            // Set on the first match so that use runs only once, even though the timer keeps
            // ticking while the dialog is still open.
            bool used = false;
            // A Windows Forms timer ticks on the UI thread. It is reached while open() is blocked
            // in ShowDialog, because the modal loop dispatches timer messages.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The open forms are copied with ToList because use may close a form and change
                // Application.OpenForms while it is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only a visible modal form matches. Message boxes are excluded so that the
                    // Ui.Click inside open answers them and records their text.
                    if (!used && form is T && form.Visible && form.Modal && form.GetType().Name != "MessageBoxForm")
                    {
                        used = true;
                        use((T)form);
                    }
                }
            };
            // Started before open so that it is already running when the dialog's message loop
            // begins.
            timer.Start();
            try
            {
                return open();
            }
            finally
            {
                // Stopped in finally so that a failing open does not leave the timer ticking into
                // later tests.
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Runs without LogIn; it only calls TerminalEmployee.
        /// </summary>
        [Fact]
        public void TerminalsBindToTheirWaiterAndTablesTakeCards()
        {
            TerminalEmployee terminals = new TerminalEmployee();
            string success, failure, no;
            // The terminal is registered with a suffix after a colon. The lookups below find the
            // same employee with "T9" and with "T9:9001", and both report the number "T9".
            terminals.InsertTerminal("T9:8080");
            // A wrong password returns false with a message in failure. On success, success holds
            // the employee's name.
            Assert.False(terminals.LoginPDA("001", "bad", "T9", "AP1", out success, out failure));
            Assert.Equal("登陆失败：密码错误！", failure);
            Assert.True(terminals.LoginPDA("001", "123", "T9", "AP1", out success, out failure));
            Assert.Equal("系统管理员", success);
            Assert.Equal("001", terminals.GetEmployeeByPdaNo("T9").EmployeeNo);
            Assert.Equal("001", terminals.GetEmployeeByPdaNo("T9:9001", out no).EmployeeNo);
            Assert.Equal("T9", no);
            // An unknown terminal gives null rather than an exception.
            Assert.Null(terminals.GetEmployeeByPdaNo("T0"));

            Guid first = AddTable("C01"), second = AddTable("C02");
            string error;
            Assert.True(terminals.SetDiningTableCardNo(first, "K100", CardRow(first), out error));
            // A card number that another table already holds is refused. The error names that
            // table by its number and by the name AddTable built for it.
            Assert.False(terminals.SetDiningTableCardNo(second, "K100", CardRow(second), out error));
            Assert.Equal("K100已经是C01 C01桌 的台位卡，不能重复设置！", error);
            // Looking up a card also stores the table's number in
            // StaticResourceClass.LianXinTableNum as a side effect.
            Assert.Equal(first, terminals.GetDiningTableCard("K100", out error).Id);
            Assert.Equal("C01", StaticResourceClass.LianXinTableNum);
            // An unknown card returns null and sets a fixed error text.
            Assert.Null(terminals.GetDiningTableCard("K999", out error));
            Assert.Equal("获取台位卡设置失败", error);
            Assert.True(terminals.GetDiningTableCardCount());

            // Afterwards every table's card is its own number: C02 is found under "C02", and the
            // earlier card K100 is gone.
            terminals.SetDindingTableAsTableCard();
            Assert.Equal(second, terminals.GetDiningTableCard("C02", out error).Id);
            Assert.Null(terminals.GetDiningTableCard("K100", out error));
        }

        /// <summary>
        /// Seeds two departments with BusinessType MealDepartments so that the department page
        /// lists them.
        /// </summary>
        [Fact]
        public void SettingsPagesSaveTheirOptionsAndShowThemAfterARestart()
        {
            LogIn();
            Guid kitchen = Guid.NewGuid(), bar = Guid.NewGuid();
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Departments (Id, DepartmentNo, DepartmentName, BusinessType) values "
                + "('{0}', 'D1', '热菜间', 'MealDepartments'), ('{1}', 'D2', '水吧', 'MealDepartments')", kitchen, bar));
            // using disposes the main window even when an assertion fails.
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                FrmTabPages window = Ui.Open(main.Settings());
                TabPageMealSettings basic = window.Pages.OfType<TabPageMealSettings>().Single();
                ((RadioButton)Ui.Field(basic, "rbRound")).Checked = true;
                ((CheckBox)Ui.Field(basic, "cbUsingMuiltPrices")).Checked = true;
                ((ComboBox)Ui.Field(basic, "cbxSerialNoCount")).SelectedItem = "5";
                ((CheckBox)Ui.Field(basic, "cbUseScoreCompensate")).Checked = true;
                // Score compensation is checked while the rate is left empty, which makes the OK
                // button refuse to save.
                Ui.Type(basic, "tbScores", "");
                // The page wires OK to saveSettings as its base does, so the check speaks twice.
                Assert.Equal(new[] { "选择了积分抵扣结账金额，请录入积分抵扣率", "选择了积分抵扣结账金额，请录入积分抵扣率" }, Ui.Click(basic, "btnOk"));
                Ui.Type(basic, "tbScores", "200");
                // With a rate of 200 the same click shows no message.
                Assert.Empty(Ui.Click(basic, "btnOk"));

                TabPageMealSettings2 limits = window.Pages.OfType<TabPageMealSettings2>().Single();
                ((CheckBox)Ui.Field(limits, "cbxIsControlSuitProfitRate")).Checked = true;
                // A lower limit above the upper one is refused once when it is left for the upper one.
                Ui.Type(limits, "txtSuitProfitRateLimit", "30");
                // Setting Text does not validate anything. The check runs only when focus leaves
                // the box, which is why the Select calls and Pump follow.
                Ui.Type(limits, "txtSuitProfitRateLowerLimit", "50");
                Assert.Equal(new[] { "利润率下限不能大于利润率上限" }, Ui.Answering(DialogResult.OK, () =>
                {
                    ((Control)Ui.Field(limits, "txtSuitProfitRateLowerLimit")).Select();
                    ((Control)Ui.Field(limits, "txtSuitProfitRateLimit")).Select();
                    Pump();
                }));
                // 确定, twice: the box is left for the button and refused each time, with no second message.
                for (int i = 0; i < 2; i++)
                {
                    // Pump lets the focus change and the Validating handler run before
                    // ContainsFocus is read.
                    Assert.Empty(Ui.Answering(DialogResult.OK, () => { ((Control)Ui.Field(limits, "btnOk")).Select(); Pump(); }));
                    Assert.True(((Control)Ui.Field(limits, "txtSuitProfitRateLowerLimit")).ContainsFocus);
                }
                // Values that satisfy the check: 35 is below 80.
                Ui.Type(limits, "txtSuitProfitRateLimit", "80");
                Ui.Type(limits, "txtSuitProfitRateLowerLimit", "35");
                ((CheckBox)Ui.Field(limits, "cbUseFJ")).Checked = true;
                Assert.Empty(Ui.Click(limits, "btnOk"));

                TabPageMealPDASettings interfaces = window.Pages.OfType<TabPageMealPDASettings>().Single();
                ((ComboBox)Ui.Field(interfaces, "cbxInterfaceType")).SelectedItem = EnumMealOtherInterface.罗斯福接口;
                Ui.Type(interfaces, "txtZHFBServerAddress", "http://alipay.example/pay");
                Ui.Type(interfaces, "txtWXZFCustomer", "WX-0001");
                Assert.Equal(new[] { "保存成功！" }, Ui.Click(interfaces, "btnOk"));

                TabPageDepartmentSettings departments = window.Pages.OfType<TabPageDepartmentSettings>().Single();
                // Every grid row whose name is 热菜间 gets IsKitchen, and every other row gets IsBar.
                DataGridView grid = (DataGridView)Ui.Field(departments, "sDataGridViewEx1");
                foreach (DataGridViewRow line in grid.Rows)
                {
                    line.Cells[(string)line.Cells["departmentNameDataGridViewTextBoxColumn"].Value == "热菜间" ? "IsKitchen" : "IsBar"].Value = true;
                }
                ((BindingSource)Ui.Field(departments, "departmentsDataTableBindingSource")).EndEdit();
                // The EndEdit call just above commits the cell edits to the bound table, so the
                // save sees both flags.
                Assert.Equal(new[] { "保存成功" }, Ui.Click(departments, "btnOk"));
                window.Close();
            }
            // After main is disposed, the checks read the database. Exactly two payment methods
            // carry the names in the filter once the interface page has saved.
            Assert.Equal(2, new PaymentMethod().GetPaymentMethods().Select("PaymentMethodName in ('支付宝刷卡', '微信刷卡')").Length);
            // GetKichens returns only the department flagged IsKitchen, and GetBars only the one
            // flagged IsBar.
            Assert.Equal(new[] { "热菜间" }, new MealDepartments().GetKichens().Cast<EmployeeDataSet.DepartmentsRow>().Select(d => d.DepartmentName));
            Assert.Equal(new[] { "水吧" }, new MealDepartments().GetBars().Cast<EmployeeDataSet.DepartmentsRow>().Select(d => d.DepartmentName));

            // Reloads the stored settings into MealEnvironment, as a restart would, before a
            // second main window reads them.
            MealEnvironment.Load();
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                FrmTabPages window = Ui.Open(main.Settings());
                TabPageMealSettings basic = window.Pages.OfType<TabPageMealSettings>().Single();
                Assert.True(((RadioButton)Ui.Field(basic, "rbRound")).Checked);
                Assert.True(((CheckBox)Ui.Field(basic, "cbUsingMuiltPrices")).Checked);
                Assert.Equal("5", ((ComboBox)Ui.Field(basic, "cbxSerialNoCount")).SelectedItem);
                // The rate of 200 typed earlier comes back as text.
                Assert.Equal("200", Ui.Text(basic, "tbScores"));
                TabPageMealSettings2 limits = window.Pages.OfType<TabPageMealSettings2>().Single();
                Assert.Equal("80", Ui.Text(limits, "txtSuitProfitRateLimit"));
                // The lower limit is held as a fraction, so the 35 typed into the page reads back
                // as 0.35m.
                Assert.Equal(0.35m, MealEnvironment.SuitProfitRateLowerLimit);
                Assert.True(((CheckBox)Ui.Field(limits, "cbUseFJ")).Checked);
                TabPageMealPDASettings interfaces = window.Pages.OfType<TabPageMealPDASettings>().Single();
                Assert.Equal(EnumMealOtherInterface.罗斯福接口, ((ComboBox)Ui.Field(interfaces, "cbxInterfaceType")).SelectedItem);
                Assert.Equal("http://alipay.example/pay", Ui.Text(interfaces, "txtZHFBServerAddress"));
                Assert.Equal("WX-0001", Ui.Text(interfaces, "txtWXZFCustomer"));
                window.Close();
            }
            // Opened on its own, the page shows the stored payment settings, and saving keeps them.
            TabPageMealPDASettings alone = Ui.Open(new TabPageMealPDASettings());
            // The page built outside the settings window loads the same stored address.
            Assert.Equal("http://alipay.example/pay", Ui.Text(alone, "txtZHFBServerAddress"));
            Assert.Equal(new[] { "保存成功！" }, Ui.Click(alone, "btnOk"));
            // Saving again leaves the stored value in HsHotelEnvironment.WXZFCustomers.
            Assert.Equal("WX-0001", HsHotelEnvironment.WXZFCustomers);
        }

        [Fact]
        public void TheInterfacePageOpensEachInterfaceDialog()
        {
            LogIn();
            List<string> opened = new List<string>();
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                FrmTabPages window = Ui.Open(main.Settings());
                TabPageMealPDASettings page = window.Pages.OfType<TabPageMealPDASettings>().Single();
                ComboBox interfaces = (ComboBox)Ui.Field(page, "cbxInterfaceType");
                // Every interface value except None opens its own modal dialog. The dialog's type
                // name is recorded, and the dialog is closed.
                foreach (EnumMealOtherInterface item in Enum.GetValues(typeof(EnumMealOtherInterface)))
                {
                    if (item != EnumMealOtherInterface.None)
                    {
                        interfaces.SelectedItem = item;
                        // With T as Form, any visible modal form except a message box matches.
                        WithDialog<Form>(() => Ui.Click(page, "btnInterfaceSet"), form => { opened.Add(form.GetType().Name); form.Close(); });
                    }
                }
                ((ComboBox)Ui.Field(page, "cbOtherManufacturer")).SelectedItem = EnumMealOtherManufacturerInterface.厦门乙烯软件;
                // Types a cost number into FrmEissoft and presses OK. The two asserts below show
                // that the manufacturer choice and the "EisCostNo" value are both stored.
                WithDialog<FrmEissoft>(() => Ui.Click(page, "btnOtherManufacturer"), form =>
                {
                    Ui.Type(form, "txtEisCostNo", "E07");
                    Ui.Click(form, "btnOk");
                });
                Assert.Equal(EnumMealOtherManufacturerInterface.厦门乙烯软件, MealEnvironment.MealOtherManufacturer);
                Assert.Equal("E07", new DBBelleza().GetValue("EisCostNo"));
                window.Close();

                // The accounting package's interface shows in the basic-information window.
                window = Ui.Open(main.BasicInfo());
                // The basic-information window holds a TabPageMealPDASettings page too.
                page = window.Pages.OfType<TabPageMealPDASettings>().Single();
                ((ComboBox)Ui.Field(page, "cbxFinanceInterface")).SelectedItem = EnumMealFinanceInterface.管家婆接口;
                WithDialog<FrmGJPInterface>(() => Ui.Click(page, "btnFinanceInterface"), form => { opened.Add(form.GetType().Name); form.Close(); });
                // Recorded by its window title rather than its type name.
                WithDialog<frmMealCarryOver>(() => Ui.Click(page, "btnConnectionString"), form => { opened.Add(form.Text); form.Close(); });
                Assert.Equal(EnumMealFinanceInterface.管家婆接口, MealEnvironment.MealFinanceInterface);
                // Saving in this window closes it: its pages are removed and the window is
                // disposed, so no Close call follows.
                Assert.Equal(new[] { "保存成功！" }, Ui.Click(page, "btnOk"));
                Assert.Empty(window.Pages);
                Assert.True(window.IsDisposed);
            }
            // The first seven names come from the loop, in the enum's order. Then come the finance
            // dialog's type name and the carry-over dialog's title.
            Assert.Equal(new[] { "FrmHLInterfaceSet", "FrmXDInterfaceSet", "FrmCTInterfaceSet", "FrmCQDPInterfaceSet", "FrmRooseveltInterfaceSet",
                "FrmZHInterfaceSet", "FrmZBWXHInterFaceSet", "FrmGJPInterface", "导出财务数据" }, opened);
        }

        /// <summary>
        /// A null prior is written as the SQL null literal, and any other Guid as a quoted string.
        /// For example, passing the root's id makes the new action its child.
        /// </summary>
        private static Guid AddAction(string name, string controlName, string module, Guid? prior = null)
        {
            Guid id = Guid.NewGuid();
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Actions (Id, ActionName, ControlName, OperateModule, PriorLevelId) values ('{0}', '{1}', '{2}', '{3}', {4})",
                id, name, controlName, module, prior == null ? "null" : "'" + prior + "'"));
            return id;
        }

        /// <summary>
        /// Returns the ControlName of each action the employee holds, read from the database again
        /// on each call.
        /// </summary>
        private static string[] Held(string employeeNo)
        {
            return new Empower().GetActions(employeeNo).Cast<EmpowermentDataSet.ActionsRow>().Select(a => a.ControlName).ToArray();
        }

        [Fact]
        public void PermissionPagesGrantAndWithdrawAnEmployeesActions()
        {
            LogIn();
            // A kitchen root with one child action, plus a lone action in the WaitCenter module.
            // Each one shows on the page for its own module.
            Guid root = AddAction("厨房", "KitchenRoot", "MealKitchen");
            AddAction("催菜", "KitchenHurry", "MealKitchen", root);
            AddAction("等位叫号", "WaitCall", "WaitCenter");
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                FrmEmpowerPages window = Ui.Open(main.Empowerment());
                window.SelectEmployee("001");
                // Pump lets the pages load the selected employee's actions into their trees.
                Pump();
                TabPageMealKitchenEmpower kitchen = window.Pages.OfType<TabPageMealKitchenEmpower>().Single();
                TreeView kitchenTree = (TreeView)Ui.Field(kitchen, "tsvEmpower");
                TreeNode rootNode = kitchenTree.Nodes.Cast<TreeNode>().Single(n => n.Text == "厨房");
                rootNode.Nodes[0].Checked = true;
                // Checking the only child also checks its parent node.
                Assert.True(rootNode.Checked);
                Assert.Empty(Ui.Click(kitchen, "btnOk"));
                TabPageMeal4WaitEmpower wait = window.Pages.OfType<TabPageMeal4WaitEmpower>().Single();
                ((TreeView)Ui.Field(wait, "tsvEmpower")).Nodes.Cast<TreeNode>().Single(n => n.Text == "等位叫号").Checked = true;
                Assert.Empty(Ui.Click(wait, "btnOk"));
                // In xUnit's Subset, the first set is the superset, so the employee must now hold
                // all three actions.
                Assert.Subset(new HashSet<string>(Held("001")), new HashSet<string> { "KitchenRoot", "KitchenHurry", "WaitCall" });

                rootNode.Nodes[0].Checked = false;
                // Unchecking the child and saving the kitchen page withdraws only the child. The
                // root stays granted, and the wait page's grant is untouched.
                Assert.Empty(Ui.Click(kitchen, "btnOk"));
                Assert.DoesNotContain("KitchenHurry", Held("001"));
                Assert.Contains("KitchenRoot", Held("001"));
                Assert.Contains("WaitCall", Held("001"));

                window.Close();
                // Reopening the window and selecting the employee again shows the stored state,
                // not the state of the old tree.
                window = Ui.Open(main.Empowerment());
                window.SelectEmployee("001");
                Pump();
                kitchenTree = (TreeView)Ui.Field(window.Pages.OfType<TabPageMealKitchenEmpower>().Single(), "tsvEmpower");
                Assert.False(kitchenTree.Nodes.Cast<TreeNode>().Single(n => n.Text == "厨房").Nodes[0].Checked);
                window.Close();
            }
        }

        [Fact]
        public void MealActionsAreFilteredByEditionStockAndChain()
        {
            // Adds six actions under MealSystem. The filter below decides by ControlName which of
            // them are listed.
            foreach (string name in new[] { "mealuploadlog", "BarInStorage", "ChangeTable", "HangCaptainOrder", "MealTansferData", "KeepMe" })
            {
                AddAction(name, name, "MealSystem");
            }
            CommonSetting common = new CommonSetting();
            common.WithStock = true;
            HsHotelEnvironment.ChainType = EnumChainType.UnDefined;
            // For the Dining edition with stock and no chain, KeepMe and HangCaptainOrder are
            // listed and the other four are hidden.
            string[] shown = new MealEmpowerment().GetActions(EnumProductionType.Dining).Cast<EmpowermentDataSet.ActionsRow>().Select(a => a.ControlName).ToArray();
            Assert.Contains("KeepMe", shown);
            Assert.Contains("HangCaptainOrder", shown);
            Assert.Empty(shown.Intersect(new[] { "mealuploadlog", "BarInStorage", "ChangeTable", "MealTansferData" }));

            common.WithStock = false;
            HsHotelEnvironment.ChainType = EnumChainType.连锁公司;
            // For Clubhouse without stock, as a chain company, BarInStorage, ChangeTable,
            // MealTansferData and KeepMe are listed and HangCaptainOrder is dropped. mealuploadlog
            // is hidden in both cases.
            shown = new MealEmpowerment().GetActions(EnumProductionType.Clubhouse).Cast<EmpowermentDataSet.ActionsRow>().Select(a => a.ControlName).ToArray();
            Assert.Subset(new HashSet<string>(shown), new HashSet<string> { "BarInStorage", "ChangeTable", "MealTansferData", "KeepMe" });
            Assert.DoesNotContain("HangCaptainOrder", shown);
            Assert.DoesNotContain("mealuploadlog", shown);
            // Set back because ChainType is static and outlives this test.
            HsHotelEnvironment.ChainType = EnumChainType.UnDefined;

            AddAction("不限折扣", "DicountUnconstrained", "MealSystem");
            FoodDataSet.FoodDiscountsDataTable discounts = new FoodDataSet.FoodDiscountsDataTable();
            FoodDataSet.FoodDiscountsRow discount = discounts.NewFoodDiscountsRow();
            discount.Id = Guid.NewGuid();
            discount.FoodDiscountNo = "01";
            discount.FoodDiscountName = "自由折扣";
            discount.DiscountType = 0;
            discount.IsInActive = false;
            discount.IsDiscountUnconstrained = true;
            discount.IsLimitDiscount = false;
            // The row is added to a typed table so that it is attached before being passed on.
            discounts.AddFoodDiscountsRow(discount);
            // With IsDiscountUnconstrained set, one row is written and employee 001 gains
            // DicountUnconstrained. Clearing the flag also writes one row, and withdraws the
            // action.
            Assert.Equal(1, new MealEmpowerment().UpdateActions4FoodDiscount("001", discount));
            Assert.Contains("DicountUnconstrained", Held("001"));
            discount.IsDiscountUnconstrained = false;
            Assert.Equal(1, new MealEmpowerment().UpdateActions4FoodDiscount("001", discount));
            Assert.DoesNotContain("DicountUnconstrained", Held("001"));
        }

        [Fact]
        public void TableCardDialogsListAndSetCardsAndGiftTypesAreSaved()
        {
            Guid table = AddTable("G01");
            AddTable("G02");
            using (FrmDiningTableCards cards = Ui.Open(new FrmDiningTableCards()))
            {
                DataGridView grid = (DataGridView)Ui.Field(cards, "dgvDiningTables");
                DataGridViewRow line = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["noDataGridViewTextBoxColumn"].Value == "G01");
                // Making a G01 cell current selects the table that the card dialog acts on.
                grid.CurrentCell = line.Cells["noDataGridViewTextBoxColumn"];
                // Inside the dialog, the button is pressed with PerformClick, not Ui.Click. Its
                // message boxes are therefore answered by the outer Ui.Click and land in messages,
                // in order. A card number of only spaces counts as empty.
                List<string> messages = WithDialog<FrmDiningTableCardsSettings>(() => Ui.Click(cards, "btnCartSet"), settings =>
                {
                    Ui.Type(settings, "tbTableCardNo", "  ");
                    ((Button)Ui.Field(settings, "sButtonEx1")).PerformClick();
                    Ui.Type(settings, "tbTableCardNo", "G-CARD");
                    ((Button)Ui.Field(settings, "sButtonEx1")).PerformClick();
                });
                Assert.Equal(new[] { "请录入卡号！", "设置成功" }, messages);
                // Both the grid row and the stored row now hold the new card.
                Assert.Equal("G-CARD", line.Cells["cardNoDataGridViewTextBoxColumn"].Value);
                Assert.Equal("G-CARD", CardRow(table).CardNo);

                // Answering Yes to the warning replaces every card with its table's number, so
                // G01's card becomes "G01".
                Assert.Equal(new[] { "您已经设置了部分台位卡，继续此操作将会删除之前的台位卡信息！是否继续？", "设置成功！" }, Ui.Click(cards, "btnSetDiningTableNo", DialogResult.Yes));
                Assert.Equal("G01", grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["noDataGridViewTextBoxColumn"].Value == "G01").Cells["cardNoDataGridViewTextBoxColumn"].Value);
            }

            EmployeeDataSet.EmployeesRow employee = LogIn();
            Guid soup = Guid.NewGuid(), cold = Guid.NewGuid();
            // The third type has IsServing set to true, and the gift grid leaves it out.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName, IsServing) values "
                + "('{0}', 'T1', '汤类', false), ('{1}', 'T2', '凉菜', false), ('{2}', 'T9', '服务费', true)", soup, cold, Guid.NewGuid()));
            using (FrmSetGiftsFoodTypes gifts = Ui.Open(new FrmSetGiftsFoodTypes { EmployeeInfo = employee, IsPermitGiftAllFoodType = false }))
            {
                DataGridView grid = (DataGridView)Ui.Field(gifts, "dgvFoodType");
                Assert.DoesNotContain("服务费", grid.Rows.Cast<DataGridViewRow>().Select(TypeName));
                int soupLine = grid.Rows.Cast<DataGridViewRow>().Single(r => TypeName(r) == "汤类").Index;
                Assert.Equal("汤类", grid.Rows[soupLine].Cells["foodTypeNameDataGridViewTextBoxColumn"].Value);
                // OnCellClick is protected, so it is invoked through reflection. The call acts as
                // a click on column 1 of the soup row, which checks it.
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, soupLine) });
                // Confirming with Yes saves the choice, closes the dialog with OK and leaves
                // CommentValue false.
                Assert.Equal(new[] { "确定要保存当前设置吗？" }, Ui.Click(gifts, "btnOK", DialogResult.Yes));
                Assert.Equal(DialogResult.OK, gifts.DialogResult);
                Assert.False(gifts.CommentValue);
            }
            // Only the soup type is stored as a gift type for this employee.
            Assert.Equal(new[] { soup }, new Empower().GetGiftFoodTypeByEmployeeId(employee.Id).Cast<EmpowermentDataSet.GiftFoodType4EmployeesRow>().Select(g => g.FoodTypeId));
            using (FrmSetGiftsFoodTypes gifts = Ui.Open(new FrmSetGiftsFoodTypes { EmployeeInfo = employee, IsPermitGiftAllFoodType = false }))
            {
                DataGridView grid = (DataGridView)Ui.Field(gifts, "dgvFoodType");
                // true.Equals avoids casting cells whose value may be null or DBNull. Only the
                // soup row comes back checked.
                Assert.Equal(new[] { "汤类" }, grid.Rows.Cast<DataGridViewRow>().Where(r => true.Equals(r.Cells["Ischecked"].Value)).Select(TypeName));
            }
        }

        /// <summary>
        /// Reads the name from the bound data row rather than a cell, so it does not depend on
        /// which columns are shown.
        /// </summary>
        private static string TypeName(DataGridViewRow line)
        {
            return ((FoodDataSet.FoodTypesRow)((DataRowView)line.DataBoundItem).Row).FoodTypeName;
        }

        /// <summary>
        /// Types the keys into the box as a keyboard-wedge card reader does, the given gap apart: each
        /// key goes down, then its character enters the box; Enter ends.
        /// </summary>
        private static void Swipe(TextBox box, string keys, int gap)
        {
            // OnKeyDown is protected on Control, so reflection is used to raise the box's KeyDown
            // handlers as a real key press would.
            MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (char key in keys)
            {
                // Sleeping before each key sets the time between keys that the handler sees.
                System.Threading.Thread.Sleep(gap);
                // A digit maps by offset from D0, so '5' becomes D0 + 5, which is D5. Carriage
                // return maps to Return.
                KeyEventArgs args = new KeyEventArgs(key == '\r' ? Keys.Return : Keys.D0 + (key - '0'));
                keyDown.Invoke(box, new object[] { args });
                // The character is appended only if no handler set Handled, and Enter is never
                // appended.
                if (key != '\r' && !args.Handled)
                {
                    box.Text += key;
                }
            }
        }

        [Fact]
        public void CardLoginTakesASwipedCardNumberAndRefusesSlowTyping()
        {
            using (frmCardLogin login = Ui.Open(new frmCardLogin()))
            {
                // Keys 400 ms apart bring one prompt to swipe the card, and the box keeps only the
                // last digit.
                Assert.Equal(new[] { "请刷卡" }, Ui.Answering(DialogResult.OK, () => Swipe(login.txtEmployeeCardNo, "12", 400)));
                Assert.Equal("2", login.txtEmployeeCardNo.Text);
                // Cleared so that the fast swipe starts from an empty box.
                login.txtEmployeeCardNo.Text = "";
                // Keys 10 ms apart and ending in Enter bring no message, and the form closes with
                // OK with the full number.
                Assert.Empty(Ui.Answering(DialogResult.OK, () => Swipe(login.txtEmployeeCardNo, "880012\r", 10)));
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.Equal("880012", login.txtEmployeeCardNo.Text);
            }
        }

        [Fact]
        public void ReturnDishLineKeepsTheQuantityWithinTheOrderedAmount()
        {
            LogIn();
            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                // A FoodQuantity of 3 is the most that can be returned.
                UserControlReturnDish line = new UserControlReturnDish { RowNumber = "1", FoodNo = "0001", FoodName = "红烧肉", FoodQuantity = 3, Specification = "份", SuitId = "S1" };
                // ShowReturnDish hosts the control in a form and returns that form. Pump lets the
                // control load.
                Form host = main.ShowReturnDish(line);
                Pump();
                TextBox quantity = (TextBox)Ui.Field(line, "txtReturnDishQuantity");
                Assert.Equal("0", quantity.Text);
                // The ordered amount is shown with two decimals and its unit, so 3 becomes
                // "3.00份".
                Assert.Equal("3.00份", ((Label)Ui.Field(line, "lbQuantity")).Text);
                for (int i = 0; i < 4; i++)
                {
                    ((Button)Ui.Field(line, "btnPlus")).PerformClick();
                }
                // Four presses of the plus button stop at the ordered amount of 3.
                Assert.Equal("3", quantity.Text);
                // Reports true once the whole amount is being returned.
                Assert.True(line.CheckSuitAllReturn());
                ((Button)Ui.Field(line, "btnMinus")).PerformClick();
                Assert.Equal("2", quantity.Text);
                Assert.Equal(2, line.ReturnFoodQuantity);
                // A typed value above the ordered amount is pulled back to 3.
                quantity.Text = "7";
                Assert.Equal("3", quantity.Text);
                line.SetSuitDetailDisPlay("S1", true, 1);
                // For the line's own suit S1 with true, the plus button is disabled.
                Assert.False(((Button)Ui.Field(line, "btnPlus")).Enabled);
                line.SetSuitDetailDisPlay("S2", false, 1);
                // For another suit with false, the quantity drops to 0 and the box stays enabled.
                Assert.Equal("0", quantity.Text);
                Assert.True(quantity.Enabled);
                // Closes the host form before the using block disposes main.
                host.Close();
            }
        }
    }
}
