/*
 * Exercises the meal checkout against a live database. Each test builds a table, its bill, an
 * order slip and dishes with raw SQL, opens the bill through NewCheckOut, changes prices,
 * discounts or the payment split, and checks both the amounts computed and the rows written. The
 * helpers share static state: Operator sets HsHotelEnvironment.CurrentOperator, which Open and
 * Order read for operator ids, and Checkout seeds the order kinds and builds the checkout whose
 * OrderCaptainRow Open needs. So Checkout must run before Open. Tests that flip a MealEnvironment
 * switch put it back in a finally block, because those settings are static and outlive the test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Checkout (NewCheckOut) of a table's bill: opening it, repricing and discounts, the payment
    /// split, holding, settling and reloading it. The table, its bill, slips and dishes are made
    /// here in the shape the ordering classes (Dining, NewMealBusiness) write them.
    /// </summary>
    [Collection("Database")]
    public class CheckOutTests
    {
        /// <summary>
        /// Formats with the invariant culture so decimals such as 70.40 reach the SQL text with a
        /// point. Under a culture that writes a comma, the literal would split into two values.
        /// </summary>
        private static void Sql(string format, params object[] values)
        {
            DBHelper.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, format, values));
        }

        /// <summary>
        /// Returns the first cell of the first row, or null when the query yields no rows. The
        /// callers use that null as "not found", for example to create a payment method only when
        /// it is missing.
        /// </summary>
        private static object Value(string format, params object[] values)
        {
            DataTable table = DBHelper.ExecuteQuery(string.Format(CultureInfo.InvariantCulture, format, values));
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        /// <summary>
        /// Six hex characters of a fresh Guid, appended to table, bill, food and card numbers so
        /// that repeated runs against the same database do not reuse a number.
        /// </summary>
        private static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        private static readonly Random random = new Random();

        /// <summary>
        /// A payment method's number: digits, as the settings page counts on.
        /// </summary>
        private static string MethodNo()
        {
            // Random.Next excludes its upper bound, so the result is a four-digit number from 1000
            // to 9998.
            return random.Next(1000, 9999).ToString();
        }

        /// <summary>
        /// Logs in with the fixed test account and publishes the employee as the current operator.
        /// Open, Order and the discount and derate calls read
        /// HsHotelEnvironment.CurrentOperator.Id, so this must run first.
        /// </summary>
        private static EmployeeDataSet.EmployeesRow Operator()
        {
            EmployeeDataSet.EmployeesRow employee = null;
            Assert.True(new Operator().Login("001", "123", ref employee));
            HsHotelEnvironment.CurrentOperator = employee;
            return employee;
        }

        /// <summary>
        /// A table with its open bill: one session, one slip of the ordinary order ("01").
        /// </summary>
        private class Sitting
        {
            /// <summary>
            /// Ids of the rows Open inserts: the dining table, its bill, the arranged-table session
            /// linking them, the first order slip and a dish type shared by every food of this
            /// sitting.
            /// </summary>
            public Guid Table, Bill, Arranged, Slip, FoodType;
            public string TableNo;
        }

        /// <summary>
        /// A checkout with its caches loaded and the payment methods read (as the checkout screen
        /// does), the ordinary ("01") and set-meal ("06") orders there, and no fraction dropped.
        /// </summary>
        private static NewCheckOut Checkout()
        {
            // Logs in before anything else, because Open and Order read the current operator set
            // here.
            Operator();
            // Reset on every call because the oddment test switches to Truncate. Remain keeps
            // fractions, so the other tests' totals come out exact.
            MealEnvironment.OddmentSetting = EnumOddmentSetting.Remain;
            foreach (string no in new[] { "01", "06" })
            {
                // Inserts order kinds "01" and "06" only when they are missing, so the seed is
                // idempotent across tests and runs. IniMealBusiness later exposes them as
                // OrderCaptainRow and SuitCaptainRow.
                Sql("insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName) select '{0}', '{1}', '{2}' where not exists (select 1 from dbo.CaptainsOrders where CaptainsOrderNo = '{1}')",
                    Guid.NewGuid(), no, no == "01" ? "点菜单" : "套餐单");
            }
            // The charge item numbered 'ct' is inserted once, if absent, in the same not-exists
            // form as the order kinds.
            Sql("insert into dbo.ChargeItems (Id, No, ChargeItemsName) select '{0}', 'ct', '套餐' where not exists (select 1 from dbo.ChargeItems where No = 'ct')", Guid.NewGuid());
            NewCheckOut checkout = new NewCheckOut();
            // Loads the checkout's caches, including OrderCaptainRow, which Open uses for the
            // slip's order kind.
            checkout.IniMealBusiness();
            // Loads PaymentMethodsDT, from which Method picks methods by id for CalcPayValue.
            checkout.SetPayMethods();
            return checkout;
        }

        private static Sitting Open(NewCheckOut checkout, int adults = 4)
        {
            // All five ids are new per sitting, and the table number carries a random tag, so
            // sittings from different tests never share rows.
            Sitting s = new Sitting { Table = Guid.NewGuid(), Bill = Guid.NewGuid(), Arranged = Guid.NewGuid(), Slip = Guid.NewGuid(), FoodType = Guid.NewGuid(), TableNo = "T" + Tag() };
            Guid op = HsHotelEnvironment.CurrentOperator.Id;
            Sql("insert into dbo.DiningTables (Id, DiningTableNo, DiningTableName) values ('{0}', '{1}', '{1}号桌')", s.Table, s.TableNo);
            // Business hour 1 and today's date place the bill in the current business day.
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, BusinessHourId, No, OperatorId) values ('{0}', current_date, 1, '{1}', '{2}')", s.Bill, "B" + Tag(), op);
            // The session points to itself as primary, so the table is its own main table. It is
            // seated an hour ago with Status 2 and the given adults; the settle test later expects
            // Status 1 once the table is cleared.
            Sql("insert into dbo.Meal_ArrangedTables (Id, BillId, DiningTableId, PrimaryArrangedTableId, ArrangeDatetime, NumberOfAdults, Status, BusinessDate, BusinessHourId, OperatorId) "
                + "values ('{0}', '{1}', '{2}', '{0}', localtimestamp - interval '1 hour', {3}, 2, current_date, 1, '{4}')", s.Arranged, s.Bill, s.Table, adults, op);
            // The slip is timed 50 minutes ago, after the seating and before the checkout.
            Sql("insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, No, SequenceNo, OrdererId, OperatorId, OrderDatetime) "
                + "values ('{0}', '{1}', '{2}', '1', '1', '{3}', '{3}', localtimestamp - interval '50 minutes')", s.Slip, s.Arranged, checkout.OrderCaptainRow.Id, op);
            Sql("insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName) values ('{0}', '{1}', '热菜')", s.FoodType, "R" + Tag());
            return s;
        }

        /// <summary>
        /// Price2 is written as price minus 2; the member-price case relies on it. For example, 38
        /// gives 36 and 3 gives 1.
        /// </summary>
        private static Guid Food(Sitting s, string name, decimal price)
        {
            Guid food = Guid.NewGuid();
            Sql("insert into dbo.Foods (Id, FoodNo, FoodTypeId, FoodName, Price, Price2) values ('{0}', '{1}', '{2}', '{3}', {4}, {5})", food, "F" + Tag(), s.FoodType, name, price, price - 2);
            return food;
        }

        /// <summary>
        /// A dish ordered on the slip (submitted to the kitchen unless said otherwise).
        /// </summary>
        private static Guid Order(Sitting s, Guid food, decimal price, decimal quantity, bool submitted = true, Guid? slip = null, bool suitDetail = false)
        {
            // Dues4Food and Charge4Food are both price times quantity, so each dish starts
            // undiscounted. For example, 38 × 2 gives 76 for both.
            Guid id = Guid.NewGuid();
            Guid op = HsHotelEnvironment.CurrentOperator.Id;
            // Submitted dishes get the current time as SubmitDatetime and unsubmitted ones get
            // null. The slip defaults to the sitting's ordinary slip unless another is passed.
            Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, CaptainsOrderId, FoodId, FoodTypeId, Price, Quantity, Dues4Food, Charge4Food, OrderFoodCategory, "
                + "IsSubmitted, SubmitDatetime, IsSuitDetail, OrdererId, OperatorId, OrderDatetime) values ('{0}', '{1}', '{2}', '{3}', '{4}', {5}, {6}, {7}, {7}, 1, {8}, {9}, {10}, '{11}', '{11}', localtimestamp - interval '50 minutes')",
                id, s.Arranged, slip ?? s.Slip, food, s.FoodType, price, quantity, price * quantity, submitted ? "true" : "false", submitted ? "localtimestamp" : "null",
                suitDetail ? "true" : "false", op);
            return id;
        }

        /// <summary>
        /// Opens the table's bill as the checkout screen does. Ui.Answering answers each dialog
        /// with OK and returns the texts shown, which the tests compare against the refusal
        /// messages.
        /// </summary>
        private static NewCheckOut OpenBill(Sitting s, NewCheckOut checkout, out List<string> messages)
        {
            messages = Ui.Answering(DialogResult.OK, () => checkout.IniPayInfo(s.Table, null));
            // IsCanntRun is set when opening is refused, such as for unsubmitted or empty set-meal
            // dishes. The checkout is then not prepared further.
            if (!checkout.IsCanntRun)
            {
                checkout.SetCheckOutPro();
            }
            return checkout;
        }

        private static decimal Split(NewCheckOut checkout, int methodId)
        {
            // Sums every payment line of one method, since a method may hold more than one row.
            // Method 1 is the one that absorbs the remainder in these tests.
            return checkout.PayListDT.Cast<NewMealBusinessDataSet.Meal_PaymentListRow>().Where(p => p.PaymentMethodId == methodId).Sum(p => p.PayAmount);
        }

        [Fact]
        public void OpeningABillTotalsItsDishesAndRefusesUnsubmittedDishesAndEmptySetMeals()
        {
            // A plain bill: 38 × 2 for the chicken plus 3 × 4 for the rice totals 88. The whole
            // amount lands on method 1 with no message, and the four adults from Open become the
            // people count.
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
            Order(s, Food(s, "米饭", 3m), 3m, 4);
            List<string> messages;
            OpenBill(s, checkout, out messages);
            Assert.Empty(messages);
            Assert.Equal(new[] { 88m, 88m, 88m }, new[] { checkout.VolumeOfConsumption, checkout.PayAmount, Split(checkout, 1) });
            Assert.Equal(4, checkout.BalacePeopleNum);
            Assert.Equal(2, checkout.DispayOrderFoodsDT.Count);

            // A dish not yet sent to the kitchen, when every dish must be.
            MealEnvironment.IsSaveFoodsMustSubmit = true;
            // The switch is static, so the finally block restores it even when an assertion fails,
            // keeping later tests unaffected.
            try
            {
                // A fresh checkout and sitting, so the single unsubmitted dish is the only thing
                // on the bill.
                checkout = Checkout();
                s = Open(checkout);
                Order(s, Food(s, "水煮鱼", 68m), 68m, 1, submitted: false);
                OpenBill(s, checkout, out messages);
                Assert.Equal(new[] { "必须落单所有菜例才能进行本操作" }, messages);
                Assert.True(checkout.IsCanntRun);
            }
            finally
            {
                MealEnvironment.IsSaveFoodsMustSubmit = false;
            }

            // A set meal with none of its dishes.
            checkout = Checkout();
            s = Open(checkout);
            Guid setSlip = Guid.NewGuid();
            // The set slip is inserted without a number or sequence, under SuitCaptainRow's id.
            Sql("insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, OrdererId, OperatorId, OrderDatetime) values ('{0}', '{1}', '{2}', '{3}', '{3}', localtimestamp)",
                setSlip, s.Arranged, checkout.SuitCaptainRow.Id, HsHotelEnvironment.CurrentOperator.Id);
            // The set row reuses the slip's id as its own id and as its CaptainsOrderId.
            Sql("insert into dbo.Meal_CaptainsOrders4Suits (Id, CaptainsOrderId, SuitName, Quantity, Price4Suit) values ('{0}', '{0}', '商务套餐', 1, 100)", setSlip);
            OpenBill(s, checkout, out messages);
            Assert.Equal(new[] { "商务套餐 是空套餐或者菜例全退，不能结账" }, messages);
            Assert.True(checkout.IsCanntRun);
        }

        [Fact]
        public void DiscountsClubPricesASingleDishDiscountADerateAndOddmentChangeThePayAmount()
        {
            // Starts from the same 88 bill. Each block below changes one pricing rule, and
            // PayAmount is checked after ReSetCheckOutPro recomputes.
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Guid chicken = Food(s, "宫保鸡丁", 38m), rice = Food(s, "米饭", 3m);
            Order(s, chicken, 38m, 2);
            Order(s, rice, 3m, 4);
            List<string> messages;
            OpenBill(s, checkout, out messages);
            Assert.Equal(88m, checkout.PayAmount);

            // A discount scheme an approver gives: 80 % on the dish type.
            Guid scheme = Guid.NewGuid();
            // The scheme gives 80 on the sitting's dish type, so both dishes fall under it: 88 ×
            // 0.8 = 70.40, with 17.60 taken off.
            Sql("insert into dbo.FoodDiscounts (Id, FoodDiscountNo, FoodDiscountName) values ('{0}', '{1}', '八折')", scheme, "D" + Tag());
            Sql("insert into dbo.FoodDiscountSetting (Id, FoodDiscountId, FoodTypeId, Discount) values ('{0}', '{1}', '{2}', 80)", Guid.NewGuid(), scheme, s.FoodType);
            // A whole-bill discount needs both the category and an approver set before the
            // settings are applied.
            checkout.BillRow.DiscountCategory = (byte)EnumDiscountCategory.Whole;
            checkout.DiscountApprover = HsHotelEnvironment.CurrentOperator;
            checkout.SetMealDiscontSettings(new FoodDiscount().GetAFoodDiscount(scheme).FoodDiscountSetting);
            checkout.ReSetCheckOutPro();
            Assert.Equal(70.40m, checkout.PayAmount);
            Assert.Equal(17.60m, checkout.DiscountValue);
            Assert.Equal(70.40m, Split(checkout, 1));

            // No discount again; a member card whose type gives the second price (Price2, 2 less).
            checkout.BillRow.DiscountCategory = (byte)EnumDiscountCategory.None;
            MealEnvironment.IsUseClubPrice = true;
            try
            {
                // A card of price type 1 prices at Price2: chicken 36 × 2 = 72 and rice 1 × 4 = 4,
                // giving 76. The saving is 2 × 2 + 2 × 4 = 12.
                checkout.ClubCardRow = Card(1, 0m);
                checkout.ReSetCheckOutPro();
                Assert.Equal(2m * 2 + 2m * 4, checkout.FoodClubDis);
                Assert.Equal(76m, checkout.PayAmount);
                // Both the checkout's card and the static primary card of MealPromotionClass are
                // cleared. Otherwise the card would still apply at the next recompute.
                checkout.ClubCardRow = null;
                Obneza.Meal.MealPromotionClass.PrimiryCardRow = null;
            }
            finally
            {
                MealEnvironment.IsUseClubPrice = false;
            }
            // With the card gone and club price off, the total returns to 88.
            checkout.ReSetCheckOutPro();
            Assert.Equal(88m, checkout.PayAmount);

            // Half price on the chicken alone.
            NewMealBusinessDataSet.OrderFoodsDataTable single = checkout.GetSingleDiscountFoodDt();
            NewMealBusinessDataSet.OrderFoodsRow dish = single.Cast<NewMealBusinessDataSet.OrderFoodsRow>().Single(r => r.FoodId == chicken);
            dish.IsSingleDiscount = true;
            dish.Discount = 50;
            dish.SingleDiscountApproverId = HsHotelEnvironment.CurrentOperator.Id;
            checkout.SetSingleDiscountFood();
            checkout.ReSetCheckOutPro();
            Assert.Equal(50m, checkout.PayAmount);

            // 5 waived by an approver for a reason; cash follows.
            int reason = Convert.ToInt32(Value("insert into dbo.Derations (Id, DerationNo, DerationName) select coalesce(max(Id), 0) + 1, 'J' || (coalesce(max(Id), 0) + 1), '熟客' from dbo.Derations returning Id"));
            // Derate looks the reason up in DerationDT, so the table is reloaded to include the
            // new reason.
            checkout.DerationDT = new Deration().GetDerations();
            // 5 off the 50 leaves 45, all of it on method 1.
            checkout.Derate(5m, HsHotelEnvironment.CurrentOperator.Id, reason);
            Assert.Equal(45m, checkout.PayAmount);
            Assert.Equal(45m, Split(checkout, 1));
            Assert.Equal(reason, checkout.DerateReason.Id);

            // The fraction dropped: 45.70 pays 45.
            checkout.UnDerate();
            MealEnvironment.OddmentSetting = EnumOddmentSetting.Truncate;
            try
            {
                // The update runs through Value, whose empty result is ignored. Only Price
                // changes; the reopen below must rebuild the total from it.
                Value("update dbo.Meal_OrderFoods set Price = 3.35 where FoodId = '{0}'", rice);
                // Reopening rereads the dishes. The test expects 76 + 3.35 × 4 = 89.40, truncated
                // to 89 with 0.40 as the oddment.
                checkout.IniPayInfo(s.Table, null);
                checkout.SetCheckOutPro();
                Assert.Equal(0.40m, checkout.Oddment);
                Assert.Equal(89m, checkout.PayAmount);
            }
            finally
            {
                MealEnvironment.OddmentSetting = EnumOddmentSetting.Remain;
            }
        }

        private static HotelBaseInfoDataSet.PaymentMethodsRow Method(NewCheckOut checkout, int id)
        {
            // Looks up a payment method row by id in the table loaded by SetPayMethods.
            return checkout.PaymentMethodsDT.FindById(id);
        }

        [Fact]
        public void CashAndASecondMethodSplitTheBillAndAClubCardPaysNoMoreThanItsBalance()
        {
            // CalcPayValue returns what is still unpaid after placing an amount. Cash (method 1)
            // takes whatever the other methods leave.
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
            Order(s, Food(s, "米饭", 3m), 3m, 4);
            List<string> messages;
            OpenBill(s, checkout, out messages);

            // 20 by voucher: cash takes the rest.
            Assert.Equal(0m, checkout.CalcPayValue(Method(checkout, 3), 20m));
            Assert.Equal(new[] { 68m, 20m }, new[] { Split(checkout, 1), Split(checkout, 3) });

            // A member card of 30: asked for 10, then for 80, it pays its 30 and the cash is
            // taken off; 38 stay unpaid until cash is entered again.
            checkout.ClubCardRow = Card(0, 30m);
            // The card must be registered as a paying card before method 5 can draw on it.
            Assert.True(Obneza.Meal.MealPromotionClass.AddAPayCard(checkout.ClubCardRow));
            Assert.Equal(0m, checkout.CalcPayValue(Method(checkout, 5), 10m));
            Assert.Equal(new[] { 58m, 20m, 10m }, new[] { Split(checkout, 1), Split(checkout, 3), Split(checkout, 5) });
            // Asked for 80, the card pays only its balance of 30. Cash drops to 0, leaving 88 − 20
            // − 30 = 38 unpaid, which is the return value.
            Assert.Equal(38m, checkout.CalcPayValue(Method(checkout, 5), 80m));
            Assert.Equal(new[] { 0m, 20m, 30m }, new[] { Split(checkout, 1), Split(checkout, 3), Split(checkout, 5) });
            // Entering the 38 as cash closes the gap, and the lines again sum to 88.
            Assert.Equal(0m, checkout.CalcPayValue(Method(checkout, 1), 38m));
            Assert.Equal(88m, checkout.PayListDT.Cast<NewMealBusinessDataSet.Meal_PaymentListRow>().Sum(p => p.PayAmount));
        }

        [Fact]
        public void AHeldBillComesBackWithItsSplitDiscountAndDerate()
        {
            // Builds a held state to persist: 90 off gives 88 × 0.9 = 79.20, a 4.20 derate leaves
            // 75, and 25 on method 3 leaves 50 in cash.
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
            Order(s, Food(s, "米饭", 3m), 3m, 4);
            List<string> messages;
            OpenBill(s, checkout, out messages);
            Guid scheme = Guid.NewGuid();
            Sql("insert into dbo.FoodDiscounts (Id, FoodDiscountNo, FoodDiscountName) values ('{0}', '{1}', '九折')", scheme, "D" + Tag());
            Sql("insert into dbo.FoodDiscountSetting (Id, FoodDiscountId, FoodTypeId, Discount) values ('{0}', '{1}', '{2}', 90)", Guid.NewGuid(), scheme, s.FoodType);
            checkout.BillRow.DiscountCategory = (byte)EnumDiscountCategory.Whole;
            checkout.DiscountApprover = HsHotelEnvironment.CurrentOperator;
            checkout.SetMealDiscontSettings(new FoodDiscount().GetAFoodDiscount(scheme).FoodDiscountSetting);
            checkout.ReSetCheckOutPro();
            Assert.Equal(79.20m, checkout.PayAmount);
            // Reason id 0 is passed here, unlike the discount test, which passes a reason it
            // inserted.
            checkout.Derate(4.20m, HsHotelEnvironment.CurrentOperator.Id, 0);
            checkout.CalcPayValue(Method(checkout, 3), 25m);
            Assert.Equal(new[] { 50m, 25m }, new[] { Split(checkout, 1), Split(checkout, 3) });
            // Saves the bill without settling it. A new checkout below must read everything back.
            checkout.SavePayInfo();

            // A separate checkout instance, so every asserted value comes from the database rather
            // than from memory.
            NewCheckOut again = Checkout();
            OpenBill(s, again, out messages);
            Assert.Empty(messages);
            Assert.Equal(EnumDiscountCategory.Whole, again.DiscountCategory);
            Assert.Equal(HsHotelEnvironment.CurrentOperator.Id, again.DiscountApprover.Id);
            Assert.Equal(90, again.MealFoodDiscontDT.Cast<NewMealBusinessDataSet.Meal_FoodDiscountSettingRow>().Single().Discount);
            Assert.Equal(4.20m, again.DerateValue);
            Assert.Equal(75m, again.PayAmount);
            Assert.Equal(new[] { 50m, 25m }, new[] { Split(again, 1), Split(again, 3) });

            // Settled at this station's counter (the loopback one of db/data.sql) and read again
            // for a reprint, the bill keeps its derate and leaves nothing to pay.
            MealEnvironment.atCashierCounter = null;
            Settle(again);
            Assert.Equal("01", Value("select CashierCounterNo from dbo.Meal_Bills where Id = '{0}'", s.Bill));
            NewCheckOut reprint = Checkout();
            // For a settled bill, the reprint keeps the 4.20 derate and shows nothing left to pay.
            reprint.GetPayedBillInfo(s.Bill);
            Assert.Equal(new[] { 4.20m, 0m }, new[] { reprint.DerateValue, reprint.PayAmount });
        }

        private static void Settle(NewCheckOut checkout, string roomNo = "")
        {
            // Settles with no room charge: empty room number, empty ids and zero amounts for the
            // room-charge arguments.
            checkout.PayBill(roomNo, Guid.Empty, Guid.Empty, "", 0, 0m, "", false);
        }

        private static AreasManageDataSet.CashierCountersRow Counter()
        {
            // The counter row exists only in memory in a standalone table. Setting it as
            // atCashierCounter is enough for "S1" to reach the bill.
            AreasManageDataSet.CashierCountersDataTable counters = new AreasManageDataSet.CashierCountersDataTable();
            AreasManageDataSet.CashierCountersRow counter = counters.NewCashierCountersRow();
            counter.Id = Guid.NewGuid();
            counter.CashierCounterNo = "S1";
            counter.CashierCounterName = "收银一";
            counters.AddCashierCountersRow(counter);
            return counter;
        }

        [Fact]
        public void SettlingRefusesAWrongTotalAndWritesTheBillPaymentsPointsAndKitchenNoticesAndFreesTheTable()
        {
            // The score rule is per payment method and rates only method 1 at 0.5. Points
            // therefore come from the cash part alone.
            MealEnvironment.atCashierCounter = Counter();
            Guid rule = Guid.NewGuid();
            Sql("insert into dbo.ScoreRules (Id, ScoreRuleName, IsByPaymentMethod) values ('{0}', '现金积分', true)", rule);
            Sql("insert into dbo.ScoreRuleSettings (Id, ScoreRuleId, PaymentMethodId, ScoreRate) values ('{0}', '{1}', 1, 0.5)", Guid.NewGuid(), rule);
            // Both switches are static and are reset in the finally block. The first lets the bill
            // settle with an unsubmitted dish; the second clears the table afterward.
            MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods = true;
            MealEnvironment.IsClearupTableAfterCheckout = true;
            try
            {
                NewCheckOut checkout = Checkout();
                Sitting s = Open(checkout);
                Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
                // The rice is left unsubmitted. Settling is expected to submit it, log one
                // print-info row for it and queue a kitchen notice naming it.
                Guid late = Order(s, Food(s, "米饭", 3m), 3m, 4, submitted: false);
                List<string> messages;
                OpenBill(s, checkout, out messages);
                // Asks for kitchen printing at checkout, which produces the print-info row and the
                // notice checked below.
                checkout.CheckoutWithCookRoomPrint = true;
                Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow card = Card(0, 0m, rule);
                checkout.ClubCardRow = card;
                // 8 on method 3 leaves 88 − 8 = 80 for cash.
                checkout.CalcPayValue(Method(checkout, 3), 8m);

                // Forcing cash to 79 makes the lines total 87 against 88. The settle must throw
                // and leave the bill open.
                checkout.PayListDT.Cast<NewMealBusinessDataSet.Meal_PaymentListRow>().Single(p => p.PaymentMethodId == (int)EnumPaymentMethods.Cash).PayAmount = 79m;
                Exception refused = Assert.Throws<Exception>(() => Settle(checkout));
                Assert.Equal("付款金额与结账金额不等，不能结账！", refused.Message);
                Assert.False(Convert.ToBoolean(Value("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", s.Bill)));

                // With cash back at 80 the lines total 88, and the settle goes through.
                checkout.PayListDT.Cast<NewMealBusinessDataSet.Meal_PaymentListRow>().Single(p => p.PaymentMethodId == (int)EnumPaymentMethods.Cash).PayAmount = 80m;
                Settle(checkout);
                DataRow bill = DBHelper.ExecuteQuery(string.Format("select IsCheckedOut, PayAmount, VolumeOfConsumption, ClubCardNo, CashierCounterNo from dbo.Meal_Bills where Id = '{0}'", s.Bill)).Rows[0];
                // The bill records the card and counter "S1" along with both totals.
                Assert.Equal(new object[] { true, 88m, 88m, card.ClubCardNo, "S1" }, bill.ItemArray);
                DataTable paid = DBHelper.ExecuteQuery(string.Format("select PaymentMethodId, PayAmount from dbo.Meal_PaymentList where BillId = '{0}' and IsPayed order by PaymentMethodId", s.Bill));
                Assert.Equal(new[] { "1:80.00", "3:8.00" }, paid.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]));
                // Score is 80 cash × 0.5 = 40; the 8 on method 3 earns nothing under this rule.
                Assert.Equal(40m, Convert.ToDecimal(Value("select Score from dbo.ClubCards where ClubCardNo = '{0}'", card.ClubCardNo)));
                Assert.True(Convert.ToBoolean(Value("select IsSubmitted from dbo.Meal_OrderFoods where Id = '{0}'", late)));
                Assert.Equal(1L, Value("select count(*) from dbo.Meal_FoodsPrintInfo where OrderFoodId = '{0}'", late));
                // Takes the newest unresolved notice from the last minute. It is Base64 text of a
                // BinaryFormatter-serialized FoodPrintNotice whose Ids must include the late dish.
                string notice = (string)Value("select FpMessage from dbo.Production_Messages where not IsResolved and CreateTime > localtimestamp - interval '1 minute' order by CreateTime desc");
                Assert.Contains(late, ((FoodPrintNotice)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new System.IO.MemoryStream(Convert.FromBase64String(notice)))).Ids);
                // Status moves from the 2 set in Open to 1, and the table's lock row is gone.
                Assert.Equal((short)1, Value("select Status from dbo.Meal_ArrangedTables where Id = '{0}'", s.Arranged));
                Assert.Null(Value("select TableNo from dbo.DiningLock where TableNo = '{0}'", s.TableNo));

                // Part of another bill charged to a room: its line is written and the bill, all
                // paid, then settles with nothing more to pay.
                int room = Convert.ToInt32(Value("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('{0}', '挂房账') returning Id", MethodNo()));
                checkout = Checkout();
                s = Open(checkout);
                Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
                OpenBill(s, checkout, out messages);
                // 50 of the 76 is placed on the room method; cash takes the other 26.
                checkout.CalcPayValue(Method(checkout, room), 50m);
                // PayPartAmount records the room part at once. The test expects the whole 76
                // counted as paid, nothing left, and one 50 charge row for the bill.
                checkout.PayPartAmount("8101", Guid.NewGuid(), Guid.NewGuid(), "R1", 7, 50m, "餐饮挂客房账", false);
                Assert.Equal(76m, checkout.PaiedAmount);
                Assert.Equal(0m, checkout.PayAmount);
                bool isGroup;
                string roomNo, guest;
                // The room number given to PayPartAmount is found again from the bill id alone.
                Assert.True(checkout.GetRoomChargePayment(s.Bill.ToString(), out isGroup, out roomNo, out guest));
                Assert.Equal("8101", roomNo);
                Assert.Equal(50m, Value("select Amount from dbo.Meal_HotelCharges where BillId = '{0}'", s.Bill));
                // Settling the fully paid bill adds no payment: paid lines still sum to 76.
                Settle(checkout);
                Assert.Equal(76m, Value("select sum(PayAmount) from dbo.Meal_PaymentList where BillId = '{0}' and IsPayed", s.Bill));
                Assert.True(Convert.ToBoolean(Value("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", s.Bill)));
            }
            finally
            {
                MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods = false;
                MealEnvironment.IsClearupTableAfterCheckout = false;
            }
        }

        /// <summary>
        /// A table's bill of 88 settled with a member card (20), a sign-bill (10) and cash (58).
        /// </summary>
        private static Sitting SettledBill(out Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow card)
        {
            MealEnvironment.atCashierCounter = Counter();
            // Reuses an existing sign-bill method, or inserts one when Value returns null, so
            // repeated calls keep a single method of that name.
            int sign = Convert.ToInt32(Value("select Id from dbo.PaymentMethods where PaymentMethodName = '签单'")
                ?? Value("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('{0}', '签单') returning Id", MethodNo()));
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
            Order(s, Food(s, "米饭", 3m), 3m, 4);
            List<string> messages;
            OpenBill(s, checkout, out messages);
            // A card with 30 pays 20, leaving the 10 balance that the reprint and footer tests
            // check.
            Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow payer = Card(0, 30m);
            card = payer;
            checkout.ClubCardRow = payer;
            Obneza.Meal.MealPromotionClass.AddAPayCard(payer);
            checkout.CalcPayValue(Method(checkout, 5), 20m);
            // The card's payment detail, as the card-payment dialog sets it.
            Obneza.Meal.MealPromotionClass.UseClubCardsList.Cast<PromotionDataSet.UseClubCardsRow>().Single(c => c.ClubCardNo == payer.ClubCardNo).UseBalance = 20m;
            // The sign bill takes 10, so cash is 88 − 20 − 10 = 58.
            checkout.CalcPayValue(Method(checkout, sign), 10m);
            Settle(checkout);
            return s;
        }

        [Fact]
        public void ASettledBillReloadsForReprintAndKeepsItsRemark()
        {
            Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow card;
            Sitting s = SettledBill(out card);
            NewCheckOut reprint = Checkout();
            reprint.GetPayedBillInfo(s.Bill);
            // A bill of today's business day reloads as a current bill, not a history one.
            Assert.False(reprint.IsHistoryBill);
            Assert.True(reprint.BillRow.IsCheckedOut);
            Assert.Equal(new[] { 88m, 88m, 0m }, new[] { reprint.VolumeOfConsumption, reprint.PaiedAmount, reprint.PayAmount });
            // Only methods with ids up to 5 are compared. The sign-bill method's id comes from the
            // table and is left out of this check.
            Assert.Equal(new[] { "1:58.00", "5:20.00" }, reprint.PayedListDT.Cast<NewMealBusinessDataSet.PayedListRow>().Where(p => p.PaymentMethodId <= 5)
                .Select(p => p.PaymentMethodId + ":" + p.PayAmount.ToString("0.00")));
            Assert.Equal(card.ClubCardNo, reprint.PayedListDT.Cast<NewMealBusinessDataSet.PayedListRow>().Single(p => p.PaymentMethodId == (int)EnumPaymentMethods.ClubCard).CardNo);
            Assert.Equal(2, reprint.DispayOrderFoodsDT.Count);
            // The card's stored balance is 30 − 20 = 10 after settling.
            Assert.Equal(10m, Convert.ToDecimal(Value("select Balance from dbo.ClubCards where ClubCardNo = '{0}'", card.ClubCardNo)));
            // The settlement serial number starts with "J" and today's date, and matches the one
            // stored on the bill.
            Assert.StartsWith("J" + DateTime.Today.ToString("yyyyMMdd"), reprint.BalanceSerialNo);
            Assert.Equal(Value("select BalanceSerialNo from dbo.Meal_Bills where Id = '{0}'", s.Bill), reprint.BalanceSerialNo);

            Assert.Equal(string.Empty, reprint.BillRemark);
            // Two updates in a row: the reload must show the second text, so each update replaces
            // the remark rather than appending to it.
            reprint.UpdateBillRemark(s.Bill, "发票已开");
            reprint.UpdateBillRemark(s.Bill, "发票已开，抬头东方公司");
            NewCheckOut again = Checkout();
            again.GetPayedBillInfo(s.Bill);
            Assert.Equal("发票已开，抬头东方公司", again.BillRemark);
        }

        [Fact]
        public void TheWaiterAppSettlesATableFromItsPaymentText()
        {
            // Settling needs a counter. The two wallet methods are inserted only if missing,
            // matched by name.
            MealEnvironment.atCashierCounter = Counter();
            foreach (string name in new[] { "微卡券", "微支付" })
            {
                Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) select '{0}', '{1}' where not exists (select 1 from dbo.PaymentMethods where PaymentMethodName = '{1}')", MethodNo(), name);
            }
            NewCheckOut checkout = Checkout();
            Sitting s = Open(checkout);
            Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
            Order(s, Food(s, "米饭", 3m), 3m, 4);
            // The cloud switch is static and is turned off again in the finally block.
            MealEnvironment.IsUseJKCloud = true;
            try
            {
                // The cloud class receives its own fresh payment method table, including the
                // methods just inserted.
                JKCloudClass jk = new JKCloudClass { PaymentMethodsDT = new PaymentMethod().GetPaymentMethods() };
                jk.CheckJKSettings();
                // The text is the table number followed by semicolon-separated items, each a code
                // and an amount. Here 30 + 50 = 80 falls short of 88, so the bill must stay open.
                jk.JkPayBill(s.TableNo + ";21,30;22,50");
                Assert.False(Convert.ToBoolean(Value("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", s.Bill)));
                // 30 + 58 = 88 matches the bill, and it settles. The trailing semicolon must not
                // break the parse.
                jk.JkPayBill(s.TableNo + ";21,30;22,58;");
            }
            finally
            {
                MealEnvironment.IsUseJKCloud = false;
            }
            Assert.True(Convert.ToBoolean(Value("select IsCheckedOut from dbo.Meal_Bills where Id = '{0}'", s.Bill)));
            DataTable paid = DBHelper.ExecuteQuery(string.Format("select m.PaymentMethodName, p.PayAmount from dbo.Meal_PaymentList p join dbo.PaymentMethods m on m.Id = p.PaymentMethodId "
                + "where p.BillId = '{0}' and p.IsPayed order by p.PayAmount", s.Bill));
            // Ordering by amount puts the 30 line first; each amount lands on the method the test
            // expects.
            Assert.Equal(new[] { "微卡券:30.00", "微支付:58.00" }, paid.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]));
        }

        [Fact]
        public void TheCheckoutBillFooterListsPaymentsChangeCardAndSignBillForEachPaperAndTheQRCodeReadsBack()
        {
            Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow card;
            Sitting s = SettledBill(out card);
            // Reloads the settled 88 bill so the report receives its paid lines, dishes and
            // payment methods.
            NewCheckOut reprint = Checkout();
            reprint.GetPayedBillInfo(s.Bill);
            Dictionary<string, string> payments = new Dictionary<string, string>();
            // The same data goes through three paper-width templates. Only the line breaks in the
            // footer texts are expected to differ.
            foreach (string paper in new[] { "结账单58.grf", "结账单76.grf", "结账单120.grf" })
            {
                // Tendered 100 against 58 cash gives the 42 change shown in the cash footer.
                GrReport4CheckOut report = new GrReport4CheckOut
                {
                    PaymentMethodsTable = reprint.PaymentMethodsDT, DTTemporaryPayList = reprint.PayedListDT, OrderFoodDT = reprint.DispayOrderFoodsDT,
                    UseClubCardsList = Obneza.Meal.MealPromotionClass.UseClubCardsList, IsPayOk = true, PrintType = "Pay", ReportLocalName = paper,
                    BillNo = reprint.BillRow.No, BillId = s.Bill, Total = 88m, FoodDues = 0m, Receipts = 88m, FoodCharge = 100m, ZeroMoney = 42m,
                    SignBillCustomer = "东方公司", SignBillPerson = "李四"
                };
                // Printing without a dialog fills the report's parameters, which are then read
                // back by name.
                report.Report.LoadFromFile(paper);
                report.Report.Print(false);
                payments[paper] = report.Report.ParameterByName("付款明细").AsString;
                Assert.Equal("收款:100.00  找零:42.00", report.Report.ParameterByName("现金找零").AsString);
                Assert.Equal("卡号:" + card.ClubCardNo + " 余额:10.00\r\n积分:0.00", report.Report.ParameterByName("会员卡信息").AsString);
                // The narrowest two papers break the sign-bill line; the widest keeps it on one
                // line.
                Assert.Equal(paper == "结账单120.grf" ? "签单客户:东方公司 签单人:__________" : "签单客户:东方公司 \r\n签单人:__________",
                    report.Report.ParameterByName("签单消费").AsString);
            }
            // On the narrow papers the payment detail wraps after two entries; on the 120 paper
            // all three stay on one line.
            Assert.Equal("现金:58.00  会员卡:20.00\r\n签单:10.00  ", payments["结账单58.grf"]);
            Assert.Equal(payments["结账单58.grf"], payments["结账单76.grf"]);
            Assert.Equal("现金:58.00  会员卡:20.00  签单:10.00  ", payments["结账单120.grf"]);

            // The QR text is built from the bill id. Reading the generated image back with ZXing
            // must give the same string.
            GrReport4CheckOut qr = new GrReport4CheckOut { AlipayString = "https://qr.alipay.example/bax0" + s.Bill.ToString("N") };
            qr.CreateAlipayCode();
            ZXing.Result read = new ZXing.BarcodeReader().Decode(qr.AlipayCode);
            Assert.Equal(qr.AlipayString, read.Text);
        }

        [Fact]
        public void AWalletPaymentWaitsForTheBuyerUntilTheGatewayHasItPaid()
        {
            // The payment gateway address points under the cloud URL served by the server of
            // MemberCloudTests. The original address and merchant id are saved first and restored
            // in the finally block.
            Stubs.StandInServer server = MemberCloudTests.Server;
            string address = HsHotelEnvironment.ZHFBServerAddress, merchant = HsHotelEnvironment.ZHFBCustomers;
            HsHotelEnvironment.ZHFBServerAddress = new Uri(new Uri(MealEnvironment.WeixinCloudUrl), "zhfb/").ToString();
            HsHotelEnvironment.ZHFBCustomers = "2088000000000001";
            try
            {
                // Both card-swipe wallet methods are created only if missing, matched by name.
                foreach (string name in new[] { "微信刷卡", "支付宝刷卡" })
                {
                    Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) select '{0}', '{1}' where not exists (select 1 from dbo.PaymentMethods where PaymentMethodName = '{1}')", MethodNo(), name);
                }
                NewCheckOut checkout = Checkout();
                Sitting s = Open(checkout);
                Order(s, Food(s, "宫保鸡丁", 38m), 38m, 2);
                List<string> messages;
                OpenBill(s, checkout, out messages);

                string no;
                // A swipe of 30 with the buyer's code returns 1 and the order number that
                // identifies its log row.
                Assert.Equal(1, checkout.MobileCardPay("微信刷卡", 30m, "134567890123456789", out no));
                NewMealBusinessDataSet.Meal_AliPayLogsRow payment = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AliPayLogsTableAdapter().GetDataByBillNo(no)[0];
                string text;
                // Before the gateway has the order paid, the status check returns 0 with a waiting
                // text.
                Assert.Equal(0, checkout.CheckMobilePaymentStatus(payment, out text));
                Assert.Equal("交易创建,等待顾客付款", text);
                // PaidBills belongs to the server object and is written under a lock on it, so the
                // write cannot overlap other code that locks it.
                lock (server)
                {
                    server.PaidBills[no] = 30m;
                }
                // Once paid, the check returns 100. The log row stores that status and the 30
                // received.
                Assert.Equal(100, checkout.CheckMobilePaymentStatus(payment, out text));
                Assert.Equal("交易支付成功", text);
                Assert.Equal(new object[] { 100, 30m }, DBHelper.ExecuteQuery(string.Format("select Status, ReceiptAmount from dbo.Meal_AliPayLogs where BillNo = '{0}'", no)).Rows[0].ItemArray);

                // A QR order: the text of its code comes from the gateway.
                Assert.StartsWith("https://qr.alipay.example/", checkout.CreatAliPayInfo("支付宝", 46m));
            }
            finally
            {
                HsHotelEnvironment.ZHFBServerAddress = address;
                HsHotelEnvironment.ZHFBCustomers = merchant;
            }
        }

        /// <summary>
        /// A member card with that balance, of a new type giving the price of that type
        /// (CommonEnumerator.PriceType: 1 is the dish's Price2).
        /// </summary>
        private static Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow Card(int priceType, decimal balance, Guid? scoreRule = null)
        {
            // Each card gets its own new type, so its price type and score rule affect only this
            // card. The card stays valid for a year and is read back through the CRM lookup by
            // number.
            Guid type = Guid.NewGuid();
            string no = "C" + Tag();
            // A null score rule is written as SQL null; otherwise the Guid is quoted.
            Sql("insert into dbo.ClubCardTypes (Id, ClubCardTypeNo, ClubCardTypeName, MealClubPriceType, ScoreRuleId) values ('{0}', '{1}', '金卡{1}', {2}, {3})",
                type, no, priceType, scoreRule == null ? "null" : "'" + scoreRule + "'");
            Sql("insert into dbo.ClubCards (Id, ClubCardNo, ClubCardTypeId, Balance, ValidDate) values ('{0}', '{1}', '{2}', {3}, localtimestamp + interval '1 year')", Guid.NewGuid(), no, type, balance);
            return new Obneza.CRM.ClubCard().GetAClubCardFromCenter(no);
        }
    }
}
