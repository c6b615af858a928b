/*
 * Integration tests that drive the front-desk table-session classes against a live database and
 * read the results back with direct SQL, the print server's message-queue folder and the Print
 * folder. Each test builds its own Floor first. The Floor constructor logs operator 001 in, makes
 * sure the slip types and payment methods exist, and registers a cashier counter. It then creates
 * a fresh area with tables and a fresh dish type. Tests open tables through Dining, order, submit,
 * pay and reverse, and then check bills, kitchen rows, notices and printed slips. Several tests
 * change MealEnvironment or HsHotelEnvironment statics and put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The floor a table-session test works on: its own area, tables, dish type and dishes; the
    /// slip types, payment methods and operator 001 that every session needs.
    /// </summary>
    public class Floor
    {
        /// <summary>
        /// Id of the dining area the constructor creates; AddTable hangs every new table under it.
        /// </summary>
        public Guid Area;
        /// <summary>
        /// The dish type the constructor creates. Dish adds every dish under it, and the discount,
        /// kitchen-site and advice-note tests use its Id.
        /// </summary>
        public FoodDataSet.FoodTypesRow Type;
        /// <summary>
        /// Table ids in creation order. Tests index them (0, 1, 2...), and only the last one the
        /// constructor makes is a VIP room.
        /// </summary>
        public List<Guid> Tables = new List<Guid>();
        /// <summary>
        /// Ids of the four slip types. They are static, so every Floor constructor overwrites them,
        /// and tests read them as Floor.Normal and so on without holding a Floor instance.
        /// </summary>
        public static Guid Normal, Suit, Gratis, Return;

        /// <summary>
        /// Formats the statement with invariant culture, so decimals and dates keep a '.' and fixed
        /// digits whatever the machine culture. It then runs the statement with no result. Values
        /// are spliced in as text, so callers quote Guids and strings themselves inside the format.
        /// </summary>
        public static void Sql(string format, params object[] values)
        {
            DBHelper.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, format, values));
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query yields no rows. A SQL
        /// NULL comes back as the provider's DBNull, not as C# null.
        /// </summary>
        public static object Scalar(string format, params object[] values)
        {
            // Formats with invariant culture as Sql does, so '{2:yyyy-MM-dd}' and decimal
            // arguments render the same on every machine.
            System.Data.DataTable table = DBHelper.ExecuteQuery(string.Format(CultureInfo.InvariantCulture, format, values));
            // Callers cast the result directly, for example (bool) or (decimal). A query that
            // matches nothing therefore throws at the cast, or returns null where the caller does
            // not cast.
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        /// <summary>
        /// Ensures a slip type with this number exists and returns its Id. The number is the key,
        /// so repeated Floor constructions reuse the row instead of adding duplicates.
        /// </summary>
        private static Guid SlipType(string no, string name, bool isGratis, bool isReturn)
        {
            // The 'where not exists' guard makes the insert a no-op when the number is already
            // present. The bools format as True/False, which the database accepts as boolean
            // literals.
            Sql("insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName, IsGratis, IsReturnSales) select gen_random_uuid(), '{0}', '{1}', {2}, {3} "
                + "where not exists (select 1 from dbo.CaptainsOrders where CaptainsOrderNo = '{0}')", no, name, isGratis, isReturn);
            // Read back by number rather than keeping the generated id, because on a repeat run
            // the insert above adds nothing.
            return (Guid)Scalar("select Id from dbo.CaptainsOrders where CaptainsOrderNo = '{0}'", no);
        }

        /// <summary>
        /// An area with the tables, numbered as DiningTable numbers them, and dishes of a new type.
        /// </summary>
        public Floor(int tables)
        {
            // Login fills employee by ref. The assert stops the test at once if operator 001 with
            // password 123 is not in the database, since every later step records the current
            // operator.
            EmployeeDataSet.EmployeesRow employee = null;
            Assert.True(new Operator().Login("001", "123", ref employee));
            // Later calls across the tests read this global, for example orderer ids, approvals
            // and shift reports filtered by '001'. It must therefore be set before any Dining is
            // built.
            HsHotelEnvironment.CurrentOperator = employee;
            MealEnvironment.IsPDA = false;
            // The four slip types are created or found by their numbers 01, 06, 07 and 08. The
            // flags mark 07 as the gratis slip and 08 as the return-sales slip; the return test
            // uses Floor.Return for its return slip.
            Normal = SlipType("01", "点菜单", false, false);
            Suit = SlipType("06", "套餐单", false, false);
            Gratis = SlipType("07", "赠菜单", true, false);
            Return = SlipType("08", "退菜单", false, true);
            // Inserts payment methods 1, 3, 4 and 5 with fixed Ids, skipping any Id already
            // present. Tests rely on 1 for cash and 3 for the room-charge and voucher payments.
            Sql("insert into dbo.PaymentMethods (Id, PaymentMethodNo, PaymentMethodName) select v.Id, v.No, v.Name from (values (1, '91', '现金'), (3, '93', '挂房账'), "
                + "(4, '94', '签单'), (5, '95', '贵宾卡')) as v (Id, No, Name) where not exists (select 1 from dbo.PaymentMethods p where p.Id = v.Id)");
            // An insert with explicit Ids does not advance a PostgreSQL serial sequence. Moving
            // the sequence to max(Id) keeps later inserts that take the default id from colliding
            // with 1 to 5.
            Sql("select setval(pg_get_serial_sequence('dbo.paymentmethods', 'id'), (select max(Id) from dbo.PaymentMethods))");
            AreasManageDataSet.CashierCountersDataTable counters = new AreasManageDataSet.CashierCountersDataTable();
            AreasManageDataSet.CashierCountersRow counter = counters.NewCashierCountersRow();
            counter.Id = Guid.NewGuid();
            // A random six-hex-digit suffix gives each Floor its own counter number. Tests that
            // run against the same database therefore do not clash on it.
            counter.CashierCounterNo = "T" + Guid.NewGuid().ToString("N").Substring(0, 6);
            counter.CashierCounterName = "台位收银";
            counter.IPAddress = "10.6.6.6";
            counter.SetManageRegionIdNull();
            counters.AddCashierCountersRow(counter);
            new CashierCounter().Update(counter);
            // The shown counter is made the global current one. The floor-figures test links the
            // area to it and lists the tables it sees.
            MealEnvironment.atCashierCounter = counter;

            string no = string.Empty, error;
            // GetCurrentNo fills no with the next free area number. The area's name is built from
            // it, which the print-monitor test checks as "区" plus the number.
            Assert.True(new DiningArea().GetCurrentNo(ref no, out error));
            AreasManageDataSet.DiningAreasDataTable areas = new AreasManageDataSet.DiningAreasDataTable();
            Area = Guid.NewGuid();
            AreasManageDataSet.DiningAreasRow area = areas.NewDiningAreasRow();
            area.Id = Area;
            area.DiningAreaNo = no;
            area.DiningAreaName = "区" + no;
            // The area is not tied to a management region.
            area.SetManageRegionIdNull();
            areas.AddDiningAreasRow(area);
            new DiningArea().Update(areas);
            // Creates the requested number of tables. Only the last one (i == tables - 1) gets the
            // VIP level, so Floor(4) yields three hall tables and one VIP room, and Floor(1)
            // yields just a VIP room.
            for (int i = 0; i < tables; i++)
            {
                Tables.Add(AddTable(i == tables - 1 ? (byte)EnumDiningTableLevelType.VIP房 : (byte)EnumDiningTableLevelType.大厅));
            }
            // One new dish type per Floor keeps dishes, discounts and kitchen sites of different
            // tests apart.
            Type = Dishes.AddType("热菜");
        }

        /// <summary>
        /// Adds one six-seat table to this floor's area at the given level and returns its Id. The
        /// table number comes from DiningTable.GetCurrentNo, so consecutive calls give consecutive
        /// numbers; the sorting test checks exactly that.
        /// </summary>
        public Guid AddTable(byte levelType)
        {
            DiningTable diningTable = new DiningTable();
            string no = string.Empty, error;
            Assert.True(diningTable.GetCurrentNo(ref no, out error));
            AreasManageDataSet.DiningTablesDataTable table = new AreasManageDataSet.DiningTablesDataTable();
            AreasManageDataSet.DiningTablesRow row = table.NewDiningTablesRow();
            row.Id = Guid.NewGuid();
            row.DiningTableNo = no;
            row.DiningTableName = "桌" + no;
            row.DiningAreaId = Area;
            row.LevelType = levelType;
            row.NumberOfSeats = 6;
            table.AddDiningTablesRow(row);
            // Update must report exactly one row saved. Anything else fails the test here rather
            // than later, when the table is missing.
            Assert.Equal(1, diningTable.Update(table));
            return row.Id;
        }

        /// <summary>
        /// Adds a dish of this floor's type at the given price via Dishes.Add and returns its row.
        /// </summary>
        public FoodDataSet.FoodsRow Dish(string name, decimal price)
        {
            return Dishes.Add(Type, name, price);
        }

        /// <summary>
        /// The table opened for the guests, as the front desk opens it.
        /// </summary>
        public Dining Open(int table, int guests)
        {
            // table is an index into Tables, not an Id. Setting NumberOfAdults before OpenTable is
            // what gets the guest count stored on the arranged-table row.
            Dining dining = new Dining(Tables[table]);
            dining.ArrangedTable.NumberOfAdults = guests;
            dining.OpenTable();
            return dining;
        }

        /// <summary>
        /// Reads the table's status from its V_DiningTable view row, so it reflects what the
        /// database holds now, not any cached Dining.
        /// </summary>
        public static EnumDiningTableStatus Status(Guid table)
        {
            return (EnumDiningTableStatus)new DiningTable().GetAV_DiningTable(table).TableStatus;
        }

        /// <summary>
        /// The kitchen notices on the print server's queue for the table, in the order sent.
        /// </summary>
        public static List<FoodPrintNotice> Notices(Guid table)
        {
            // The queue is a folder under the test's base directory. Each message is one .msg file
            // holding a BinaryFormatter-serialized FoodPrintNotice.
            string queue = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MessageQueues", "127.0.0.1", "private$", "FoodsPrintQueue");
            List<FoodPrintNotice> notices = new List<FoodPrintNotice>();
            // When nothing has been queued yet the folder may not exist, and the result is simply
            // empty.
            if (Directory.Exists(queue))
            {
                // Files are taken in ordinal name order, and tests use .Last() and .Count on this
                // order. "In the order sent" holds only as far as file names sort that way.
                foreach (string file in Directory.GetFiles(queue, "*.msg").OrderBy(f => f, StringComparer.Ordinal))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        FoodPrintNotice notice = (FoodPrintNotice)new BinaryFormatter().Deserialize(stream);
                        // The queue is shared by every table and test, so only notices for the
                        // requested table are kept.
                        if (notice.CurDiningTableId == table)
                        {
                            notices.Add(notice);
                        }
                    }
                }
            }
            return notices;
        }

        /// <summary>
        /// An employee with the password 123 (an approver).
        /// </summary>
        public static EmployeeDataSet.EmployeesRow Employee(string name)
        {
            // A new Guid gives both the Id and, from its first eight hex digits, a unique employee
            // number. Every test can therefore create approvers without clashes.
            Guid id = Guid.NewGuid();
            Sql("insert into dbo.Employees (Id, EmployeeNo, EmployeeName, Password) values ('{0}', '{1}', '{2}', '{3}')", id, "E" + id.ToString("N").Substring(0, 8), name,
                HotelPassword.EncryptPasswordDES("123"));
            return new Employee().GetAnEmployee(id);
        }
    }

    /// <summary>
    /// A table session (Dining) from opening to checkout, through the front desk's classes.
    /// </summary>
    [Collection("Database")]
    public class TableSessionTests
    {
        /// <summary>
        /// Runs in the xUnit collection "Database", so these tests run one after another. They
        /// share the Floor statics and the environment globals and must not interleave.
        /// </summary>
        [Fact]
        public void ATableOpensForItsGuestsAndAReservedTableBringsTheReservationsDishes()
        {
            // Four tables: 0 to 2 are hall tables and 3 is the VIP room.
            Floor floor = new Floor(4);
            Dining dining = floor.Open(0, 4);

            Assert.Equal(EnumDiningTableStatus.Dining, Floor.Status(floor.Tables[0]));
            // Status 2 selects the arranged-table row of the open session. It must hold the 4
            // adults given to Open.
            Assert.Equal(4, Convert.ToInt32(Floor.Scalar("select NumberOfAdults from dbo.Meal_ArrangedTables where DiningTableId = '{0}' and Status = 2", floor.Tables[0])));
            Assert.False((bool)Floor.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", dining.ArrangedTable.BillId));
            // The Dining's bill and its arranged table's bill must be the same row.
            Assert.Equal(dining.Meal_BillId, dining.ArrangedTable.BillId);

            FoodDataSet.FoodsRow duck = floor.Dish("烤鸭", 88m);
            Guid order = Guid.NewGuid();
            // Builds a booked reservation for six by hand. Arrival and booking times are 'now',
            // and the business date and hour come from MealEnvironment, so the reservation counts
            // for the current shift.
            Floor.Sql("insert into dbo.ReservedOrders (Id, CustomerId, CustomerName, Status, BusinessDate, BusinessHourId, ArriveDatetime, ResvervedDatetime, NumberOfAdults) "
                + "values ('{0}', gen_random_uuid(), '王先生', {1}, '{2:yyyy-MM-dd}', {3}, localtimestamp, localtimestamp, 6)", order, (int)EnumReservedStatus.Booked,
                MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
            // An arranged-table row with status 4 and AssociatedOrderId pointing at the
            // reservation is what makes table 1 show as Reserved, asserted just below.
            Floor.Sql("insert into dbo.Meal_ArrangedTables (Id, DiningTableId, AssociatedOrderId, Status, BusinessDate, BusinessHourId, ArrangeDatetime, NumberOfAdults) "
                + "values (gen_random_uuid(), '{0}', '{1}', 4, '{2:yyyy-MM-dd}', {3}, localtimestamp, 6)", floor.Tables[1], order, MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
            // One duck at 88 is attached to the reservation for table 1. Opening the table must
            // carry it into the session's ordered dishes.
            Floor.Sql("insert into dbo.Reserved_OrderFoods (Id, ReservedOrderId, DiningTableId, FoodId, Quantity, Price) values (gen_random_uuid(), '{0}', '{1}', '{2}', 1, 88)",
                order, floor.Tables[1], duck.Id);
            Assert.Equal(EnumDiningTableStatus.Reserved, Floor.Status(floor.Tables[1]));

            Dining reserved = new Dining(floor.Tables[1]);
            // An empty string return means the open succeeded. A refusal comes back as a message,
            // as in the group case below.
            Assert.Equal(string.Empty, reserved.ResevedOpenTable(order, floor.Tables[1], 6, null, false));
            // A new Dining is built so the check reads what was saved, not the state held in
            // reserved.
            Dining opened = new Dining(floor.Tables[1]);
            Assert.Equal(EnumDiningTableStatus.Dining, (EnumDiningTableStatus)opened.V_DiningTable.TableStatus);
            Assert.Equal(new[] { "烤鸭" }, opened.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));
            // Opening the reserved table also moves the reservation itself to OPEN.
            Assert.Equal((byte)EnumReservedStatus.OPEN, new ReservedOrder().GetAReservedOrderById(order).Status);

            // All of a reservation's tables are opened: a table another party sits at is left to them.
            floor.Open(3, 2);
            Guid group = Guid.NewGuid();
            Floor.Sql("insert into dbo.ReservedOrders (Id, CustomerId, CustomerName, Status, BusinessDate, BusinessHourId, ArriveDatetime, ResvervedDatetime, NumberOfAdults) "
                + "values ('{0}', gen_random_uuid(), '李女士', {1}, '{2:yyyy-MM-dd}', {3}, localtimestamp, localtimestamp, 12)", group, (int)EnumReservedStatus.Booked,
                MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
            // The group reservation arranges tables 3 and 2, both with status 4.
            foreach (int table in new[] { 3, 2 })
            {
                Floor.Sql("insert into dbo.Meal_ArrangedTables (Id, DiningTableId, AssociatedOrderId, Status, BusinessDate, BusinessHourId, ArrangeDatetime, NumberOfAdults) "
                    + "values (gen_random_uuid(), '{0}', '{1}', 4, '{2:yyyy-MM-dd}', {3}, localtimestamp, 6)", floor.Tables[table], group, MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
            }
            // Opening table 2 for the group with the last argument true is refused, and the
            // message contains "正在占用". The test also requires that the occupied table 3 is not
            // turned into a combined table.
            Assert.Contains("正在占用", new Dining(floor.Tables[2]).ResevedOpenTable(group, floor.Tables[2], 12, null, true));
            Assert.False(new DiningTable().IsCombinedDiningTable(floor.Tables[3]));
        }

        [Fact]
        public void TheTablesTastesAvoidedFoodsCommentAndServingModeAreStored()
        {
            Floor floor = new Floor(1);
            Dining dining = floor.Open(0, 2);
            // A random id from 600 up keeps repeated runs from colliding. The taste and the
            // avoided food are given the same number in their own tables, so one format argument
            // serves both inserts.
            int taste = 600 + new Random().Next(100000), avoid = taste;
            Floor.Sql("insert into dbo.Tastes (Id, TasteNo, TasteName) values ({0}, 'T{0}', '少盐'); insert into dbo.AvoidCertainFoods (Id, AvoidCertainFoodNo, AvoidCertainFoodName) values ({0}, 'A{0}', '香菜')", taste);
            MealBusinessBaseInfoDataSet.TastesRow tasteRow = new Taste().GetTasteById(taste);
            MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow avoidRow = new AvoidCertainFood().GetAvoidCertainFoods().FindById(avoid);

            // Caption serving mode, one taste, one avoided food and the comment are saved onto the
            // session's arranged table.
            dining.SetDiningSetting(EnumServingSetting.Caption, new[] { tasteRow }, new[] { avoidRow }, "过敏体质");

            // Read back through MealBusiness by table Id, so the values come from the database,
            // not from the Dining.
            MealBusinessDataSet.Meal_ArrangedTablesRow stored = new Obneza.Meal.MealBusiness().GetAMeal_ArrangedTable(floor.Tables[0]);
            Assert.Equal("过敏体质", stored.Comment);
            Assert.Equal((byte)EnumServingSetting.Caption, stored.ServingFoodsSetting);
            Assert.Equal(new[] { taste }, stored.TasteList.Cast<MealBusinessDataSet.Meal_TastesRow>().Select(t => t.TasteId));
            Assert.Equal(new[] { avoid }, stored.AvoidCertainList.Cast<MealBusinessDataSet.Meal_AvoidCertainsRow>().Select(a => a.AvoidCertainId));

            // The requirement is looked up by table number. It lists taste names first and then
            // avoided-food names, in that order.
            DiningTableRequirementInfo requirement = new Obneza.Meal.MealBusiness().QueryDiningRequirement(dining.V_DiningTable.DiningTableNo);
            // The requirement reports its serving setting as an int of EnumServingFoodsSetting, a
            // different enum from the EnumServingSetting written above. The asserted value is
            // Order.
            Assert.Equal((int)EnumServingFoodsSetting.Order, requirement.ServingSetting);
            Assert.Equal("过敏体质", requirement.Comment);
            Assert.Equal(new[] { "少盐", "香菜" }, requirement.RequirementList.Select(r => r.RequirementName));
        }

        [Fact]
        public void DishesAreOrderedChangedDeletedAndASetMealsPriceIsSpreadOverItsDishes()
        {
            Floor floor = new Floor(1);
            // Four dishes are made up front. The later set meal uses greens, soup and rice.
            FoodDataSet.FoodsRow fish = floor.Dish("清蒸鱼", 68m), greens = floor.Dish("炒时蔬", 18m), soup = floor.Dish("例汤", 12m), rice = floor.Dish("米饭", 2m);
            Dining dining = floor.Open(0, 4);
            // slip is the first slip, numbered 01. All dishes in this test are ordered on it.
            MealBusinessDataSet.Meal_CaptainsOrdersRow slip = dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            // A slip's number follows the highest of the session, so none repeats once a middle slip is deleted.
            dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            // Deletes the slip numbered 02. DeleteCaptainsOrder reports success with true.
            Assert.True(dining.DeleteCaptainsOrder(dining.CaptainsOrders.Cast<MealBusinessDataSet.Meal_CaptainsOrdersRow>().Single(c => c.No == "02").Id));
            dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            // After 01, 02 and 03 and the deletion of 02, the next slip gets 04, not 02. Each
            // slip's SequenceNo matches its No, so the expected set is 01:01, 03:03, 04:04 (sorted
            // for comparison).
            Assert.Equal(new[] { "01:01", "03:03", "04:04" }, dining.CaptainsOrders.Cast<MealBusinessDataSet.Meal_CaptainsOrdersRow>().Select(c => c.No + ":" + c.SequenceNo).OrderBy(n => n));

            // Empty taste, avoided-food and production-method arrays mean no requirements on this
            // dish.
            MealBusinessDataSet.Meal_OrderFoodsRow fishRow = dining.OrderAFood(slip.Id, fish.Id, 1, fish.Price, 1, new MealBusinessBaseInfoDataSet.TastesRow[0],
                new MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[0], new FoodDataSet.ProductionMethodsRow[0], string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);
            dining.OrderAFood(slip.Id, greens.Id, 1, greens.Price, 2, new MealBusinessBaseInfoDataSet.TastesRow[0],
                new MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[0], new FoodDataSet.ProductionMethodsRow[0], "少油", true, HsHotelEnvironment.CurrentOperator.Id);
            // Consumption is price times quantity summed: fish 68 × 1 plus greens 18 × 2 = 104.
            Assert.Equal(68m + 36m, dining.VolumeOfConsumption);

            // The row to change is fetched from the Dining's own slip table, so
            // UpdateMeal_OrderFoodsRow receives the row it holds.
            MealBusinessDataSet.Meal_OrderFoodsRow changed = dining.CaptainsOrders.FindById(slip.Id).OrderFoods.FindById(fishRow.Id);
            changed.Quantity = 2;
            dining.UpdateMeal_OrderFoodsRow(changed);
            // Dues4Food in the database follows the new quantity: 68 × 2 = 136.
            Assert.Equal(136m, (decimal)Floor.Scalar("select Dues4Food from dbo.Meal_OrderFoods where Id = '{0}'", fishRow.Id));
            dining.DeleteAFood(dining.CaptainsOrders.FindById(slip.Id).OrderFoods.FindById(fishRow.Id));
            // After the fish is deleted only the greens remain.
            Assert.Equal(new[] { "炒时蔬" }, dining.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));

            string suitNo = "S" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid suit = Guid.NewGuid();
            // A set meal for two priced at 50. Its details are greens 18 × 1, soup 12 × 1 and rice
            // 2 × 2, which add up to 34.
            Floor.Sql("insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', '{1}', '午市套餐', 2, 50)", suit, suitNo);
            Floor.Sql("insert into dbo.SuitDetails (Id, SuitId, FoodId, Price, Quantity, SortOrder) values (gen_random_uuid(), '{0}', '{1}', 18, 1, 1), (gen_random_uuid(), '{0}', '{2}', 12, 1, 2), "
                + "(gen_random_uuid(), '{0}', '{3}', 2, 2, 3)", suit, greens.Id, soup.Id, rice.Id);
            // Orders the set meal by its number onto a new slip. The slip type is passed as the
            // text "1" and the source as "PDA".
            MealBusinessDataSet.Meal_CaptainsOrdersRow suitSlip = dining.OrderFoods4CaptainsOrder("1", HsHotelEnvironment.CurrentOperator.Id, suitNo, 1,
                new MealBusinessDataSet.Meal_TastesDataTable(), new MealBusinessDataSet.Meal_AvoidCertainsDataTable(), new MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable(), string.Empty, "PDA");
            // ReCalcSuitFoodsPrice spreads the set price over its dishes. The three detail rows
            // then sum (price × quantity) to exactly 50, not to their own prices of 34.
            dining.ReCalcSuitFoodsPrice();
            // Read back from the database by slip Id, so the spread prices must have been saved.
            MealBusinessDataSet.Meal_OrderFoodsDataTable suitFoods = new Obneza.Meal.MealBusiness().GetMeal_CaptainsOrderById(suitSlip.Id).OrderFoods;
            Assert.Equal(3, suitFoods.Count);
            Assert.Equal(50m, suitFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Sum(f => f.Price * f.Quantity));

            // Puts a limit of 4 greens on the current business date and hour.
            MealKitchenDataSet.EstimateFoodsDataTable limits = new EstimateFoods().GetEstimateFoods();
            MealKitchenDataSet.EstimateFoodsRow limit = limits.NewEstimateFoodsRow();
            limit.Id = Guid.NewGuid();
            limit.FoodId = greens.Id;
            limit.BusinessHourId = MealEnvironment.BusinessHour.Id;
            limit.BusinessDate = MealEnvironment.BusinessDate;
            limit.EstimateQuantity = 4;
            limits.AddEstimateFoodsRow(limit);
            new EstimateFoods().Update(limit);
            // Null requirement arrays are accepted here. Three greens leave 1 of the 4 allowed.
            dining.OrderAFood(slip.Id, greens.Id, 1, greens.Price, 3, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);
            // Two more exceed the remaining 1. The refusal is a plain Exception whose message
            // names the dish and the remaining quantity formatted with two decimals.
            Exception refused = Assert.Throws<Exception>(() => dining.OrderAFood(slip.Id, greens.Id, 1, greens.Price, 2, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id));
            Assert.Equal("炒时蔬沽清数量不足，剩余数量1.00", refused.Message);
        }

        [Fact]
        public void SubmittedDishesGoToTheKitchenWithOneNotice()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow fish = floor.Dish("红烧鱼", 58m), tea = floor.Dish("茶位", 5m);
            // The tea is marked as needing no submission to the kitchen.
            Floor.Sql("update dbo.Foods set IsNeedSubmit = false where Id = '{0}'", tea.Id);
            Dining dining = floor.Open(0, 3);
            MealBusinessDataSet.Meal_CaptainsOrdersRow slip = dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            // Fish is ordered with the comment "微辣" and the tenth argument false; tea is ordered
            // with true.
            MealBusinessDataSet.Meal_OrderFoodsRow fishRow = dining.OrderAFood(slip.Id, fish.Id, 1, fish.Price, 1, null, null, null, "微辣", false, HsHotelEnvironment.CurrentOperator.Id);
            dining.OrderAFood(slip.Id, tea.Id, 1, tea.Price, 3, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);

            dining.SubmitOrderFoods();

            // Submitting marks both rows as submitted, the tea included.
            Assert.Equal(2, Convert.ToInt32(Floor.Scalar("select count(*) from dbo.Meal_OrderFoods where CaptainsOrderId = '{0}' and IsSubmitted", slip.Id)));
            MealKitchenDataSet.KitchenFoodsDataTable kitchen = new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id);
            // Only the fish reaches the kitchen rows, and its dish comment goes with it.
            Assert.Equal(new[] { "红烧鱼" }, kitchen.Cast<MealKitchenDataSet.KitchenFoodsRow>().Select(k => k.FoodName));
            Assert.Equal("微辣", kitchen[0].Comment4Food);
            // Exactly one notice exists for the table. Its cause is OrderFood, and its Ids hold
            // only the fish row's Id.
            FoodPrintNotice notice = Floor.Notices(floor.Tables[0]).Single();
            Assert.Equal(EnumPrintCause.OrderFood, notice.PrintCause);
            Assert.Equal(new[] { fishRow.Id }, notice.Ids);
        }

        [Fact]
        public void AReturnNeedsItsApproversPasswordAndGoesToTheKitchen()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow crab = floor.Dish("香辣蟹", 128m);
            Dining dining = floor.Open(0, 2);
            MealBusinessDataSet.Meal_CaptainsOrdersRow slip = dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            // Two crabs at 128 are ordered and submitted, so the kitchen already has them before
            // the return.
            MealBusinessDataSet.Meal_OrderFoodsRow ordered = dining.OrderAFood(slip.Id, crab.Id, 1, crab.Price, 2, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);
            dining.SubmitOrderFoods();
            EmployeeDataSet.EmployeesRow manager = Floor.Employee("经理");
            // The return slip row is created from the session's slip table but not added to it.
            // Only its type (Floor.Return) and orderer are set, and it is handed to ReturnAFood.
            MealBusinessDataSet.Meal_CaptainsOrdersRow returnSlip = dining.CaptainsOrders.NewMeal_CaptainsOrdersRow();
            returnSlip.CaptainsOrderId = Floor.Return;
            returnSlip.OrdererId = HsHotelEnvironment.CurrentOperator.Id;
            // The ordered row is taken from the Dining's own tables, as ReturnAFood works on that
            // row.
            MealBusinessDataSet.Meal_OrderFoodsRow food = dining.CaptainsOrders.FindById(slip.Id).OrderFoods.FindById(ordered.Id);

            // A password that is not the approver's stored value is refused with this exact
            // message.
            Assert.Equal("批准人或密码错误！", Assert.Throws<Exception>(() => dining.ReturnAFood(returnSlip, food, 1, 1, manager.Id, "999")).Message);
            // Approval succeeds with the encrypted form of "123", the value Floor.Employee stored.
            // One of the two crabs is returned.
            MealBusinessDataSet.Meal_OrderFoodsRow returned = dining.ReturnAFood(returnSlip, food, 1, 1, manager.Id, HotelPassword.EncryptPasswordDES("123"));

            // The return row carries a negative quantity, the return-sale flag, a ReactOnId
            // pointing at the ordered row and the approver's Id.
            Assert.Equal(-1m, returned.Quantity);
            Assert.True(returned.IsReturnSale);
            Assert.Equal(ordered.Id, returned.ReactOnId);
            Assert.Equal(manager.Id, returned.ApproverId);
            // The kitchen row records the returned quantity, and the newest notice for the table
            // has the ReturnFood cause.
            Assert.Equal(1m, new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id)[0].ReturnQuantity);
            Assert.Equal(EnumPrintCause.ReturnFood, Floor.Notices(floor.Tables[0]).Last().PrintCause);
            // Consumption drops from 2 × 128 = 256 to 128.
            Assert.Equal(128m, dining.VolumeOfConsumption);
        }
    
        /// <summary>
        /// Orders quantity of food at its list price on the given slip, with no requirements and no
        /// comment. The tenth argument is true and the current operator is the orderer.
        /// </summary>
        private static MealBusinessDataSet.Meal_OrderFoodsRow Order(Dining dining, Guid slip, FoodDataSet.FoodsRow food, decimal quantity)
        {
            return dining.OrderAFood(slip, food.Id, 1, food.Price, quantity, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);
        }

        /// <summary>
        /// Makes the bill's checkout lines the one line in the payment method for the amount.
        /// </summary>
        private static void Pays(Dining dining, int paymentMethod, decimal amount)
        {
            // Existing lines are cleared first, so after each call the bill holds exactly this one
            // payment line.
            dining.PaymentList.Clear();
            MealBusinessDataSet.Meal_PaymentListRow line = dining.PaymentList.NewMeal_PaymentListRow();
            line.Id = Guid.NewGuid();
            line.BillId = dining.Meal_BillId;
            line.PaymentMethodId = paymentMethod;
            line.PayAmount = amount;
            // The line is tied both to the bill and to the session's arranged table.
            line.ArrangedTableId = dining.ArrangedTable.Id;
            dining.PaymentList.AddMeal_PaymentListRow(line);
        }

        /// <summary>
        /// The checkout (NewCheckOut) of a table, its payment methods and figures loaded as its screen loads them.
        /// </summary>
        private static NewCheckOut CheckOut(Guid table)
        {
            // Builds the checkout in the order its screen does: business objects, payment methods,
            // the table's payment figures, then the checkout properties. Tests then read
            // PaiedAmount and call CalcPayValue on the result.
            NewCheckOut checkout = new NewCheckOut();
            checkout.IniMealBusiness();
            checkout.SetPayMethods();
            // IniPayInfo runs through Ui.Answering with DialogResult.OK.
            Ui.Answering(System.Windows.Forms.DialogResult.OK, () => checkout.IniPayInfo(table, null));
            checkout.SetCheckOutPro();
            return checkout;
        }

        [Fact]
        public void TheBillsFiguresComeOutOfItsDishesDiscountsDerateOddmentGiftsAndMemberPrices()
        {
            Floor floor = new Floor(1);
            // Lobster 100 × 1, dumplings 35.5 × 2 and one wine at 20 make 191 in all.
            FoodDataSet.FoodsRow lobster = floor.Dish("龙虾", 100m), prawns = floor.Dish("虾饺", 35.5m), wine = floor.Dish("红酒", 20m);
            Dining dining = floor.Open(0, 4);
            MealBusinessDataSet.Meal_CaptainsOrdersRow slip = dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id);
            MealBusinessDataSet.Meal_OrderFoodsRow lobsterRow = Order(dining, slip.Id, lobster, 1);
            Order(dining, slip.Id, prawns, 2);
            // The wine goes through a different OrderAFood overload that takes no slip Id and
            // passes "0" where the others pass a slip. The asserts show it counted as gratis:
            // GratisValue is 20.
            dining.OrderAFood(wine.Id, 1, "0", wine.Price, 1, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id, false);

            Assert.Equal(191m, dining.VolumeOfConsumption);
            Assert.Equal(20m, dining.GratisValue);
            // The amount to pay is consumption less gifts: 191 − 20 = 171.
            Assert.Equal(171m, dining.PayAmount);

            // A 90 setting on this floor's dish type takes 10 percent off. The row is added to a
            // table only to be built; it is not saved.
            FoodDataSet.FoodDiscountSettingDataTable settings = new FoodDataSet.FoodDiscountSettingDataTable();
            FoodDataSet.FoodDiscountSettingRow ninety = settings.NewFoodDiscountSettingRow();
            ninety.Id = Guid.NewGuid();
            ninety.FoodTypeId = floor.Type.Id;
            ninety.Discount = 90;
            ninety.FoodDiscountId = Guid.Empty;
            settings.AddFoodDiscountSettingRow(ninety);
            dining.CalcSaveValueAndCharges(new List<FoodDataSet.FoodDiscountSettingRow> { ninety });
            // The discount is 10 percent of the 171 not given away: 17.1, which leaves 171 − 17.1
            // = 153.9 to pay.
            Assert.Equal(17.1m, dining.DiscountValue);
            Assert.Equal(153.9m, dining.PayAmount);

            // OddmentSetting is a global. The finally block restores Remain so later tests see
            // unrounded amounts.
            try
            {
                MealEnvironment.OddmentSetting = EnumOddmentSetting.Round;
                // With Round, 153.9 rounds to 154. The oddment is 153.9 − 154 = −0.1, and the
                // amount to pay becomes 154.
                Assert.Equal(-0.1m, dining.Oddment);
                Assert.Equal(154m, dining.PayAmount);
                MealEnvironment.OddmentSetting = EnumOddmentSetting.Truncate;
                // With Truncate, 153.9 drops to 153.
                Assert.Equal(153m, dining.PayAmount);
            }
            finally
            {
                MealEnvironment.OddmentSetting = EnumOddmentSetting.Remain;
            }

            EmployeeDataSet.EmployeesRow manager = Floor.Employee("店长");
            // A random derate reason from 100 to 599, inserted only when no conflicting row
            // exists.
            int reason = 100 + new Random().Next(500);
            Floor.Sql("insert into dbo.Derations (Id, DerationNo, DerationName) values ({0}, 'D{0}', '熟客') on conflict do nothing", reason);
            // The plain string "000" is not the approver's stored password, so the derate is
            // refused with this message.
            Assert.Equal("批准人或密码错误，无法减免！", Assert.Throws<Exception>(() => dining.Derate(5m, manager.Id, "000", reason)).Message);
            dining.Derate(5m, manager.Id, HotelPassword.EncryptPasswordDES("123"), reason);
            // A 5 derate, approved, takes the unrounded 153.9 down to 148.9, and the bill records
            // the approver.
            Assert.Equal(148.9m, dining.PayAmount);
            Assert.Equal(manager.Id, dining.DerateApprover.Id);

            Guid cardType = Guid.NewGuid();
            string cardNo = "C" + cardType.ToString("N").Substring(0, 8);
            // A card type whose MealClubPriceType is 1, and a card with a balance of 500. The
            // lobster's Price2 is set to 80, and the asserts show it is used as the member price.
            Floor.Sql("insert into dbo.ClubCardTypes (Id, ClubCardTypeNo, ClubCardTypeName, MealClubPriceType) values ('{0}', 'V1', '金卡', 1)", cardType);
            Floor.Sql("insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, Balance) values (gen_random_uuid(), '{0}', '{1}', 500)", cardNo, cardType);
            Floor.Sql("update dbo.Foods set Price2 = 80 where Id = '{0}'", lobster.Id);
            // IsUseClubPrice is a global, reset in the finally block below.
            try
            {
                MealEnvironment.IsUseClubPrice = true;
                dining.V_ClubCardsRow = new Obneza.CRM.ClubCard().GetAClubCard(cardNo);
                // After SetFoodsClubPrice, the lobster row holds a member discount of 100 − 80 =
                // 20. Its charge is 80 less the 10 percent type discount, 72. The bill's member
                // discount is 20, and its derate is back to 0.
                dining.SetFoodsClubPrice();
                MealBusinessDataSet.Meal_OrderFoodsRow priced = dining.CaptainsOrders.FindById(slip.Id).OrderFoods.FindById(lobsterRow.Id);
                Assert.Equal(20m, priced.ClubPriceDis);
                Assert.Equal(72m, priced.Charge4Food);
                Assert.Equal(20m, dining.BillClubPriceDis);
                Assert.Equal(0m, dining.DerateValue);
            }
            finally
            {
                MealEnvironment.IsUseClubPrice = false;
            }
        }

        [Fact]
        public void ACheckoutTakesPaymentsThatAddUpAndPartPaymentsAndRoomChargesWriteTheirLines()
        {
            // Three tables: one for each of the full payment, the room charge and the part payment
            // scenarios.
            Floor floor = new Floor(3);
            FoodDataSet.FoodsRow beef = floor.Dish("牛排", 100m), cake = floor.Dish("蛋糕", 40m);
            Dining dining = floor.Open(0, 2);
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, beef, 1);
            dining.SubmitOrderFoods();

            // Paying 50 against a 100 bill is refused with this message, and the bill stays open.
            Pays(dining, 1, 50m);
            Assert.Equal("付款金额与结账金额不等，不能结账！", Assert.Throws<Exception>(() => dining.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m)).Message);
            Pays(dining, 1, 100m);
            dining.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m);

            // The settled bill is checked out and its single cash line of 100 is saved.
            Assert.True((bool)Floor.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", dining.Meal_BillId));
            Assert.Equal(100m, (decimal)Floor.Scalar("select PayAmount from dbo.Meal_PaymentList where BillId = '{0}' and PaymentMethodId = 1", dining.Meal_BillId));
            // The settled lines are payments made: the bill payment query and the shift report list them.
            Assert.Equal(100m, Floor.Scalar("select sum(q.PayAmount) from dbo.Meal_Bills b, dbo.Meal_BillPayQuery(b.BusinessDate, b.BusinessDate, '', '', '', '', '', '', '', '', '', 0) q "
                + "where b.Id = '{0}' and q.BillNo = b.No", dining.Meal_BillId));
            Assert.Equal(100m, Floor.Scalar("select PayAmount from dbo.Meal_ufnWorkShiftReport(localtimestamp - interval '1 hour', localtimestamp, null, "
                + "(select DiningAreaNo from dbo.DiningAreas where Id = '{0}'), '', '001')", floor.Area));
            // A paid table is left in Settle until ClearATable with Settle frees it.
            Assert.Equal(EnumDiningTableStatus.Settle, Floor.Status(floor.Tables[0]));
            Assert.True(new Obneza.Meal.MealBusiness().ClearATable(floor.Tables[0], EnumDiningTableStatus.Settle));
            Assert.Equal(EnumDiningTableStatus.Free, Floor.Status(floor.Tables[0]));

            Dining room = floor.Open(1, 2);
            Order(room, room.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, beef, 1);
            // CaptainsOrders[0] is the slip just added, so beef 100 and cake 40 make 140.
            Order(room, room.CaptainsOrders[0].Id, cake, 1);
            room.SubmitOrderFoods();
            Pays(room, 1, 30m);
            // A 30 cash line taken as a part payment: paid becomes 30, IsPartPay is set and 140 −
            // 30 = 110 remains.
            room.PayPartAmount(0m);
            Assert.Equal(30m, room.PaiedAmount);
            Assert.True(room.IsPartPay);
            Assert.Equal(110m, room.PayAmount);
            Pays(room, 3, 110m);
            Guid guest = Guid.NewGuid(), folio = Guid.NewGuid();
            // The remaining 110 is charged to room 8101 with method 3. The guest and folio ids are
            // fresh Guids.
            room.PayBill4ChargeToRoom(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, "8101", guest, folio, "R0001", 1, 110m, "餐费", "8101", false, 0m);

            // The bill keeps both lines: the 30 cash part payment flagged IsPartPay and the 110
            // room charge not flagged. The room-charge row is matched by its folio and amount.
            Assert.Equal(new[] { "1:30.00:True", "3:110.00:False" }, DBHelper.ExecuteQuery(string.Format("select PaymentMethodId, PayAmount, IsPartPay from dbo.Meal_PaymentList where BillId = '{0}' order by PaymentMethodId", room.Meal_BillId))
                .Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + ((decimal)r[1]).ToString("0.00", CultureInfo.InvariantCulture) + ":" + r[2]));
            Assert.Equal("8101", Floor.Scalar("select RoomNo from dbo.Meal_RoomCharges where BillId = '{0}' and MasterFolioId = '{1}' and Amount = 110", room.Meal_BillId, folio));
            Assert.True((bool)Floor.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", room.Meal_BillId));

            // A part payment taken here stays when the checkout (NewCheckOut) takes another part and settles.
            Dining part = floor.Open(2, 2);
            Order(part, part.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, beef, 1);
            part.SubmitOrderFoods();
            // 50 cash is taken as a part payment before the checkout screen is built.
            Pays(part, 1, 50m);
            part.PayPartAmount(0m);
            NewCheckOut checkout = CheckOut(floor.Tables[2]);
            // The checkout loads the 50 already paid.
            Assert.Equal(50m, checkout.PaiedAmount);
            // A 20 payment in method 3 is entered. The line the checkout keeps in cash is then
            // removed, so the part payment taken next holds only those 20.
            checkout.CalcPayValue(checkout.PaymentMethodsDT.FindById(3), 20m);
            checkout.PayListDT.RemoveMeal_PaymentListRow(checkout.PayListDT.Cast<NewMealBusinessDataSet.Meal_PaymentListRow>().Single(p => p.PaymentMethodId == (int)EnumPaymentMethods.Cash));
            checkout.PayPartAmount("", Guid.Empty, Guid.Empty, "", 0, 0m, "", false);
            // SetCheckOutPro is called again so the figures include the new part payment before
            // settling. The rest, 100 − 50 − 20 = 30, is settled in cash.
            checkout.SetCheckOutPro();
            checkout.PayBill("", Guid.Empty, Guid.Empty, "", 0, 0m, "", false);
            // Three paid lines: the last 30 in cash, the first 50 in cash and the 20 in method 3,
            // sorted by method and amount.
            Assert.Equal(new[] { "1:30.00", "1:50.00", "3:20.00" }, DBHelper.ExecuteQuery(string.Format("select PaymentMethodId, PayAmount from dbo.Meal_PaymentList where BillId = '{0}' and IsPayed "
                + "order by PaymentMethodId, PayAmount", part.Meal_BillId)).Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + ((decimal)r[1]).ToString("0.00", CultureInfo.InvariantCulture)));
            // The settlement's serial, J, the date and a count, is read back by the checkout and printed on the slip.
            Assert.Matches("^J" + MealEnvironment.BusinessDate.ToString("yyyyMMdd") + "[0-9]{4}$", checkout.BalanceSerialNo);
            // An empty file named after the slip style is written into the base directory before
            // PrintConsumBill runs.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "58结账单.psr"), string.Empty);
            // PrintFiles snapshots the Print folder, so Printed returns only the slip this call
            // writes.
            string[] before = PrintFiles();
            MealPrint.PrintConsumBill("58结账单", false, part.Meal_BillId, "结账单", part.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().ToList());
            Assert.Contains("serialno.text = " + checkout.BalanceSerialNo, Printed(before).Single());
            // A reversal keeps both part payments, the checkout's too.
            Assert.True(new Obneza.Meal.MealBusiness().ReverseABill(part.Meal_BillId, "结错账", 0m));
            Dining reversed = new Dining(floor.Tables[2]);
            Assert.Equal(new[] { 70m, 30m }, new[] { reversed.PaiedAmount, reversed.PayAmount });
            // A serial still held is not given again when an earlier bill's is cleared by its reversal.
            Assert.True(new Obneza.Meal.MealBusiness().ReverseABill(dining.Meal_BillId, "结错账", 0m));
            NewCheckOut again = CheckOut(floor.Tables[2]);
            again.CalcPayValue(again.PaymentMethodsDT.FindById(1), 30m);
            // Paying the 30 in cash settles the reversed bill. Exactly one bill carries the new
            // serial.
            again.PayBill("", Guid.Empty, Guid.Empty, "", 0, 0m, "", false);
            Assert.Equal(1L, Floor.Scalar("select count(*) from dbo.Meal_Bills where BalanceSerialNo = '{0}'", again.BalanceSerialNo));
        }

        [Fact]
        public void TablesAreClearedMovedMergedSplitAndCopied()
        {
            // Five tables: 0 is cleared, 1 moves to 2, 3 is merged into 2 and split off, and 4
            // receives a copy.
            Floor floor = new Floor(5);
            FoodDataSet.FoodsRow noodles = floor.Dish("拉面", 25m), dumplings = floor.Dish("水饺", 30m);
            Obneza.Meal.MealBusiness business = new Obneza.Meal.MealBusiness();
            floor.Open(0, 2);
            // Clearing a table that is dining frees it at once.
            Assert.True(business.ClearATable(floor.Tables[0], EnumDiningTableStatus.Dining));
            Assert.Equal(EnumDiningTableStatus.Free, Floor.Status(floor.Tables[0]));

            Dining first = floor.Open(1, 2);
            Order(first, first.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, noodles, 1);
            first.SubmitOrderFoods();
            // Moving the session from table 1 to table 2 frees table 1 and takes the noodles
            // along.
            Assert.True(business.ChangeTable(floor.Tables[1], floor.Tables[2]));
            Assert.Equal(EnumDiningTableStatus.Free, Floor.Status(floor.Tables[1]));
            Dining moved = new Dining(floor.Tables[2]);
            Assert.Equal(new[] { "拉面" }, moved.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));
            MealKitchenDataSet.KitchenFoodsRow kitchen = new KitchenFoods().GetKitchenFoodsByArrangeTableId(moved.ArrangedTable.Id)[0];
            // The kitchen row now names the new table, and ChangeTableComment holds the old
            // table's number. The table's newest notice has the ChangedTable cause.
            Assert.Equal(moved.V_DiningTable.DiningTableNo, kitchen.DiningTableNo);
            Assert.Equal(first.V_DiningTable.DiningTableNo, kitchen.ChangeTableComment);
            Assert.Equal(EnumPrintCause.ChangedTable, Floor.Notices(floor.Tables[2]).Last().PrintCause);

            Dining second = floor.Open(3, 3);
            Order(second, second.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, dumplings, 1);
            second.SubmitOrderFoods();
            // A part payment taken by the checkout (20 voucher, 10 cash) goes over to the primary bill.
            NewCheckOut checkout = CheckOut(floor.Tables[3]);
            // A 20 voucher (method 3) is entered. The other 10 of the 30 dumplings stays on the
            // checkout's cash line, and PayPartAmount takes both as the part payment.
            checkout.CalcPayValue(checkout.PaymentMethodsDT.FindById(3), 20m);
            checkout.PayPartAmount("", Guid.Empty, Guid.Empty, "", 0, 0m, "", false);
            DiningTable tables = new DiningTable();
            // The cleared table is not dining: it is not merged.
            Assert.Contains("不是就餐台位", Assert.ThrowsAny<Exception>(() => business.CombineTables(tables.GetAV_DiningTable(floor.Tables[2]), tables.GetAV_DiningTable(floor.Tables[0]))).Message);
            // Table 3 is merged into table 2 as the primary.
            Assert.True(business.CombineTables(tables.GetAV_DiningTable(floor.Tables[2]), tables.GetAV_DiningTable(floor.Tables[3])));
            Dining merged = new Dining(floor.Tables[2]);
            // The merged session holds noodles 25 and dumplings 30, which is 55. The 30 part-paid
            // on table 3 moved over, so 25 remains.
            Assert.Equal(new[] { 30m, 25m }, new[] { merged.PaiedAmount, merged.PayAmount });
            Assert.Equal(new[] { "拉面", "水饺" }, merged.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName).OrderBy(n => n));
            // Table 3's arranged table now points at the primary bill, and table 2 lists both
            // arranged tables.
            Assert.Equal(merged.Meal_BillId, business.GetAMeal_ArrangedTable(floor.Tables[3]).BillId);
            Assert.Equal(2, business.GetMeal_ArrangedTables(floor.Tables[2]).Count);

            // Splitting table 3 back off gives it its own primary arranged table and a bill
            // different from the merged one. Each table gets back only its own dishes.
            Assert.True(business.SplitTable(tables.GetAV_DiningTable(floor.Tables[2]), tables.GetAV_DiningTable(floor.Tables[3])));
            MealBusinessDataSet.Meal_ArrangedTablesRow split = business.GetAMeal_ArrangedTable(floor.Tables[3]);
            Assert.Equal(split.Id, split.PrimaryArrangedTableId);
            Assert.NotEqual(merged.Meal_BillId, split.BillId);
            Assert.Equal(new[] { "拉面" }, new Dining(floor.Tables[2]).OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));
            Assert.Equal(new[] { "水饺" }, new Dining(floor.Tables[3]).OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));

            // The session at table 3 is copied to table 4: dining status and the same dishes,
            // under a separate bill.
            business.CopyDining(floor.Tables[3], new List<Guid> { floor.Tables[4] });
            Dining copy = new Dining(floor.Tables[4]);
            Assert.Equal(EnumDiningTableStatus.Dining, (EnumDiningTableStatus)copy.V_DiningTable.TableStatus);
            Assert.Equal(new[] { "水饺" }, copy.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName));
            Assert.NotEqual(split.BillId, copy.Meal_BillId);
        }

        [Fact]
        public void ASettledBillIsReversedAndTheReversalIsLogged()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow tea = floor.Dish("铁观音", 60m);
            Dining dining = floor.Open(0, 2);
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, tea, 1);
            dining.SubmitOrderFoods();
            Pays(dining, 1, 60m);
            // Paid in full and settled, so there is a checked-out bill to reverse. Its number is
            // kept for the reversal lookup.
            dining.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m);
            string billNo = dining.Meal_BillNo;

            Assert.True(new Obneza.Meal.MealBusiness().ReverseABill(dining.Meal_BillId, "结错账", 0m));

            // The reversal reopens the bill, returns the table to Dining and removes the bill's
            // payment lines.
            Assert.False((bool)Floor.Scalar("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", dining.Meal_BillId));
            Assert.Equal(EnumDiningTableStatus.Dining, Floor.Status(floor.Tables[0]));
            Assert.Equal(0L, (long)Floor.Scalar("select count(*) from dbo.Meal_PaymentList where BillId = '{0}'", dining.Meal_BillId));
            // The log is looked up by the bill number taken before the reversal. It records the
            // reason and the 60 that had been paid.
            MealReportsDataSet.V_ReversedBillsRow reversal = new Obneza.Meal.MealBusiness().GetReversedBills(billNo).Cast<MealReportsDataSet.V_ReversedBillsRow>().Single();
            Assert.Equal("结错账", reversal.ReverseReason);
            Assert.Equal(60m, reversal.PayAmount);
            // A fresh Dining on the reopened table shows the full 60 due again.
            Assert.Equal(60m, new Dining(floor.Tables[0]).PayAmount);
        }

        /// <summary>
        /// Gives the employee the action (created when it is not there yet), with his Comment on it.
        /// </summary>
        public static void Grant(EmployeeDataSet.EmployeesRow employee, string controlName, string comment)
        {
            Floor.Sql("insert into dbo.Actions (Id, ActionName, ControlName, OperateModule) select gen_random_uuid(), '{0}', '{0}', 'Meal' where not exists (select 1 from dbo.Actions where ControlName = '{0}')", controlName);
            // 'on conflict do nothing' lets the same grant run more than once. A comment
            // containing a single quote would break the statement, as it is spliced in as text.
            Floor.Sql("insert into dbo.EmployeeActions (EmployeeNo, ActionId, Comment) select '{0}', Id, {2} from dbo.Actions where ControlName = '{1}' on conflict do nothing",
                employee.EmployeeNo, controlName, comment == null ? "null" : "'" + comment + "'");
        }

        [Fact]
        public void BillsAndReversalsAreQueriedPointsPayDishesDepositsGoIntoBillsAndApproversHaveMonthlyLimits()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow pie = floor.Dish("榴莲酥", 30m);
            // The pie can be bought with 200 points.
            Floor.Sql("update dbo.Foods set ExchangeScores = 200 where Id = '{0}'", pie.Id);
            Dining dining = floor.Open(0, 2);
            MealBusinessDataSet.Meal_OrderFoodsRow pieRow = Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, pie, 1);
            Obneza.Meal.MealBusiness business = new Obneza.Meal.MealBusiness();

            // GetABill works with both the bill Id and the bill number, and returns the same row.
            MealReportsDataSet.V_BillsRow bill = business.GetABill(dining.Meal_BillId);
            Assert.Equal(dining.V_DiningTable.DiningTableNo, bill.DiningTableNo);
            Assert.Equal(2, bill.NumberOfPersons);
            Assert.Equal(bill.Id, business.GetABill(dining.Meal_BillNo).Id);

            string cardNo = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A points card type is inserted on every run, so several may share the name; the card
            // takes the first one found. The card holds 1000 points.
            Floor.Sql("insert into dbo.ClubCardTypes (Id, ClubCardTypeNo, ClubCardTypeName) select gen_random_uuid(), 'V2', '积分卡'");
            Floor.Sql("insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, Score) select gen_random_uuid(), '{0}', Id, 1000 from dbo.ClubCardTypes where ClubCardTypeName = '积分卡' limit 1", cardNo);
            CRMBLLDataSet.V_ClubCardsRow card = new Obneza.CRM.ClubCard().GetAClubCard(cardNo);
            // GetExchangeScores returns the pie's 200 points.
            int scores = business.GetExchangeScores(pie.Id, "0");
            Assert.Equal(200, scores);
            // Exchanging the pie takes 200 from the card, leaving 800. The session now counts the
            // pie's 30 as exchanged, so 0 is left to pay.
            business.ScoreExchangeFood(pieRow, card, dining.Meal_BillsRow, scores, dining.Meal_BillNo, HsHotelEnvironment.CurrentOperator.Id, DateTime.Now);
            Assert.Equal(800m, new Obneza.CRM.ClubCard().GetAClubCard(cardNo).Score);
            Dining exchanged = new Dining(floor.Tables[0]);
            Assert.True(exchanged.IsExchangeFood);
            Assert.Equal(30m, exchanged.ExchangeFoodAmount);
            Assert.Equal(0m, exchanged.PayAmount);
            string usedCard = null;
            // CheckATableScoreExchangeFood reports the exchange and fills usedCard by ref with the
            // card number used.
            Assert.True(business.CheckATableScoreExchangeFood(floor.Tables[0], ref usedCard));
            Assert.Equal(cardNo, usedCard);
            // Cancelling returns the 200 points, and the 30 is due again.
            business.CancelScoreExchangeFood(pieRow, dining.Meal_BillNo, HsHotelEnvironment.CurrentOperator.Id, DateTime.Now);
            Assert.Equal(1000m, new Obneza.CRM.ClubCard().GetAClubCard(cardNo).Score);
            Assert.Equal(30m, new Dining(floor.Tables[0]).PayAmount);

            // A 20 cash deposit is saved against the arranged table; UpdateMealDeposit reports one
            // row.
            MealBusinessDataSet.MealDepositDataTable deposits = new MealBusinessDataSet.MealDepositDataTable();
            MealBusinessDataSet.MealDepositRow deposit = deposits.NewMealDepositRow();
            deposit.Id = Guid.NewGuid();
            deposit.ArrangedTableId = dining.ArrangedTable.Id;
            deposit.DepositAmount = 20m;
            deposit.PaymentMethodId = (int)EnumPaymentMethods.Cash;
            deposit.DepositDatetime = DateTime.Now;
            deposits.AddMealDepositRow(deposit);
            Assert.Equal(1, business.UpdateMealDeposit(deposits));
            Assert.Equal(20m, business.QueryOrderDeposit(Guid.Empty, dining.ArrangedTable.Id)[0].DepositAmount);
            // ImportMealDeposit brings the deposit into the bill, so it counts as paid: 20 paid
            // and 30 − 20 = 10 left.
            business.ImportMealDeposit(null, dining.ArrangedTable.Id, dining.Meal_BillId);
            Assert.Equal(deposit.Id, business.QueryMealDeposit(dining.Meal_BillId)[0].Id);
            Dining paid = new Dining(floor.Tables[0]);
            Assert.Equal(20m, paid.PaiedAmount);
            Assert.Equal(10m, paid.PayAmount);

            EmployeeDataSet.EmployeesRow approver = Floor.Employee("领班");
            // The approver's monthly derate limit is 100, held as the grant's comment. A settled
            // bill already carrying an 80 derate he approved is inserted for this business date.
            Grant(approver, "MonthDerateLimit", "100");
            Floor.Sql("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, DerateApproverId, DerateValue) values (gen_random_uuid(), '{0:yyyy-MM-dd}', true, '{1}', 80)",
                MealEnvironment.BusinessDate, approver.Id);
            // 80 + 20 reaches the 100 limit exactly and is allowed. 80 + 30 goes over and is
            // refused with a message starting "超过月累计减免限额不能减免".
            Assert.True(business.EnableDerate(approver.Id, 20m));
            Assert.StartsWith("超过月累计减免限额不能减免", Assert.Throws<Exception>(() => business.EnableDerate(approver.Id, 30m)).Message);
            // Operator 001 is allowed a 100000 derate.
            Assert.True(business.EnableDerate(HsHotelEnvironment.CurrentOperator.Id, 100000m));
            // The monthly-limit report row for the approver shows his limit of 100 and the 80
            // already used.
            MealBusinessDataSet.MonthLimitRow limit = business.GetReportData(MealEnvironment.BusinessDate, approver.EmployeeNo).Cast<MealBusinessDataSet.MonthLimitRow>().Single();
            Assert.Equal(100m, limit.DerateLimit);
            Assert.Equal(80m, limit.Derated);

            // The remaining 10 is paid and the bill settled, so it can be reversed and found in
            // the unfiltered reversal list.
            Pays(paid, 1, 10m);
            paid.SubmitOrderFoods();
            paid.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m);
            business.ReverseABill(paid.Meal_BillId, "补单", 0m);
            Assert.Contains(paid.Meal_BillNo, business.GetReversedBills().Cast<MealReportsDataSet.V_ReversedBillsRow>().Select(r => r.BillNo));
        }

        [Fact]
        public void TablesAreAddedWithTheNextNumberListedByAreaAndStatusSortedAndDeleted()
        {
            Floor floor = new Floor(3);
            DiningTable tables = new DiningTable();
            // Tables come back in number order, and numbers run one after another.
            AreasManageDataSet.DiningTablesRow first = tables.GetDiningTables(floor.Area).Cast<AreasManageDataSet.DiningTablesRow>().First();
            AreasManageDataSet.DiningTablesRow second = tables.GetDiningTables(floor.Area)[1];
            Assert.Equal(int.Parse(first.DiningTableNo) + 1, int.Parse(second.DiningTableNo));
            // The view lists the area's tables in creation order when no sort order is set.
            Assert.Equal(floor.Tables, tables.GetV_DiningTables(floor.Area).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));

            floor.Open(1, 2);
            // The status listing covers every area, so it is filtered to this floor's tables. Only
            // the opened table 1 is dining.
            Assert.Equal(new[] { floor.Tables[1] }, tables.GetV_DiningTables(EnumDiningTableStatus.Dining).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id).Where(floor.Tables.Contains));
            Assert.Equal(new[] { floor.Tables[0], floor.Tables[2] }, tables.GetV_DiningTablesByArea(floor.Area, EnumDiningTableStatus.Free).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));

            // Each table gets a SortNo from 100000 down: tables 0, 1 and 2 get 100000, 99999 and
            // 99998. The listing then comes back reversed, so it sorts by SortNo ascending.
            AreasManageDataSet.Meal_DiningTableSortDataTable sort = tables.GetDiningTableSort();
            for (int i = 0; i < floor.Tables.Count; i++)
            {
                AreasManageDataSet.Meal_DiningTableSortRow row = sort.NewMeal_DiningTableSortRow();
                row.Id = Guid.NewGuid();
                row.DiningTableId = floor.Tables[i];
                row.SortNo = 100000 - i;
                sort.AddMeal_DiningTableSortRow(row);
            }
            tables.UpdateDiningTableSort(sort);
            Assert.Equal(floor.Tables.AsEnumerable().Reverse(), tables.GetV_DiningTables(floor.Area).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));
            Assert.Equal(99999, tables.GetVDiningTableSort().Cast<AreasManageDataSet.Meal_V_DiningTableSortRow>().Single(t => t.DiningTableId == floor.Tables[1]).SortNo);
            // RestoreTableSort brings back the number order.
            tables.RestoreTableSort();
            Assert.Equal(floor.Tables, tables.GetV_DiningTables(floor.Area).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));

            // A table in use cannot be deleted and the exact message says so. A free table deletes
            // with one row reported and drops out of the listing.
            Assert.Equal("台位正在使用，不能删除！", Assert.Throws<Exception>(() => tables.DeleteDiningTableById(floor.Tables[1])).Message);
            Assert.Equal(1, tables.DeleteDiningTableById(floor.Tables[2]));
            Assert.Equal(floor.Tables.Take(2), tables.GetV_DiningTables(floor.Area).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));
        }

        [Fact]
        public void TheFloorFiguresCountTheTablesByStatus()
        {
            Floor floor = new Floor(4);
            // The area is linked to the current cashier counter so the counter's listing below can
            // see its tables.
            Floor.Sql("insert into dbo.CashierCounterDiningAreas (CashierCounterId, DiningAreaId) values ('{0}', '{1}')", MealEnvironment.atCashierCounter.Id, floor.Area);
            FoodDataSet.FoodsRow tea = floor.Dish("普洱", 10m);
            // Table 0 (hall) is opened for 3 and settled; table 3 (VIP) is opened for 5 and stays
            // dining.
            Dining dining = floor.Open(0, 3);
            floor.Open(3, 5);
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, tea, 1);
            dining.SubmitOrderFoods();
            Pays(dining, 1, 10m);
            dining.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m);
            // A status-4 arranged table with an arbitrary order id makes hall table 1 reserved.
            // Table 2 stays free.
            Floor.Sql("insert into dbo.Meal_ArrangedTables (Id, DiningTableId, AssociatedOrderId, Status, BusinessDate, BusinessHourId, ArrangeDatetime, NumberOfAdults) "
                + "values (gen_random_uuid(), '{0}', gen_random_uuid(), 4, '{1:yyyy-MM-dd}', {2}, localtimestamp, 4)", floor.Tables[1], MealEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);

            // For the four tables the figures are: AllCount 4, and 1 each for the VC, used,
            // room-used, reserve and table-reserve counts. RoomsRate is 25.00, which is 1 of 4 as
            // a percentage to two places. The adults count is 5, from the VIP table only.
            Dictionary<string, string> figures = new DiningTable().RoomsStatusCount();
            Assert.Equal("4", figures["AllCount"]);
            Assert.Equal("1", figures["VCCount"]);
            Assert.Equal("1", figures["UsedCount"]);
            Assert.Equal("1", figures["RoomUsedCount"]);
            Assert.Equal("1", figures["ReserveCount"]);
            Assert.Equal("1", figures["TableReserveCount"]);
            Assert.Equal("25.00", figures["RoomsRate"]);
            Assert.Equal("5", figures["NumberOfAdults"]);
            // The counter's tables not locked, and the area's busy ones.
            Assert.Equal(4, new DiningTable().GetV_DiningTables(EnumDiningTableStatus.All, MealEnvironment.atCashierCounter).Count);
            Assert.Equal(new[] { floor.Tables[3] }, new DiningTable().GetV_DiningTables(floor.Area, EnumDiningTableStatus.Busy).Cast<MealBusinessDataSet.V_DiningTablesRow>().Select(t => t.Id));

            // DiningTablesStatusStat: one item per table kind and status (a status's second names
            // count it once), the locked status left out; each item carries the kind's table count.
            bool settled = Floor.Status(floor.Tables[0]) == EnumDiningTableStatus.Settle;
            Dictionary<string, IStatItem> stat = new DiningTablesStatusStat().Calculate(floor.Area).ToDictionary(i => i.StatItemName);
            // Two table kinds times five statuses make 10 items. Item names are the kind plus the
            // status enum name; titles are the kind plus a status name.
            Assert.Equal(2 * 5, stat.Count);
            Assert.DoesNotContain("大厅Locked", stat.Keys);
            Assert.DoesNotContain("大厅空闲", stat.Keys);
            // Hall tables are 0, 1 and 2: one reserved, one free and table 0 either free or
            // settled. StatItemsCount is the kind's table count: 3 hall tables and 1 VIP.
            Assert.Equal(settled ? 1 : 2, stat["大厅Free"].TheStatItemCount);
            Assert.Equal("大厅空闲", stat["大厅Free"].StatItemTitle);
            Assert.Equal(1, stat["大厅Reserved"].TheStatItemCount);
            Assert.Equal(0, stat["大厅Busy"].TheStatItemCount);
            Assert.Equal(settled ? 1 : 0, stat["大厅Settle"].TheStatItemCount);
            Assert.Equal(1, stat["VIP房Busy"].TheStatItemCount);
            Assert.Equal("包间就餐", stat["VIP房Busy"].StatItemTitle);
            Assert.Equal(0, stat["VIP房Free"].TheStatItemCount);
            Assert.Equal(0, stat["大厅All"].TheStatItemCount);
            Assert.Equal(3, stat["大厅Free"].StatItemsCount);
            Assert.Equal(1, stat["VIP房Reserved"].StatItemsCount);
        }

        /// <summary>
        /// Returns the contents of files in the Print folder that were not in the before snapshot.
        /// Taken with PrintFiles, it isolates what one print call wrote.
        /// </summary>
        private static string[] Printed(string[] before)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            return Directory.GetFiles(folder).Except(before).Select(File.ReadAllText).ToArray();
        }

        private static string[] PrintFiles()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            // Creates the folder if needed, so the first snapshot does not throw on a missing
            // folder.
            Directory.CreateDirectory(folder);
            return Directory.GetFiles(folder);
        }

        [Fact]
        public void TheKitchenSeesItsDishesByKitchenAndTableAndMarksThemDoneWithItsPermit()
        {
            Floor floor = new Floor(1);
            Guid kitchenSite = Guid.NewGuid();
            // Giving this floor's dish type a new department Id makes it the kitchen site. Only
            // this test's dishes are listed under it.
            Floor.Sql("update dbo.FoodTypes set DepartmentId = '{0}' where Id = '{1}'", kitchenSite, floor.Type.Id);
            FoodDataSet.FoodsRow duck = floor.Dish("樟茶鸭", 66m);
            Dining dining = floor.Open(0, 4);
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, duck, 2);
            dining.SubmitOrderFoods();
            string tableNo = dining.V_DiningTable.DiningTableNo;

            MealKitchenDataSet.V_KitchenDiningTablesRow table = new KitchenFoods().GetKitchenDiningTablesByKitchenSite(kitchenSite).Cast<MealKitchenDataSet.V_KitchenDiningTablesRow>().Single();
            Assert.Equal(tableNo, table.DiningTableNo);
            // The kitchen site lists the one table with one unfinished dish, the duck ordered
            // twice. An unknown site lists nothing.
            Assert.Equal(1, table.NotCompleteFoodsCount);
            MealKitchenDataSet.V_KitchenFoodsRow food = new KitchenFoods().GetV_KitchenFoodsByDiningTable(kitchenSite, tableNo).Cast<MealKitchenDataSet.V_KitchenFoodsRow>().Single();
            Assert.Equal("樟茶鸭", food.FoodName);
            Assert.Equal(2m, food.OrderQuantity);
            Assert.Empty(new KitchenFoods().GetV_KitchenFoodsByDiningTable(Guid.NewGuid(), tableNo));

            // The cashier is kept so the finally block can restore the current operator, a global,
            // after the test acts as the chef.
            EmployeeDataSet.EmployeesRow chef = Floor.Employee("厨师长"), cashier = HsHotelEnvironment.CurrentOperator;
            try
            {
                HsHotelEnvironment.CurrentOperator = chef;
                // Without the CheckKichenFood action, marking the dish done is refused and the
                // dish stays unfinished.
                Assert.Equal("没有划菜权限，不能划菜", Assert.Throws<Exception>(() => new KitchenFoods().CompleteKitchenFood(food.Id, chef.Id, null)).Message);
                Assert.False(new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id)[0].IsComplete);
                Grant(chef, "CheckKichenFood", null);
                // IsPrint4TransBill is a global, turned on so completing the dish prints a slip.
                // The finally block turns it off.
                MealEnvironment.IsPrint4TransBill = true;
                string[] before = PrintFiles();
                new KitchenFoods().CompleteKitchenFood(food.Id, chef.Id, null);
                MealKitchenDataSet.KitchenFoodsRow done = new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id)[0];
                Assert.True(done.IsComplete);
                Assert.Equal(chef.Id, done.Chef);
                // Exactly one new file is printed, naming the dish, the table and the slip
                // caption. The table then has no unfinished dishes.
                string slip = Printed(before).Single();
                Assert.Contains("foodname = 樟茶鸭", slip);
                Assert.Contains("tableno = " + tableNo, slip);
                Assert.Contains("captainname = 划菜单", slip);
                Assert.Equal(0, new KitchenFoods().GetKitchenDiningTablesByKitchenSite(kitchenSite)[0].NotCompleteFoodsCount);

                // CancelCompleteKitchenFood clears IsComplete again.
                new KitchenFoods().CancelCompleteKitchenFood(food.Id);
                Assert.False(new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id)[0].IsComplete);
            }
            finally
            {
                MealEnvironment.IsPrint4TransBill = false;
                HsHotelEnvironment.CurrentOperator = cashier;
            }
        }

        [Fact]
        public void DishesAreHurriedAndStartedByDishTableAndTypeWithLogsNoticesAndAdviceNotes()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow ribs = floor.Dish("排骨", 48m), tofu = floor.Dish("豆腐", 16m), cola = floor.Dish("可乐", 6m);
            Dining dining = floor.Open(0, 2);
            Guid slip = dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id;
            MealBusinessDataSet.Meal_OrderFoodsRow ribsRow = Order(dining, slip, ribs, 1);
            // Tofu and cola are ordered with the tenth argument false. Those two are the ones
            // GetServingOrderFoods lists later.
            dining.OrderAFood(slip, tofu.Id, 1, tofu.Price, 1, null, null, null, string.Empty, false, HsHotelEnvironment.CurrentOperator.Id);
            dining.OrderAFood(slip, cola.Id, 1, cola.Price, 1, null, null, null, string.Empty, false, HsHotelEnvironment.CurrentOperator.Id);
            dining.SubmitOrderFoods();
            string printer = "传菜口" + Guid.NewGuid().ToString("N").Substring(0, 4);
            // A per-test printer name keeps this test's advice notes apart from other runs. The
            // four true flags are passed as they stand.
            new OrderFoodsPrint().SetAdviceNotePrinters(floor.Tables, new[] { floor.Type.Id }, printer, true, true, true, true);
            // The notice count before hurrying is kept, so the table-wide hurry can be checked by
            // difference.
            int notices = Floor.Notices(floor.Tables[0]).Count;
            KitchenFoods kitchen = new KitchenFoods();

            // Hurrying one dish flags its kitchen row, writes one Hurry log, queues a HurryFood
            // notice and one advice note for the printer. The note reads the table number and name
            // followed by "催菜".
            kitchen.HurryAFood(ribsRow.Id, ribs.Id);
            Assert.True(new KitchenFoods().GetKitchenFoodsByArrangeTableId(dining.ArrangedTable.Id).Cast<MealKitchenDataSet.KitchenFoodsRow>().Single(k => k.FoodId == ribs.Id).IsHurried);
            Assert.Equal(1L, (long)Floor.Scalar("select count(*) from dbo.KitchenFoodsLogs where OrderFoodId = '{0}' and FoodLogsCategory = {1}", ribsRow.Id, (int)EnumFoodLogsCategory.Hurry));
            Assert.Equal(EnumPrintCause.HurryFood, Floor.Notices(floor.Tables[0]).Last().PrintCause);
            ProductionDataSet.AdviceNotePrintListRow note = new PrintConsumBills().GetNeedPrintAdviceNoteBillsByPrinterName(printer).Cast<ProductionDataSet.AdviceNotePrintListRow>().Single();
            Assert.Equal(dining.V_DiningTable.DiningTableNo + "(" + dining.V_DiningTable.DiningTableName + ")催菜", note.AdviceNoteText);

            Assert.Equal(new[] { "可乐", "豆腐" }, dining.GetServingOrderFoods().Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName).OrderBy(n => n));
            // Serving by dish type starts every dish of the type. The serving list empties, all 3
            // kitchen rows are marked serving, and a ServingFood advice note ending "启菜" is
            // queued.
            kitchen.ServingFoodsByFoodTypes(dining.ArrangedTable.Id, new List<Guid> { floor.Type.Id });
            Assert.Empty(dining.GetServingOrderFoods());
            Assert.Equal(3L, (long)Floor.Scalar("select count(*) from dbo.KitchenFoods where ArrangeTableId = '{0}' and IsServing", dining.ArrangedTable.Id));
            Assert.Equal(EnumPrintCause.ServingFood, Floor.Notices(floor.Tables[0]).Last().PrintCause);
            Assert.Contains(new PrintConsumBills().GetNeedPrintAdviceNoteBillsByPrinterName(printer).Cast<ProductionDataSet.AdviceNotePrintListRow>(),
                n => n.AdviceNoteStyle == (int)EnumAdviceNoteType.ServingFood && n.AdviceNoteText.EndsWith("启菜"));

            // Hurrying the whole table flags all 3 dishes and queues three more notices.
            kitchen.HurryFoodsByDiningTable(dining.ArrangedTable.Id, floor.Tables[0]);
            Assert.Equal(3L, (long)Floor.Scalar("select count(*) from dbo.KitchenFoods where ArrangeTableId = '{0}' and IsHurried", dining.ArrangedTable.Id));
            Assert.Equal(notices + 3, Floor.Notices(floor.Tables[0]).Count);
            Assert.Equal(new[] { "可乐", "排骨", "豆腐" }, dining.GetHurryOrderFoods().Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Select(f => f.FoodName).OrderBy(n => n));
        }

        [Fact]
        public void BillSlipsAreQueuedForTheHandheldsAndChecksPrintThroughTheDataStore()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow squid = floor.Dish("铁板鱿鱼", 42m);
            Dining dining = floor.Open(0, 2);
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, squid, 2);
            string printer = "前台" + Guid.NewGuid().ToString("N").Substring(0, 4);
            // Bill slips for this floor's tables are sent to a printer named per test, in style
            // 58消费单.
            new OrderFoodsPrint().SetConsumBillPrinters(floor.Tables, printer, "58消费单");

            // A print request from handheld P01 becomes a job row for that printer, carrying the
            // bill, the style and the handheld code.
            MealPrint.PrintBillByPDA(floor.Tables[0], dining.Meal_BillId, HsHotelEnvironment.CurrentOperator.Id, "P01");
            ProductionDataSet.PdaPrintConsumBillRow job = new PrintConsumBills().GetNeedPrintConsumBillsByPrinterName(printer).Cast<ProductionDataSet.PdaPrintConsumBillRow>().Single();
            Assert.Equal(dining.Meal_BillId, job.BillsId);
            Assert.Equal("58消费单", job.ConsumeBillStyle);
            Assert.Equal("P01", job.PdaCode);

            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "58核对单.psr"), string.Empty);
            string[] before = PrintFiles();
            // An empty layout file of that name is written first, as in the checkout test. The
            // printed check shows the title, the table, the dish and a total of 2 × 42 = 84.00.
            MealPrint.PrintConsumBill("58核对单", false, dining.Meal_BillId, "核对单", dining.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().ToList());
            string check = Printed(before).Single();
            Assert.Contains("t_2.text = 核对单", check);
            Assert.Contains("tableno.text = " + dining.V_DiningTable.DiningTableNo + "(" + dining.V_DiningTable.DiningTableName + ")", check);
            Assert.Contains("foodname = 铁板鱿鱼", check);
            Assert.Contains("合计:84.00", check);

            // The handheld's bill job fills the bill slip's store; the advice notes fill theirs.
            Sybase.DataWindow.DataStore store = new PrintConsumBillsSet().SetConsumBillPrint(job, new Sybase.DataWindow.DataStore());
            Assert.Equal("消费单", store.GetProperty("t_2.text"));
            Assert.Equal(dining.V_DiningTable.DiningTableNo + "(" + dining.V_DiningTable.DiningTableName + ")", store.GetProperty("tableno.text"));
            Assert.Equal("2", store.GetProperty("customernum.text"));
            Assert.Equal(1, store.RowCount);
            Assert.Equal("铁板鱿鱼", store.GetItemString(1, "foodname"));
            Assert.Equal("热菜", store.GetItemString(1, "foodtypename"));
            // The price column is compared with trailing zeros and the point trimmed, so 84, 84.0
            // and 84.00 all match.
            Assert.Equal("84", store.GetItemString(1, "cheep").TrimEnd('0').TrimEnd('.'));
            Assert.EndsWith("菜金合计:84.00", store.GetProperty("t_footall.text"));
            // The advice note is built in memory without being saved. The advice-note store uses
            // its style to set the title and shows its text.
            ProductionDataSet.AdviceNotePrintListDataTable notes = new ProductionDataSet.AdviceNotePrintListDataTable();
            ProductionDataSet.AdviceNotePrintListRow note = notes.NewAdviceNotePrintListRow();
            note.AdviceNoteStyle = (int)EnumAdviceNoteType.ExpediteFood;
            note.EmployeeName = "服务员";
            note.AdviceNoteText = "A01催菜";
            store = new PrintConsumBillsSet().SetAdviceNoteBillPrint(note, new Sybase.DataWindow.DataStore());
            Assert.Equal("催菜通知单", store.GetProperty("t_1.text"));
            Assert.Equal("A01催菜", store.GetItemString(1, "advicenotetext"));
        }

        [Fact]
        public void ThePrintMonitorCountsAndListsTheKitchenTasksNotReceivedAndNotPrinted()
        {
            Floor floor = new Floor(2);
            // The print server has printed everything queued before.
            Floor.Sql("update dbo.PrintTask set IsSended = true, IsComplete = true where not IsComplete");
            OrderFoodsPrint print = new OrderFoodsPrint();
            ProductionDataSet.PrintTaskDataTable tasks = new ProductionDataSet.PrintTaskDataTable();
            Guid[] ids = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            for (int i = 0; i < ids.Length; i++)
            {
                // The tasks alternate between the floor's two tables (i % 2).
                MealBusinessDataSet.V_DiningTablesRow table = new DiningTable().GetAV_DiningTable(floor.Tables[i % 2]);
                ProductionDataSet.PrintTaskRow task = tasks.NewPrintTaskRow();
                task.TaskId = ids[i];
                task.BeginTime = HsHotelEnvironment.GetServerDatetime();
                task.DiningTableId = table.Id;
                task.DiningTableNo = table.DiningTableNo;
                task.DiningTableName = table.DiningTableName;
                // The form and dish type share one random Id.
                task.OrderFormId = task.FoodtypeId = Guid.NewGuid();
                task.OrderFormType = "KitchenSwipeFood80";
                task.OrderFormFileName = "KitchenSwipeFood80.psr";
                task.FoodNames = "菜" + i;
                task.ReceivedJobPrinter = task.ExecuteJobPrinter = "热菜";
                task.PrintCause = EnumPrintCause.OrderFood.ToString();
                tasks.AddPrintTaskRow(task);
            }
            print.UpdatePrintTask(tasks);
            // Task 0 is never sent, task 1 is sent but not completed, and task 2 is sent and
            // completed. The monitor therefore counts 1 not received and 1 not printed.
            print.TaskSetSended(ids[1]);
            print.TaskSetSended(ids[2]);
            print.TaskSetComplete(ids[2], false, "");

            Assert.Equal(1, PrintObserver.NotReceivedCount);
            Assert.Equal(1, PrintObserver.NotPrintCount);
            ProductionDataSet.NotRecInfoDataTable notReceived = PrintObserver.NotReceivedInfo;
            Assert.Equal(ids[0], notReceived.Cast<ProductionDataSet.NotRecInfoRow>().Single().TaskId);
            // The unreceived task's area name is "区" plus the area's number, as the Floor
            // constructor named it.
            Assert.Equal("区" + new DiningArea().GetDiningAreas().Cast<AreasManageDataSet.DiningAreasRow>().Single(a => a.Id == floor.Area).DiningAreaNo,
                notReceived[0]["DiningAreaName"]);
            ProductionDataSet.NotPriInfoDataTable notPrinted = PrintObserver.NotPrintInfo;
            Assert.Equal("菜1", notPrinted.Cast<ProductionDataSet.NotPriInfoRow>().Single().FoodNames);
            // The unprinted task is task 1 ("菜1") and has a sent time.
            Assert.False(notPrinted[0].IsSendedTimeNull());
        }

        [Fact]
        public void OneOffDishesAreNumberedFrom99001AndLoggedForUploadWhenSoSet()
        {
            Floor floor = new Floor(1);
            TempFood temp = new TempFood();
            string no = temp.GetCurrTempFoodNo();
            string max = temp.GetMaxTempFoodNo();
            // The next one-off number is the highest so far plus one, or 99001 when there is none
            // yet.
            Assert.Equal(max == null ? "99001" : (int.Parse(max) + 1).ToString(), no);
            // IMMEDIATELY is set only around the add and reset to NONE in finally. The add
            // therefore writes the change log checked below: one Meal_BalanceUpdateLogs row with
            // ChangeType 2.
            HsHotelEnvironment.IsFoodManage = EnumFoodsManage.IMMEDIATELY;
            FoodDataSet.FoodsRow fish;
            try
            {
                fish = temp.AddATempFood(no, "时价石斑", "条", 188m, floor.Type.Id);
            }
            finally
            {
                HsHotelEnvironment.IsFoodManage = EnumFoodsManage.NONE;
            }
            FoodDataSet.FoodsRow stored = new Food().GetAFood(fish.Id);
            // The one-off dish keeps the number. Its price lands in Price5, it needs submission,
            // and the next number moves on by one.
            Assert.Equal(no, stored.FoodNo);
            Assert.Equal(188m, stored.Price5);
            Assert.True(stored.IsNeedSubmit);
            Assert.Equal(no, temp.GetMaxTempFoodNo());
            Assert.Equal((int.Parse(no) + 1).ToString(), temp.GetCurrTempFoodNo());
            Assert.Equal(1L, (long)Floor.Scalar("select count(*) from dbo.Meal_BalanceUpdateLogs where ChangeId = '{0}' and ChangeType = 2", fish.Id));

            // Ordered like any dish.
            Dining dining = floor.Open(0, 2);
            // The stored dish is ordered like any other and shows its name on the session.
            Order(dining, dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, stored, 1);
            Assert.Equal("时价石斑", dining.OrderFoods.Cast<MealBusinessDataSet.Meal_OrderFoodsRow>().Single().FoodName);
        }

        /// <summary>
        /// Adds one print-list row for the table with fixed content: 38, quantity 1, hurried and
        /// not served. Requirements are "微辣" and "不要香菜", taken from one printer and carried out by
        /// another, with cause HurryFood. Only the dish number, name and comment vary.
        /// </summary>
        private static ProductionDataSet.FoodsPrintListRow PrintLine(ProductionDataSet.FoodsPrintListDataTable list, MealBusinessDataSet.V_DiningTablesRow table,
            string foodNo, string foodName, string comment)
        {
            ProductionDataSet.FoodsPrintListRow row = list.NewFoodsPrintListRow();
            row.TaskId = Guid.NewGuid();
            row.OrderFoodId = Guid.NewGuid();
            row.FoodId = Guid.NewGuid();
            row.FoodNo = foodNo;
            row.FoodName = foodName;
            row.FoodTypeName = "热菜";
            row.Specification = "例";
            row.Price = 38m;
            row.Quantity = 1m;
            row.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;
            row.IsServing = false;
            row.IsReturnSale = false;
            row.IsHurried = true;
            row.IsServed = false;
            row.ArrangedTableId = Guid.NewGuid();
            row.DiningTableId = table.Id;
            row.DiningTableNo = table.DiningTableNo;
            row.DiningTableName = table.DiningTableName;
            row.NumberOfPerson = 4;
            row.Tastes4Table = "微辣";
            row.AvoidCertains4Table = "不要香菜";
            row.Comment4Table = string.Empty;
            row.Comment4Food = comment;
            row.ProductMethods4Food = string.Empty;
            row.OrdererName = "服务员";
            row.OrdererNo = "009";
            row.SerialNo = "0007";
            row.ReceivedJobPrinter = "凉菜";
            row.ExecuteJobPrinter = "热菜";
            row.PrintCause = EnumPrintCause.HurryFood.ToString();
            row.BeginTime = DateTime.Now;
            // The job identity is the task Id as text.
            row.JobIdentity = row.TaskId.ToString();
            row.IsTransferred = false;
            row.IsCompleted = false;
            list.AddFoodsPrintListRow(row);
            return row;
        }

        [Fact]
        public void AKitchenSlipIsFilledForItsDishesWithItsMarkRemarksAndBarcodes()
        {
            Floor floor = new Floor(2);
            MealBusinessDataSet.V_DiningTablesRow table = new DiningTable().GetAV_DiningTable(floor.Tables[0]), old = new DiningTable().GetAV_DiningTable(floor.Tables[1]);
            ProductionDataSet.FoodsPrintListDataTable list = new ProductionDataSet.FoodsPrintListDataTable();
            // The 205 dish with a comment is added first, the 105 dish second.
            PrintLine(list, table, "205", "水煮鱼", "少油");
            PrintLine(list, table, "105", "回锅肉", string.Empty);
            // The store uses the KitchenSwipeFood80 layout.
            Sybase.DataWindow.DataStore store = new Sybase.DataWindow.DataStore { DataWindowObject = "KitchenSwipeFood80" };

            // Fills the slip for printer 热菜, naming the second table as the one the dishes came
            // from, with caption 点菜单.
            PrintFoodSet.SetFoodPrint(list, store, "热菜", old.DiningTableNo, "点菜单");
            Assert.Equal("180", store.GetProperty("DataWindow.Header.Height"));
            Assert.Equal("1", store.GetProperty("orderfoodcatalog.visible"));
            Assert.Equal("共2个", store.GetProperty("foodsqty.Text"));
            Assert.Equal(2, store.RowCount);
            // The rows come out reordered, 105 before 205, so row 1 is 回锅肉 and row 2 is 水煮鱼.
            Assert.Equal(new[] { "回锅肉", "水煮鱼" }, new[] { store.GetItemString(1, "foodname"), store.GetItemString(2, "foodname") });
            Assert.Equal("1", store.GetItemString(1, "foodnum"));
            Assert.Equal("催", store.GetItemString(2, "orderfoodcatalog"));
            Assert.Equal(table.DiningTableNo + "(" + table.DiningTableName + ")", store.GetItemString(1, "tableno"));
            Assert.Equal("4人", store.GetItemString(1, "customer"));
            Assert.Equal("点菜单", store.GetItemString(1, "captainname"));
            // Because the receiving and executing printers differ, the printer column tells where
            // the dishes came from, naming the other printer and the second table's number and
            // name.
            Assert.Equal("转自凉菜从" + old.DiningTableNo + old.DiningTableName + "转来", store.GetItemString(1, "printer"));
            // The remark joins the table-wide requirements with a comma, then puts the dish's own
            // comment on a new line.
            Assert.Equal("整桌要求：微辣,不要香菜\r\n单菜要求：少油", store.GetItemString(2, "beizhu"));
            // The barcode is the table number and the dish number, joined by a dot and framed by
            // asterisks.
            Assert.Equal("*" + table.DiningTableNo + ".105*", store.GetItemString(1, "tiaoma"));
            Assert.Equal("叫", store.GetItemString(1, "wait"));
        }
    }
}
