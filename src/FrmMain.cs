using System;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Empowerment;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.SystemConfiguration;

namespace Obneza.Meal
{
    /// <summary>
    /// The main window: its menu opens the program's forms, tab pages and controls.
    /// </summary>
    public class FrmMain : Form
    {
        private readonly MenuStrip menu = new MenuStrip();

        public FrmMain()
        {
            Text = "MealBusiness - " + HsHotelEnvironment.CurrentOperator.EmployeeName;
            WindowState = FormWindowState.Maximized;
            ToolStripMenuItem system = new ToolStripMenuItem("系统");
            system.DropDownItems.Add("账套数据库连接", null, (sender, e) => new FrmConnectionString().ShowDialog(this));
            system.DropDownItems.Add("退出", null, (sender, e) => Close());
            ToolStripMenuItem interfaces = new ToolStripMenuItem("接口设置");
            interfaces.DropDownItems.Add("CQDP", null, (sender, e) => new FrmCQDPInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("CT", null, (sender, e) => new FrmCTInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("XD", null, (sender, e) => new FrmXDInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("Roosevelt", null, (sender, e) => new FrmRooseveltInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("ZH", null, (sender, e) => new 其他接口.FrmZHInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("ZBWXH", null, (sender, e) => new FrmZBWXHInterFaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("HL", null, (sender, e) => new FrmHLInterfaceSet().ShowDialog(this));
            interfaces.DropDownItems.Add("会员服务", null, (sender, e) => new FrmWshSettings().ShowDialog(this));
            ToolStripMenuItem controls = new ToolStripMenuItem("控件");
            controls.DropDownItems.Add("软键盘", null, (sender, e) => ShowKeyboard(new MealSoftKeybord()));
            controls.DropDownItems.Add("软键盘1024", null, (sender, e) => ShowKeyboard(new MealSoftKeyboard1024()));
            ToolStripMenuItem devices = new ToolStripMenuItem("设备");
            devices.DropDownItems.Add("电子秤称重", null, (sender, e) =>
            {
                NewMealBusinessDataSet.FoodsRow dish = WeighedDish();
                if (dish == null)
                {
                    HshotelMessage.CheckInformationMessage("没有按重量出售的菜品");
                    return;
                }
                ElectronicScale(dish).ShowDialog(this);
            });
            ToolStripMenuItem foods = new ToolStripMenuItem("菜品");
            foods.DropDownItems.Add("沽清设置", null, (sender, e) => new FrmEstimateFoods().ShowDialog(this));
            foods.DropDownItems.Add("套餐明细单", null, (sender, e) =>
            {
                frmPrintSuitDetail slip = SuitDetail();
                if (slip == null)
                {
                    HshotelMessage.CheckInformationMessage("未结账的台位没有套餐");
                    return;
                }
                slip.ShowDialog(this);
            });
            ToolStripMenuItem settings = new ToolStripMenuItem("设置");
            settings.DropDownItems.Add("系统设置", null, (sender, e) => Settings().Show(this));
            settings.DropDownItems.Add("基本信息", null, (sender, e) => BasicInfo().Show(this));
            settings.DropDownItems.Add("权限设置", null, (sender, e) => Empowerment().Show(this));
            settings.DropDownItems.Add("台位卡设置", null, (sender, e) => new FrmDiningTableCards().ShowDialog(this));
            settings.DropDownItems.Add("允许赠送菜类", null, (sender, e) => new FrmSetGiftsFoodTypes { EmployeeInfo = HsHotelEnvironment.CurrentOperator, IsPermitGiftAllFoodType = false }.ShowDialog(this));
            settings.DropDownItems.Add("刷卡登录", null, (sender, e) => new frmCardLogin().ShowDialog(this));
            controls.DropDownItems.Add("退菜行", null, (sender, e) => ShowReturnDish(new UserControlReturnDish { RowNumber = "1", FoodNo = "0001", FoodName = "退菜菜品", FoodQuantity = 3, Specification = "份" }));
            // The bill panel of the reversal history (FrmReversesDetails fills it; shown empty here).
            controls.DropDownItems.Add("结账单面板", null, (sender, e) => { Form host = new Form { Text = "结账单", ClientSize = new System.Drawing.Size(438, 650) }; host.Controls.Add(new UserDataWindowTree()); host.Show(this); });
            ToolStripMenuItem bills = new ToolStripMenuItem("账单");
            bills.DropDownItems.Add("反结账记录", null, (sender, e) =>
            {
                FrmReversesDetails details = ReversesDetails();
                if (details == null)
                {
                    HshotelMessage.CheckInformationMessage("没有反结账的账单");
                    return;
                }
                details.ShowDialog(this);
            });
            menu.Items.AddRange(new ToolStripItem[] { system, interfaces, controls, foods, bills, devices, settings });
            MainMenuStrip = menu;
            Controls.Add(menu);
        }

        /// <summary>
        /// A small window with a text box that the keyboard types into; as in the keyboard's
        /// dialogs, Esc (the keyboard's 退出) presses its cancel button, which closes it.
        /// </summary>
        public Form ShowKeyboard(MealSoftKeybord keyboard)
        {
            Form host = new Form();
            STextBoxEx input = new STextBoxEx();
            Button cancel = new Button();
            cancel.Click += delegate { host.Close(); };
            host.CancelButton = cancel;
            host.Text = "软键盘";
            host.ClientSize = new System.Drawing.Size(keyboard.Width, keyboard.Height + input.Height);
            input.Dock = DockStyle.Top;
            keyboard.Dock = DockStyle.Bottom;
            keyboard.InputText = input;
            keyboard.TheParentForm = host;
            host.Controls.Add(keyboard);
            host.Controls.Add(input);
            host.Show(this);
            return host;
        }

        /// <summary>
        /// The settings window with its pages.
        /// </summary>
        public FrmTabPages Settings()
        {
            FrmTabPages window = new FrmTabPages("系统设置");
            window.Load += delegate
            {
                window.AddPage("基础资料", new TabPageMealSettings());
                window.AddPage("套餐与费用", new TabPageMealSettings2());
                window.AddPage("接口", new TabPageMealPDASettings());
                window.AddPage("营业部门", new TabPageDepartmentSettings());
            };
            return window;
        }

        /// <summary>
        /// The basic-information window: there the interface page shows the accounting package's
        /// interface (and saving closes it, and the window with it).
        /// </summary>
        public FrmTabPages BasicInfo()
        {
            FrmTabPages window = new FrmTabPages("基本信息");
            window.Load += delegate
            {
                TabPageMealPDASettings page = new TabPageMealPDASettings();
                page.FormClosed += (sender, e) => { if (e.CloseReason != CloseReason.MdiFormClosing) window.Close(); };
                window.AddPage("财务接口", page);
            };
            return window;
        }

        /// <summary>
        /// The permissions window: the kitchen and wait-list permissions of the employee picked.
        /// </summary>
        public FrmEmpowerPages Empowerment()
        {
            return new FrmEmpowerPages(new[] { "厨房权限", "等位权限" }, () => new TabPageMealKitchenEmpower(), () => new TabPageMeal4WaitEmpower());
        }

        /// <summary>
        /// The set-meal slip of the set meal ordered last on a table not yet settled, as the order
        /// screen opens it: the table loaded on the ordering engine, the set's dishes, name, guests
        /// and amount, on 58 paper; null when no such table has a set meal.
        /// </summary>
        public frmPrintSuitDetail SuitDetail()
        {
            System.Data.DataTable newest = DBHelper.ExecuteQuery("select a.DiningTableId, s.CaptainsOrderId from dbo.Meal_CaptainsOrders4Suits s join dbo.Meal_CaptainsOrders c on c.Id = s.CaptainsOrderId "
                + "join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId where not b.IsCheckedOut order by c.OrderDatetime desc limit 1");
            if (newest.Rows.Count == 0)
            {
                return null;
            }
            Guid slipId = (Guid)newest.Rows[0]["CaptainsOrderId"];
            NewMealBusiness engine = new NewMealBusiness();
            engine.IniMealBusiness();
            engine.IniTableInfo((Guid)newest.Rows[0]["DiningTableId"]);
            frmPrintSuitDetail slip = new frmPrintSuitDetail { mNewMealBusiness = engine, PaperSize = EnumPrintPaperSize.PAPER58 };
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow suit in engine.Cap4suitDT)
            {
                if (suit.Meal_CaptainsOrderId == slipId)
                {
                    slip.SuitName = suit.IsSuitNameNull() ? string.Empty : suit.SuitName;
                    slip.GuestCount = suit.NumberOfGuests.ToString();
                    slip.RealMoney = suit.Price4Suit * suit.Quantity;
                }
            }
            foreach (NewMealBusinessDataSet.OrderFoodsRow food in engine.OrderFoodsDT)
            {
                if (food.IsSuitDetail && food.CaptainsOrderId == slipId)
                {
                    slip.DTOrderFoods.AddOrderFoodsRow(food.CaptainsOrderId, food.FoodNo);
                }
            }
            return slip;
        }

        /// <summary>
        /// The reversal history (FrmReversesDetails) of the bill reversed last; null when no bill
        /// was reversed.
        /// </summary>
        public FrmReversesDetails ReversesDetails()
        {
            MealReportsDataSet.V_ReversedBillsDataTable reversals = new MealBusiness().GetReversedBills();
            return reversals.Count == 0 ? null : new FrmReversesDetails { BillNo = reversals[reversals.Count - 1].BillNo };
        }

        /// <summary>
        /// A window with one line of the dish-return dialog (that dialog is not in the build: the
        /// menu shows a stand-in dish of 3 portions).
        /// </summary>
        public Form ShowReturnDish(UserControlReturnDish line)
        {
            Form host = new Form();
            host.Text = "退菜";
            host.ClientSize = new System.Drawing.Size(line.Width + 50, line.Height);
            host.Controls.Add(line);
            host.Show(this);
            return host;
        }

        /// <summary>
        /// The weighing dialog for a dish sold by weight, set up as the order screen sets it: the
        /// scale plates and the scale settings (port, make, digits).
        /// </summary>
        public FrmElectronicScale ElectronicScale(NewMealBusinessDataSet.FoodsRow dish)
        {
            FrmElectronicScale scale = new FrmElectronicScale();
            scale.VFood4Order = dish;
            scale.DtPlate = new ElectronicScalePlate().getMealPlate();
            scale.ChengCom = MealEnvironment.ElectronicScaleCom;
            scale.ChengeWeiShu = MealEnvironment.ElectronicScaleWeiShu;
            EnumElectronScale type;
            scale.electronScaleType = Enum.TryParse(MealEnvironment.ElectronicScaleType, out type) ? type : EnumElectronScale.舜华;
            return scale;
        }

        /// <summary>
        /// The dish weighed from the menu: the first active dish sold by weight (its unit, the
        /// Specification, is 克, 两, 斤 or 千克); null when there is none.
        /// </summary>
        private static NewMealBusinessDataSet.FoodsRow WeighedDish()
        {
            foreach (FoodDataSet.FoodsRow food in new Food().GetFoods(true))
            {
                if (Array.IndexOf(new[] { "克", "两", "斤", "千克" }, food.Specification) >= 0)
                {
                    return new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter().GetAfood(food.Id)[0];
                }
            }
            return null;
        }
    }
}
