/*
 * Exercises the NewMealBusiness ordering engine end to end on the shared test database: opening
 * tables, ordering dishes and set meals, gifts, returns, transfers, saving, takeaway orders and
 * member cards. Each test creates its own rows with random tags through the Ordering helpers, so
 * rows left by earlier tests do not collide. Results are checked in the engine's in-memory tables
 * and again in the database through Stored and Scalar. Message boxes are captured through
 * Ui.Answering. Tests that switch a global MealEnvironment or EnvironmentClass setting switch it
 * back in a finally block, and Start resets the main flags at the beginning of each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The ordering engine's setting: operator 001 logged in without permits, the order and set
    /// slip kinds ("01", "06"), tables, and an engine with its base data loaded.
    /// </summary>
    public static class Ordering
    {
        /// <summary>
        /// Tag gives six-digit numbers from 100000 to 999998, because Next's upper bound is
        /// exclusive. Tags only make a clash unlikely; they do not rule one out.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// The arguments are spliced into the SQL text by string.Format, so the callers quote them
        /// themselves. A literal brace in the SQL would have to be doubled.
        /// </summary>
        public static void Sql(string format, params object[] args)
        {
            Database.Run(TableAdapterBase.ConnectionString, string.Format(format, args));
        }

        /// <summary>
        /// Returns the first column of the first row. It throws when the query gives no rows. The
        /// value keeps its database type, which is why count(*) is compared with 1L.
        /// </summary>
        public static object Scalar(string format, params object[] args)
        {
            return DBHelper.ExecuteQuery(string.Format(format, args)).Rows[0][0];
        }

        public static string Tag()
        {
            return random.Next(100000, 999999).ToString();
        }

        /// <summary>
        /// Logs in as operator 001 with password 123 from the seeded data and sets the main
        /// ordering flags off, so a test starts without the settings a previous test changed. The
        /// order slip kind "01" and set slip kind "06" are inserted only when missing, so repeated
        /// calls add nothing.
        /// </summary>
        public static EmployeeDataSet.EmployeesRow Start()
        {
            EmployeeDataSet.EmployeesRow boss = null;
            Assert.True(new Operator().Login("001", "123", ref boss));
            HsHotelEnvironment.CurrentOperator = boss;
            MealEnvironment.IsPDA = false;
            MealEnvironment.IsControlSuitProfitRate = false;
            MealEnvironment.IsControlTatolPrice = false;
            MealEnvironment.SubmitByMyself = false;
            Sql("insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName) select gen_random_uuid(), '01', '点菜单' where not exists (select 1 from dbo.CaptainsOrders where CaptainsOrderNo = '01');"
                + "insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName) select gen_random_uuid(), '06', '套餐单' where not exists (select 1 from dbo.CaptainsOrders where CaptainsOrderNo = '06')");
            return boss;
        }

        /// <summary>
        /// OpenTable works with the table number, not the id, so the number is handed back through
        /// the out parameter.
        /// </summary>
        public static Guid Table(string name, out string no)
        {
            Guid id = Guid.NewGuid();
            no = "T" + Tag();
            Sql("insert into dbo.DiningTables (Id, DiningTableNo, DiningTableName) values ('{0}', '{1}', '{2}')", id, no, name);
            return id;
        }

        /// <summary>
        /// IniMealBusiness loads the base data at this point. Tests that change base data
        /// afterwards create a new engine, as the gift test does after raising the limit.
        /// </summary>
        public static NewMealBusiness Engine()
        {
            NewMealBusiness engine = new NewMealBusiness();
            engine.IniMealBusiness();
            return engine;
        }

        /// <summary>
        /// A table opened and its bill loaded on a new engine.
        /// </summary>
        public static NewMealBusiness Opened(out Guid table, out Guid bill, int adults = 2)
        {
            // OpenTable returns the opened sessions, and [0] is this table's session. IniTableInfo
            // then loads the table and its bill into the engine. Two adults are used by default.
            string no;
            table = Table("桌" + Tag(), out no);
            NewMealBusiness engine = Engine();
            bill = engine.OpenTable(no, adults, 0, 0, HsHotelEnvironment.CurrentOperator.Id, 1)[0].BillId;
            engine.IniTableInfo(table);
            return engine;
        }

        /// <summary>
        /// OrderAFood needs the engine's own FoodsRow rather than the row that Dishes created.
        /// FindById gives null when the dish was added after the engine loaded.
        /// </summary>
        public static NewMealBusinessDataSet.FoodsRow Dish(NewMealBusiness engine, FoodDataSet.FoodsRow dish)
        {
            return engine.FoodDT.FindById(dish.Id);
        }

        public static NewMealBusinessDataSet.OrderFoodsDataTable Stored(Guid bill)
        {
            // Reads the bill's order rows through a fresh table adapter, so it shows what was
            // saved rather than the engine's memory.
            return new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter().GetData(bill);
        }

        public static Guid Employee(string no, string name)
        {
            Guid id = Guid.NewGuid();
            Sql("insert into dbo.Employees (Id, EmployeeNo, EmployeeName, Password) values ('{0}', '{1}', '{2}', '')", id, no, name);
            return id;
        }

        public static void Holds(string employeeNo, string controlName, string comment)
        {
            // The control name fills both ActionName and ControlName, because {1} is used twice.
            // The Comment carries the permit's value: for control "38" it later appears on the
            // engine's employee row as Comment, and for GratisFoodPriceLimit as IdentityCard.
            Guid action = Guid.NewGuid();
            Sql("insert into dbo.Actions (Id, ActionName, ControlName, OperateModule) values ('{0}', '{1}', '{1}', '餐饮');"
                + "insert into dbo.EmployeeActions (EmployeeNo, ActionId, Comment) values ('{2}', '{0}', '{3}')", action, controlName, employeeNo, comment);
        }
    }

    [Collection("Database")]
    public class OrderingTests
    {
        [Fact]
        public void BaseDataLoadsFromTheDatabase()
        {
            Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("热菜");
            FoodDataSet.FoodsRow dish = Dishes.Add(type, "宫保鸡丁", 38m);
            string no;
            Guid table = Ordering.Table("一号桌", out no);
            // The same random number serves as the taste's integer id and as its TasteNo.
            int taste = int.Parse(Ordering.Tag());
            Ordering.Sql("insert into dbo.Tastes (Id, TasteNo, TasteName) values ({0}, '{0}', '微辣')", taste);
            string waiterNo = Ordering.Tag();
            Guid waiter = Ordering.Employee(waiterNo, "服务员");
            Ordering.Holds(waiterNo, "38", "500");
            Ordering.Holds(waiterNo, "GratisFoodPriceLimit", "50");
            // Cash is shared with other tests and the seed, so it is inserted only when absent.
            // The engine's cash method is looked up by that name.
            Ordering.Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) select '01', '现金' where not exists (select 1 from dbo.PaymentMethods where PaymentMethodName = '现金')");

            // The engine is created only after every insert above, so its load includes them.
            NewMealBusiness engine = Ordering.Engine();

            Assert.Equal(38m, engine.FoodDT.FindByFoodNo(dish.FoodNo).Price);
            Assert.Equal("热菜", engine.FoodtypeDT.FindById(type.Id).FoodTypeName);
            Assert.Equal(no, engine.DiningTablesDT.FindById(table).DiningTableNo);
            Assert.Equal("微辣", engine.mTasteTable.FindById(taste).TasteName);
            Assert.Equal("500", engine.emDT.FindById(waiter).Comment);
            Assert.Equal("50", engine.emDT.FindById(waiter).IdentityCard);
            Assert.Equal("现金", engine.mCashPayMethodRow.PaymentMethodName);
            Assert.Equal("01", engine.OrderCaptainRow.CaptainsOrderNo);
            Assert.Equal("06", engine.SuitCaptainRow.CaptainsOrderNo);
        }

        [Fact]
        public void OpeningATableMakesItsBillAndOrdersTheRequiredDishesPerGuest()
        {
            Ordering.Start();
            FoodDataSet.FoodsRow tea = Dishes.Add(Dishes.AddType("茶位"), "茶位费", 5m);
            // IsCapitation marks the required dish as charged per guest, at a quantity of 1 for
            // each guest.
            Ordering.Sql("insert into dbo.Meal_OpenTableRequiredFoods (Id, FoodId, Quantity, IsCapitation) values ('{0}', '{1}', 1, true)", Guid.NewGuid(), tea.Id);
            string no;
            Guid table = Ordering.Table("二号桌", out no);
            MealEnvironment.IsOpenTableRequiredFoods = true;
            try
            {
                NewMealBusiness engine = Ordering.Engine();
                // Opens the table for 3 adults on an engine that has not loaded the table.
                NewMealBusinessDataSet.Meal_ArrangedTablesRow session = engine.OpenTable(no, 3, 0, 0, HsHotelEnvironment.CurrentOperator.Id, 1)[0];
                Assert.Equal(table, session.DiningTableId);
                // For a table opened on its own, the session is its own primary session.
                Assert.Equal(session.Id, session.PrimaryArrangedTableId);
                Assert.Equal(3, session.NumberOfAdults);
                Assert.False((bool)Ordering.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", session.BillId));

                // Because this engine was not given IniTableInfo, the table row and bill are
                // loaded by hand before the required dishes are ordered.
                engine.tableRow = engine.DiningTablesDT.FindById(table);
                engine.PdaGetBillInfo();
                engine.OpenTableRequiredFood();
                // 1 a guest × 3 adults = 3 tea charges on the stored bill.
                Assert.Equal(3m, Ordering.Stored(session.BillId).Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(f => f.FoodId == tea.Id).Quantity);

                // Opening a table that already has a session throws with this message.
                Assert.Equal("台位已开台，不能再开台。", Assert.Throws<Exception>(() => engine.OpenTable(no, 2, 0, 0, HsHotelEnvironment.CurrentOperator.Id, 1)).Message);
            }
            finally
            {
                MealEnvironment.IsOpenTableRequiredFoods = false;
            }
        }

        [Fact]
        public void AReservedTableOpensOnItsReservationsBill()
        {
            EmployeeDataSet.EmployeesRow boss = Ordering.Start();
            string no;
            Guid table = Ordering.Table("牡丹厅", out no), order = Guid.NewGuid(), session = Guid.NewGuid(), bill = Guid.NewGuid();
            // The reservation (status 2) already has its bill and session, linked through
            // AssociatedOrderId, before the table is opened.
            Ordering.Sql("insert into dbo.ReservedOrders (Id, CustomerId, Status, BusinessDate, BusinessHourId, ArriveDatetime, ResvervedDatetime) values ('{0}', '{1}', 2, current_date, 1, localtimestamp, localtimestamp);"
                + "insert into dbo.Meal_Bills (Id, BusinessDate, BusinessHourId) values ('{2}', current_date, 1);"
                + "insert into dbo.Meal_ArrangedTables (Id, BillId, DiningTableId, AssociatedOrderId, Status, BusinessDate, BusinessHourId) values ('{3}', '{2}', '{4}', '{0}', 2, current_date, 1)",
                order, Guid.NewGuid(), bill, session, table);

            // ResevedOpenTable reuses the reservation's bill instead of creating one, and updates
            // the guest count to 6.
            Assert.Equal(bill, Ordering.Engine().ResevedOpenTable(order, table, 6, null, boss.Id));
            Assert.Equal(6, Convert.ToInt32(Ordering.Scalar("select NumberOfAdults from dbo.Meal_ArrangedTables where Id = '{0}'", session)));
            Assert.Equal((short)EnumReservedStatus.Done, (short)Ordering.Scalar("select Status from dbo.ReservedOrders where Id = '{0}'", order));
        }

        [Fact]
        public void ABillLoadsWithItsDishesAndTotalsAndATableLockedElsewhereIsRefused()
        {
            Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("小炒");
            FoodDataSet.FoodsRow fish = Dishes.Add(type, "水煮鱼", 58m), greens = Dishes.Add(type, "炒青菜", 18m);
            Guid table, bill;
            NewMealBusiness waiter = Ordering.Opened(out table, out bill);
            waiter.OrderAFood(Ordering.Dish(waiter, fish), null, 1, false);
            waiter.OrderAFood(Ordering.Dish(waiter, greens), null, 2, false);
            // The second argument true submits the dishes; the stored rows then show "已落" when
            // another engine loads them.
            waiter.SaveBill(null, true);

            // A second engine acting as the cashier sees only what the waiter saved.
            NewMealBusiness cashier = Ordering.Engine();
            cashier.IniTableInfo(table);
            Assert.Equal(bill, cashier.BillRow.Id);
            Assert.Equal(new[] { "水煮鱼", "炒青菜" }, cashier.DispayOrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Select(f => f.FoodName));
            Assert.All(cashier.DispayOrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>(), f => Assert.Equal("已落", f.SubmitStatus));
            // 58 + 2 × 18 = 94, and the quantities 1 + 2 give the count of 3 checked next. The
            // summary table has one row for each dish.
            Assert.Equal(94m, cashier.FoodDues);
            Assert.Equal(3m, cashier.OrderFoodCount);
            Assert.Equal(2, cashier.SumOrderFoodsDT.Rows.Count);

            // Any old lock on the table is deleted first, then the table is locked in the name of
            // another computer.
            Ordering.Sql("delete from dbo.DiningLock where TableNo = '{0}'; insert into dbo.DiningLock (TableNo, OpearatorNo, Computer, LockTime) values ('{0}', '009', 'OTHERPC', localtimestamp)",
                cashier.tableRow.DiningTableNo);
            NewMealBusiness other = Ordering.Engine();
            // Loading a bill whose table is locked elsewhere shows one message naming that
            // computer and sets IsIniBillHappenError.
            List<string> shown = Ui.Answering(DialogResult.OK, () => other.GetBillInfo(bill));
            Assert.Contains("OTHERPC", shown.Single());
            Assert.True(other.IsIniBillHappenError);
        }

        [Fact]
        public void DishesAreOrderedThroughTheDialogsEditedMergedAndStoppedAtTheirSoldOutLimit()
        {
            Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("海鲜");
            FoodDataSet.FoodsRow crab = Dishes.Add(type, "香辣蟹", 88m), rice = Dishes.Add(type, "白饭", 2m), lobster = Dishes.Add(type, "龙虾", 198m);
            int method = int.Parse(Ordering.Tag());
            // Turns off the crab's default quantity, gives it a production method (加辣, charge 5)
            // and limits lobster to 1 for today's business hour.
            Ordering.Sql("update dbo.Foods set HasDefaultQuantity = false where Id = '{0}';"
                + "insert into dbo.ProductionMethods (Id, ProductionMethodNo, ProductionMethodName, IncreaseTypes, ProcessCharge, QuantityIncrease) values ({1}, '{1}', '加辣', 1, 5, 1);"
                + "insert into dbo.ProductionMethods4Food (Id, FoodId, ProductionMethodId) values ('{2}', '{0}', {1});"
                + "insert into dbo.EstimateFoods (Id, FoodId, BusinessHourId, BusinessDate, EstimateQuantity) values ('{3}', '{4}', {5}, '{6:yyyy-MM-dd}', 1)",
                crab.Id, method, Guid.NewGuid(), Guid.NewGuid(), lobster.Id, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);

            Guid ordered = Guid.Empty;
            // Both dialog handlers are armed while OrderAFood runs, and its last argument true
            // makes it open the dialogs. The demand handler picks the first production method and
            // writes a comment; the quantity handler enters 2 at a price of 80.
            Ui.WhileShown<FrmNewFoodSetting4Quantity>(() => Ui.WhileShown<FrmNewFoodSetting4Demand>(
                () => ordered = engine.OrderAFood(Ordering.Dish(engine, crab), null, 1, true),
                demand =>
                {
                    ((Button)((UserPagePanel)Ui.Field(demand, "ppDesignation")).Items[0]).PerformClick();
                    Ui.Type(demand, "txtComment", "少放葱");
                    Ui.Click(demand, "btnOK");
                }),
                quantity =>
                {
                    Ui.Type(quantity, "txtQuantity", "2");
                    Ui.Type(quantity, "txtPrice", "80");
                    Ui.Click(quantity, "btnOK");
                });
            NewMealBusinessDataSet.OrderFoodsRow row = engine.DispayOrderFoodsDT.FindById(ordered);
            Assert.Equal(2m, row.Quantity);
            // 2 × 80 = 160. The production charge of 5 is kept separately in OfProductionDT and is
            // not part of Dues4Food.
            Assert.Equal(160m, row.Dues4Food);
            Assert.Equal("少放葱", row.Comment);
            Assert.Equal(5m, engine.OfProductionDT.Cast<NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow>().Single(p => p.OrderFoodId == ordered).ProductionAmount);
            // The production method is shown as its own display row, whose FoodTypeId holds the id
            // of the dish line it belongs to.
            Assert.Contains(engine.DispayOrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>(), f => f.IsProduction && f.FoodTypeId == ordered && f.FoodName == "加辣");

            // Adds one (2 becomes 3) and takes it off again, so the saved quantity is 2.
            engine.AddOneQuantity(row);
            Assert.Equal(3m, engine.OrderFoodsDT.FindById(ordered).Quantity);
            engine.DecOneQuantity(row);
            engine.SaveBill(null, false);
            NewMealBusinessDataSet.OrderFoodsRow stored = Ordering.Stored(bill).FindById(ordered);
            Assert.Equal(2m, stored.Quantity);
            Assert.Equal(80m, stored.Price);
            Assert.Equal("少放葱", stored.Comment);
            Assert.Equal(1L, Ordering.Scalar("select count(*) from dbo.Meal_OrderFoodProductionMethods where OrderFoodId = '{0}' and ProductionMethodName = '加辣'", ordered));

            // DeleteOne changes only the engine's tables; the line disappears from the database
            // only at the SaveBill below.
            engine.DeleteOne(engine.DispayOrderFoodsDT.FindById(ordered));
            engine.OrderAFood(Ordering.Dish(engine, rice), null, 1, false);
            engine.OrderAFood(Ordering.Dish(engine, rice), null, 2, false);
            // The two rice lines of 1 and 2 are merged into one line of 3.
            engine.MergeSameRow(engine.DispayOrderFoodsDT);
            Assert.Equal(3m, engine.DispayOrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(f => f.FoodId == rice.Id).Quantity);

            // The first lobster uses up the limit of 1. The second is refused with a message
            // showing 0.00 left, and OrderAFood returns Guid.Empty.
            Assert.NotEqual(Guid.Empty, engine.OrderAFood(Ordering.Dish(engine, lobster), null, 1, true));
            List<string> refused = Ui.Answering(DialogResult.OK, () => Assert.Equal(Guid.Empty, engine.OrderAFood(Ordering.Dish(engine, lobster), null, 1, true)));
            Assert.Equal("龙虾沽清数量不足，剩余数量0.00\r\n不能点菜", refused.Single());
            engine.SaveBill(null, false);
            Assert.Null(Ordering.Stored(bill).FindById(ordered));
        }

        [Fact]
        public void ASetMealSpreadsItsPriceOverItsDishesAndCostControlRefusesALowMarginUnlessPermitted()
        {
            Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("套餐菜");
            FoodDataSet.FoodsRow soup = Dishes.Add(type, "老鸭汤", 60m), duck = Dishes.Add(type, "烤鸭", 90m), pork = Dishes.Add(type, "东坡肉", 50m);
            Guid set = Guid.NewGuid();
            // The set costs 100, while its dishes are priced 60 (soup) and 90 (duck), 150
            // together; their costs are 40 and 45.
            Ordering.Sql("insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', 'S{1}', '双人餐', 2, 100);"
                + "insert into dbo.SuitDetails (Id, SuitId, FoodId, Quantity, SortOrder) values (gen_random_uuid(), '{0}', '{2}', 1, 1), (gen_random_uuid(), '{0}', '{3}', 1, 2);"
                + "insert into dbo.FoodsExpandAttribute (Id, FoodId, CostPrice) values (gen_random_uuid(), '{2}', 40), (gen_random_uuid(), '{3}', 45);"
                + "insert into dbo.FoodsCostCarts (Id, FoodId, BusinessType) values (gen_random_uuid(), '{2}', 2), (gen_random_uuid(), '{3}', 2)",
                set, Ordering.Tag(), soup.Id, duck.Id);
            // Turns on the profit-rate check with a lower limit of 0.2. The finally block turns it
            // off again.
            MealEnvironment.IsControlSuitProfitRate = true;
            MealEnvironment.SuitProfitRateLowerLimit = 0.2m;
            MealEnvironment.SuitProfitRateLimit = 1m;
            try
            {
                Guid table, bill;
                NewMealBusiness engine = Ordering.Opened(out table, out bill);
                MealBusinessBaseInfoDataSet.SuitsRow suit = engine.suitDT.FindById(set);
                Guid ordered = engine.OrderSuit(2, 100m, EnumSuitPriceType.AfterDiscount, HsHotelEnvironment.CurrentOperator.Id, 1, suit, suit.SuitDetails, null);
                // Spreads the set's price over its dishes in proportion to their menu prices: 60 /
                // 150 × 100 = 40 and 90 / 150 × 100 = 60.
                engine.ReCalcSuitFoodsPrice();
                NewMealBusinessDataSet.OrderFoodsRow[] details = engine.OrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Where(f => f.CaptainsOrderId == ordered).ToArray();
                Assert.Equal(new[] { 40m, 60m }, details.OrderBy(f => f.Price).Select(f => f.Price));
                Assert.Equal(100m, details.Sum(f => f.Dues4Food));

                NewMealBusinessDataSet.OrderFoodsRow shown = engine.DispayOrderFoodsDT.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(f => f.FoodId == duck.Id);
                // Swaps the duck for the pork on the same line, then swaps it back before the cost
                // check.
                engine.ReplaceFood(duck.Id, pork.Id, shown);
                Assert.Equal("东坡肉", engine.OrderFoodsDT.FindById(shown.Id).FoodName);

                engine.ReplaceFood(pork.Id, duck.Id, shown);
                NewMealBusinessDataSet.OrderFoodsRow line = engine.DispayOrderFoodsDT.FindById(ordered);
                // With the duck back, the costs of 40 + 45 against the price of 100 are refused as
                // under the lower limit.
                Assert.Contains("利润率低于下限", Assert.Throws<Exception>(() => engine.ControlSuitCost(line)).Message);
                string permittedNo = Ordering.Tag();
                // The NoControlByProfit permit needs no value, so its comment is left empty.
                Ordering.Holds(permittedNo, "NoControlByProfit", string.Empty);
                HsHotelEnvironment.CurrentOperator = new Employee().GetAnEmployee(Ordering.Employee(permittedNo, "店长"));
                Assert.True(engine.ControlSuitCost(line));
            }
            finally
            {
                // Start runs again to log operator 001 back in, because the test switched
                // CurrentOperator.
                Ordering.Start();
                MealEnvironment.IsControlSuitProfitRate = false;
            }
        }

        [Fact]
        public void AGiftOverTheApproversMonthlyLimitOrPriceCapIsRefusedAndOperator001IsExempt()
        {
            EmployeeDataSet.EmployeesRow boss = Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("赠菜");
            FoodDataSet.FoodsRow fruit = Dishes.Add(type, "果盘", 30m), wine = Dishes.Add(type, "红酒", 300m);
            string managerNo = Ordering.Tag();
            Guid manager = Ordering.Employee(managerNo, "经理");
            // The manager may gift up to 50 a month, and no single dish priced over 100.
            Ordering.Holds(managerNo, "38", "50");
            Ordering.Holds(managerNo, "GratisFoodPriceLimit", "100");
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            Guid first = engine.OrderAFood(Ordering.Dish(engine, fruit), null, 1, false), second = engine.OrderAFood(Ordering.Dish(engine, fruit), null, 1, false),
                expensive = engine.OrderAFood(Ordering.Dish(engine, wine), null, 1, false);

            // GiftAFood writes the gift at once: Stored shows it without a SaveBill.
            engine.GiftAFood(engine.DispayOrderFoodsDT.FindById(first), manager);
            Assert.Equal((byte)EnumOrderFoodCategory.GratisFood, Ordering.Stored(bill).FindById(first).OrderFoodCategory);
            // A second fruit would bring the month to 30 + 30 = 60, over 50. The 300 wine is
            // refused on the monthly limit too.
            List<string> refused = Ui.Answering(DialogResult.OK, () => engine.GiftAFood(engine.DispayOrderFoodsDT.FindById(second), manager));
            Assert.StartsWith("超过月累计赠送限额不能赠送", refused.Single());
            refused = Ui.Answering(DialogResult.OK, () => engine.GiftAFood(engine.DispayOrderFoodsDT.FindById(expensive), manager));
            Assert.StartsWith("超过月累计赠送限额不能赠送", refused.Single());
            // Only the permit whose comment is 50 is raised to 5000, so the price cap of 100
            // stays. A new engine is needed to read the change.
            Ordering.Sql("update dbo.EmployeeActions set Comment = '5000' where EmployeeNo = '{0}' and Comment = '50'", managerNo);
            engine = Ordering.Engine();
            engine.IniTableInfo(table);
            refused = Ui.Answering(DialogResult.OK, () => engine.GiftAFood(engine.DispayOrderFoodsDT.FindById(expensive), manager));
            // Now the monthly limit passes, but the 300 wine is over the cap of 100, and the line
            // stays an ordinary dish.
            Assert.StartsWith("超过菜例赠送限价，不能赠送", refused.Single());
            Assert.Equal((byte)EnumOrderFoodCategory.Food, engine.OrderFoodsDT.FindById(expensive).OrderFoodCategory);

            // Operator 001 gifts without either limit, and the gifted line's charge becomes 0.
            engine.GiftAFood(engine.DispayOrderFoodsDT.FindById(expensive), boss.Id);
            Assert.Equal((byte)EnumOrderFoodCategory.GratisFood, engine.OrderFoodsDT.FindById(expensive).OrderFoodCategory);
            Assert.Equal(0m, engine.OrderFoodsDT.FindById(expensive).Charge4Food);
        }

        [Fact]
        public void SavingSubmitsTheDishesAndQueuesTheKitchenMessagesInOneTransaction()
        {
            Ordering.Start();
            FoodDataSet.FoodsRow noodles = Dishes.Add(Dishes.AddType("面食"), "牛肉面", 28m);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            Guid ordered = engine.OrderAFood(Ordering.Dish(engine, noodles), null, 2, false);
            // The database clock is read before the save, so only messages created by this save
            // are examined.
            DateTime before = (DateTime)Ordering.Scalar("select localtimestamp");

            engine.SaveBill(null, true);
            NewMealBusinessDataSet.OrderFoodsRow stored = Ordering.Stored(bill).FindById(ordered);
            Assert.True(stored.IsSubmitted);
            // 2 × 28 = 56 is written to the bill.
            Assert.Equal(56m, (decimal)Ordering.Scalar("select VolumeOfConsumption from dbo.Meal_Bills where Id = '{0}'", bill));
            // Each kitchen message stores a FoodPrintNotice, serialised with BinaryFormatter and
            // base64 encoded. The one that lists this order line is picked out.
            FoodPrintNotice notice = DBHelper.ExecuteQuery(string.Format("select FpMessage from dbo.Production_Messages where CreateTime >= '{0:yyyy-MM-dd HH:mm:ss.ffffff}'", before)).Rows
                .Cast<DataRow>().Select(r => (FoodPrintNotice)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()
                    .Deserialize(new System.IO.MemoryStream(Convert.FromBase64String((string)r[0])))).Single(n => n.Ids.Contains(ordered));
            Assert.Equal(EnumPrintCause.OrderFood, notice.PrintCause);
            Assert.Equal(2m, (decimal)Ordering.Scalar("select OrderQuantity from dbo.KitchenFoods where OrderFoodId = '{0}'", ordered));
            Assert.Equal("牛肉面", Ordering.Scalar("select FoodName from dbo.Meal_FoodsPrintInfo where OrderFoodId = '{0}'", ordered));
            Assert.Equal(1L, Ordering.Scalar("select count(*) from dbo.OperateLogs where Description like '%牛肉面%' and Tag = '落单'"));

            // A payment of no payment method fails the save: nothing of it is written.
            engine.AddOneQuantity(engine.DispayOrderFoodsDT.FindById(ordered));
            NewMealBusinessDataSet.Meal_PaymentListRow payment = EnvironmentClass.PaymentListDT.NewMeal_PaymentListRow();
            payment.Id = Guid.NewGuid();
            payment.BillId = bill;
            // No payment method has the id -1. The save shows one message and writes nothing: the
            // quantity stays 2 and the total 56, instead of 3 and 84.
            payment.PaymentMethodId = -1;
            payment.PayAmount = 84m;
            EnvironmentClass.PaymentListDT.AddMeal_PaymentListRow(payment);
            try
            {
                Assert.Single(Ui.Answering(DialogResult.OK, () => engine.SaveBill(null, false)));
            }
            finally
            {
                // The payment list is static and shared, so it is cleared before any later test
                // runs.
                EnvironmentClass.PaymentListDT.Clear();
            }
            Assert.Equal(2m, Ordering.Stored(bill).FindById(ordered).Quantity);
            Assert.Equal(56m, (decimal)Ordering.Scalar("select VolumeOfConsumption from dbo.Meal_Bills where Id = '{0}'", bill));
        }

        [Fact]
        public void DishesAndSetsAreReturnedMovedToAnotherTableAndExchangedForPoints()
        {
            EmployeeDataSet.EmployeesRow boss = Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("退菜");
            FoodDataSet.FoodsRow beer = Dishes.Add(type, "啤酒", 10m), cake = Dishes.Add(type, "蛋糕", 50m), tea = Dishes.Add(type, "红茶", 20m);
            Guid set = Guid.NewGuid();
            // The cake is worth 200 points when exchanged.
            Ordering.Sql("insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', 'S{1}', '下午茶', 1, 60);"
                + "insert into dbo.SuitDetails (Id, SuitId, FoodId, Quantity, SortOrder) values (gen_random_uuid(), '{0}', '{2}', 1, 1), (gen_random_uuid(), '{0}', '{3}', 1, 2);"
                + "update dbo.Foods set Scores = 200 where Id = '{2}'", set, Ordering.Tag(), cake.Id, tea.Id);
            Guid table, bill, otherTable, otherBill;
            // This other table is opened first so it can receive the transfer.
            NewMealBusiness other = Ordering.Opened(out otherTable, out otherBill);
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            Guid beers = engine.OrderAFood(Ordering.Dish(engine, beer), null, 6, false), cakes = engine.OrderAFood(Ordering.Dish(engine, cake), null, 1, false);
            MealBusinessBaseInfoDataSet.SuitsRow suit = engine.suitDT.FindById(set);
            Guid ordered = engine.OrderSuit(1, 60m, EnumSuitPriceType.AfterDiscount, boss.Id, 1, suit, suit.SuitDetails, null);
            engine.SaveBill(null, true);

            Assert.True(engine.CheckFoodCanReturn(engine.DispayOrderFoodsDT.FindById(beers), 2));
            engine.ReturnAFood(engine.DispayOrderFoodsDT.FindById(beers), null, 2, 1, boss.Id, string.Empty, true);
            // The return is stored as a row of its own, with quantity −2 and ReactOnId pointing at
            // the original beer line. The kitchen row records 2 returned.
            Assert.Equal(-2m, Ordering.Stored(bill).Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(f => f.IsReturnSale && f.ReactOnId == beers).Quantity);
            Assert.Equal(2m, (decimal)Ordering.Scalar("select ReturnQuantity from dbo.KitchenFoods where OrderFoodId = '{0}'", beers));
            // 6 − 2 = 4 can still be returned, so returning 5 is refused.
            Assert.StartsWith("可退数量只有4", Ui.Answering(DialogResult.OK, () => Assert.False(engine.CheckFoodCanReturn(engine.DispayOrderFoodsDT.FindById(beers), 5))).Single());

            // Returning the set sets its price to 0 and adds one return row for each of its two
            // dishes.
            engine.ReturnASuit(engine.DispayOrderFoodsDT.FindById(ordered), 1, 1, boss.Id, string.Empty);
            Assert.Equal(0m, (decimal)Ordering.Scalar("select Price4Suit from dbo.Meal_CaptainsOrders4Suits where Id = '{0}'", ordered));
            Assert.Equal(2, Ordering.Stored(bill).Cast<NewMealBusinessDataSet.OrderFoodsRow>().Count(f => f.IsReturnSale && f.CaptainsOrderId == ordered));

            // The original line still holds 6 because the return is a separate row. Moving 3
            // leaves 6 − 3 = 3, and the other bill gains a line of 3.
            engine.TransferOrderFood(engine.DispayOrderFoodsDT.FindById(beers), otherTable, 3);
            Assert.Equal(3m, Ordering.Stored(otherBill).Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(f => f.FoodId == beer.Id).Quantity);
            Assert.Equal(3m, Ordering.Stored(bill).FindById(beers).Quantity);

            Guid card = Guid.NewGuid(), cardType = Guid.NewGuid();
            string cardNo = "C" + Ordering.Tag();
            // Status '2' is a card in use, as the member card test shows.
            Ordering.Sql("insert into dbo.ClubCardTypes (Id) values ('{0}'); insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, Score, Status) values ('{1}', '{2}', '{0}', 500, '2')", cardType, card, cardNo);
            PromotionDataSet.UseClubCardsDataTable cards = new PromotionDataSet.UseClubCardsDataTable();
            PromotionDataSet.UseClubCardsRow used = cards.NewUseClubCardsRow();
            used.Id = Guid.NewGuid();
            used.BillId = bill;
            used.ClubCardId = card;
            used.ClubCardNo = cardNo;
            used.ClubCardType = cardType;
            used.Balance = 0;
            used.Score = 500;
            used.UseBalance = 0;
            used.UseScore = 200;
            used.IsFirstCard = true;
            used.IsSaving = true;
            used.IsScore = true;
            cards.AddUseClubCardsRow(used);
            // The card's use is passed through the static UseClubCardsList. The finally block
            // swaps in an empty list.
            MealPromotionClass.UseClubCardsList = cards;
            try
            {
                Assert.Equal(200, engine.GetFoodExchangeScore(engine.DispayOrderFoodsDT.FindById(cakes)));
                // 200 points come off the card's 500, leaving 300, and the cake line is stored as
                // exchanged.
                Assert.Empty(Ui.Answering(DialogResult.OK, () => engine.ScoreExchange(engine.DispayOrderFoodsDT.FindById(cakes))));
                Assert.True(Ordering.Stored(bill).FindById(cakes).IsScoreExchange);
                Assert.Equal(300m, (decimal)Ordering.Scalar("select Score from dbo.ClubCards where Id = '{0}'", card));
            }
            finally
            {
                MealPromotionClass.UseClubCardsList = new PromotionDataSet.UseClubCardsDataTable();
            }
        }

        /// <summary>
        /// Columns.Add with only a name makes a string column, so every value is given as text.
        /// </summary>
        private static DataTable Loose(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
            {
                table.Columns.Add(column);
            }
            return table;
        }

        [Fact]
        public void HandheldAndTakeawayOrdersStoreTheirBillsAndReportAnUnknownDish()
        {
            EmployeeDataSet.EmployeesRow boss = Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("外卖");
            FoodDataSet.FoodsRow dumplings = Dishes.Add(type, "水饺", 25m), bun = Dishes.Add(type, "包子", 3m), box = Dishes.Add(type, "打包盒", 1m);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            engine.IsPDAOrder = true;
            DataTable foods = Loose("foodno", "quantity", "foodcommon", "foodwait", "suitno");
            foods.Rows.Add(dumplings.FoodNo, "2", "", "", "");
            foods.Rows.Add(bun.FoodNo, "4", "", "", "");
            string failMs;
            // failMs is passed as the assert message, so a failure shows the engine's reason.
            Assert.True(engine.OrderFoods(bill, null, foods, null, null, null, string.Empty, null, out failMs), failMs);
            Assert.Equal(new[] { 2m, 4m }, Ordering.Stored(bill).Cast<NewMealBusinessDataSet.OrderFoodsRow>().OrderBy(f => f.Quantity).Select(f => f.Quantity));
            engine.tableRow = engine.DiningTablesDT.FindById(table);
            foods.Rows.Add("XX999", "1", "", "", "");
            // The foods table still holds the two good rows; adding an unknown dish number makes
            // the whole call fail with this message.
            Assert.False(engine.OrderFoods(bill, null, foods, null, null, null, string.Empty, null, out failMs));
            Assert.Equal("点菜失败，菜例 XX999不存在\r\n", failMs);

            string takeawayNo;
            Guid takeaway = Ordering.Table("外卖台", out takeawayNo);
            // Platform 6 and the takeaway payment method are inserted only when absent.
            int platform = 6;
            Ordering.Sql("insert into dbo.Meal_TakeAwayPlatTypes (Id, PlatTypeNo, PlatTypeName, TakeAwayPaltName) select 6, '06', '秒吃', '秒吃' where not exists (select 1 from dbo.Meal_TakeAwayPlatTypes where Id = 6);"
                + "insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) select '09', '外卖支付' where not exists (select 1 from dbo.PaymentMethods where PaymentMethodName = '外卖支付')");
            // These settings are global. The finally block clears them, along with
            // EnvironmentClass's takeaway state.
            MealEnvironment.TakeAwayDiningTableId = takeaway.ToString();
            MealEnvironment.Pack4FoodId = box.Id.ToString();
            Guid set = Guid.NewGuid();
            Ordering.Sql("insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', 'S{1}', '外卖套餐', 2, 60)", set, Ordering.Tag());
            try
            {
                NewMealBusiness receiver = Ordering.Engine();
                // IniMKBaseInfo loads the takeaway base data that TakeAwayOrderFoods needs.
                receiver.IniMKBaseInfo();
                MKTakeAwayDataSet.Meal_MKTakeAwayOrderDataTable orders = new MKTakeAwayDataSet.Meal_MKTakeAwayOrderDataTable();
                MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow order = orders.NewMeal_MKTakeAwayOrderRow();
                order.Id = Guid.NewGuid();
                // MKDisheDetailsId becomes the id of the stored bill, which is how the checks
                // below find it.
                order.MKDisheDetailsId = Guid.NewGuid();
                order.BillId = "MK" + Ordering.Tag();
                order.TakeAwayType = platform.ToString();
                order.CreateTime = (DateTime)Ordering.Scalar("select localtimestamp");
                order.DeliveryTime = new DateTime(1977, 10, 19);
                order.daySeq = "12";
                // 2 × 25 for the dumplings plus the 1 packing charge makes 51.
                order.OrderTotalAmount = 51m;
                order.ReceivablePrice = 51m;
                order.PackAmount = 1m;
                orders.AddMeal_MKTakeAwayOrderRow(order);
                MKTakeAwayDataSet.Meal_MKBillDishDataTable dishes = new MKTakeAwayDataSet.Meal_MKBillDishDataTable();
                MKTakeAwayDataSet.Meal_MKBillDishRow dish = dishes.NewMeal_MKBillDishRow();
                dish.Id = Guid.NewGuid();
                // The platform dish is matched to the menu by the name held in Comment.
                dish.Comment = "水饺";
                dish.Custprice = 25m;
                dish.Amount = 2m;
                dishes.AddMeal_MKBillDishRow(dish);
                receiver.TakeAwayOrderFoods(order, dishes, new MKTakeAwayDataSet.Meal_MKSuitDetialDataTable(), new MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable());

                NewMealBusinessDataSet.OrderFoodsDataTable stored = Ordering.Stored(order.MKDisheDetailsId);
                // The packing charge is stored as a line for the dish set in Pack4FoodId.
                Assert.Equal(new[] { "打包盒", "水饺" }, stored.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Select(f => f.FoodName).OrderBy(n => n));
                Assert.All(stored.Cast<NewMealBusinessDataSet.OrderFoodsRow>(), f => Assert.True(f.IsSubmitted));
                Assert.True((bool)Ordering.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}' and TakeAwayPlatTypeId = 6 and SaleType = 10", order.MKDisheDetailsId));
                // The platform's order number is recorded against the bill's id.
                Assert.Equal(order.BillId, Ordering.Scalar("select OrderId from dbo.Meal_MobileOrederIdList where ArrangedTableId = '{0}'", order.MKDisheDetailsId));

                // A set meal sold on the platform at a price of its own leaves the menu's price as it is.
                MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow second = orders.NewMeal_MKTakeAwayOrderRow();
                // Copies the first order, then gives the copy new ids and a new platform number;
                // its Id and MKDisheDetailsId share one Guid.
                second.ItemArray = order.ItemArray;
                second.Id = second.MKDisheDetailsId = Guid.NewGuid();
                second.BillId = "MK" + Ordering.Tag();
                orders.AddMeal_MKTakeAwayOrderRow(second);
                dishes.Clear();
                dishes.AddMeal_MKBillDishRow(Guid.NewGuid(), Guid.NewGuid(), true, "外卖套餐", "", 50m, 50m, 1m, "", "", 0);
                receiver.TakeAwayOrderFoods(second, dishes, new MKTakeAwayDataSet.Meal_MKSuitDetialDataTable(), new MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable());
                // The set line is stored at the platform's 50, while the menu keeps its price of
                // 60.
                Assert.Equal(50m, Ordering.Scalar("select Price4Suit from dbo.Meal_CaptainsOrders4Suits where SuitId = '{0}'", set));
                Assert.Equal(60m, receiver.suitDT.FindById(set).Price);
            }
            finally
            {
                EnvironmentClass.IsTakeAwayPlat = false;
                EnvironmentClass.PlatTypeId = 0;
                MealEnvironment.TakeAwayDiningTableId = string.Empty;
                MealEnvironment.Pack4FoodId = string.Empty;
            }
        }

        [Fact]
        public void MemberCardsAreCheckedAgainstTheirBalanceAndState()
        {
            Ordering.Start();
            FoodDataSet.FoodsRow steak = Dishes.Add(Dishes.AddType("西餐"), "牛排", 120m);
            Guid cardType = Guid.NewGuid();
            string good = "G" + Ordering.Tag(), stopped = "S" + Ordering.Tag();
            // Two cards, each with a balance of 200, valid for a year: status '2' is usable and
            // '4' is stopped.
            Ordering.Sql("insert into dbo.ClubCardTypes (Id) values ('{0}');"
                + "insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, Balance, Status, ValidDate) values ('{1}', '{2}', '{0}', 200, '2', localtimestamp + interval '1 year'), ('{3}', '{4}', '{0}', 200, '4', localtimestamp + interval '1 year')",
                cardType, Guid.NewGuid(), good, Guid.NewGuid(), stopped);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            string error;
            Assert.Equal(200m, engine.GetClubCardRow(good, out error).Balance);
            Assert.Equal(string.Empty, error);
            engine.GetClubCardRow(stopped, out error);
            Assert.Equal("会员卡：" + stopped + "已经停用!", error);
            // A card number that does not exist gives null.
            Assert.Null(engine.GetClubCardRow("NONE" + Ordering.Tag(), out error));

            // The card is attached to the bill in the database, and GetBillInfo reloads the bill
            // so the engine sees it.
            Ordering.Sql("update dbo.Meal_Bills set ClubCardNo = '{0}' where Id = '{1}'", good, bill);
            engine.GetBillInfo(bill);
            engine.OrderAFood(Ordering.Dish(engine, steak), null, 1, false);
            engine.SaveBill(null, false);
            // After the saved 120 steak, 80 passes and 81 is refused, which matches the balance of
            // 200 less 120.
            Assert.True(engine.CheckCardAmountLimit(80m));
            Assert.Equal(new[] { "点菜金额大于会员卡可用金额200.00" }, Ui.Answering(DialogResult.OK, () => Assert.False(engine.CheckCardAmountLimit(81m))));
        }

        [Fact]
        public void ReturnReasonsAreKeptAndACancelledTakeawayBillIsDeletedWithItsReason()
        {
            Ordering.Start();
            ReturnSale returns = new ReturnSale();
            MealBusinessBaseInfoDataSet.ReturnSalesDataTable reasons = returns.GetReturnSales();
            MealBusinessBaseInfoDataSet.ReturnSalesRow used = reasons.NewReturnSalesRow(), retired = reasons.NewReturnSalesRow();
            // The two reasons use the consecutive ids tag and tag + 1.
            used.Id = int.Parse(Ordering.Tag());
            used.ReturnSalesNo = used.Id.ToString();
            used.Description = "上错菜";
            retired.Id = used.Id + 1;
            retired.ReturnSalesNo = retired.Id.ToString();
            retired.IsInActive = true;
            reasons.AddReturnSalesRow(used);
            reasons.AddReturnSalesRow(retired);
            returns.Update(reasons);
            // GetReturnSales(true) leaves out the reason marked IsInActive.
            Assert.Contains(returns.GetReturnSales(true).Cast<MealBusinessBaseInfoDataSet.ReturnSalesRow>(), r => r.Id == used.Id);
            Assert.DoesNotContain(returns.GetReturnSales(true).Cast<MealBusinessBaseInfoDataSet.ReturnSalesRow>(), r => r.Id == retired.Id);
            Assert.Equal("上错菜", returns.GetReturnSaleById(used.Id).Description);

            FoodDataSet.FoodsRow rice = Dishes.Add(Dishes.AddType("外卖"), "炒饭", 18m);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            engine.OrderAFood(Ordering.Dish(engine, rice), null, 1, false);
            engine.SaveBill(null, true);
            int? cancelled = null;
            // The reason row's id comes back through the ref parameter. The bill is deleted, and
            // its table is free again.
            returns.CancelATakeAwayBill(bill, "顾客取消", ref cancelled);
            Assert.Equal(0L, Ordering.Scalar("select count(*) from dbo.Meal_Bills where Id = '{0}'", bill));
            Assert.Equal("顾客取消", Ordering.Scalar("select Reason from dbo.Meal_TakeAwayReasonReturns where Id = {0} and BillId = '{1}'", cancelled, bill));
            Assert.Equal((byte)EnumDiningTableStatus.Free, new DiningTable().GetAV_DiningTable(table).TableStatus);
        }
    }
}
