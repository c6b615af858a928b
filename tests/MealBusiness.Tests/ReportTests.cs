/*
 * Checks the meal module's reports and printed slips against rows written straight into a
 * PostgreSQL database: the day's business summary, deposit, set-meal and takeaway slips, shift,
 * payment and deposit reports, card and payment vouchers, the kitchen's set-meal list and the
 * reversal history window. Small helpers insert bills, tables, slips, dishes and payments through
 * formatted SQL. Printed captures the one file each print leaves in the Print folder beside the
 * test binaries and checks its lines. The tests share the database and that folder, so they sit in
 * one xUnit collection, and a random tag keeps each run's bill numbers apart.
 */
using System;
using System.IO;
using System.Linq;
using grproLib;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, which Printed depends on: two prints
    /// at once would leave two new files in the folder.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// Arguments are placed into the text by string.Format, so a literal brace in the SQL must
        /// be doubled and a quoted value must hold no single quote.
        /// </summary>
        private static void Sql(string format, params object[] args)
        {
            DBHelper.ExecuteNonQuery(string.Format(format, args));
        }

        /// <summary>
        /// A bill with its totals; each table is its guests and its slips (return slip or not,
        /// then the dishes' amounts, a consignment dish marked "C").
        /// </summary>
        private static Guid Bill(DateTime day, bool settled, string totals, params int[] guestsPerTable)
        {
            Guid id = Guid.NewGuid();
            // The totals string fills VolumeOfConsumption through Oddment in column order, e.g.
            // "300, 1, 20, 15, 10, 0.5" gives consumption 300, category 1, discount 20, gratis 15,
            // derate 10, oddment 0.5; settled formats as True or False, which PostgreSQL reads as
            // a boolean.
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, VolumeOfConsumption, DiscountCategory, DiscountValue, GratisValue, DerateValue, Oddment) "
                + "values ('{0}', '{1:yyyy-MM-dd}', {2}, {3})", id, day, settled, totals);
            // One arranged table per number given, with that many adults; with no numbers the bill
            // has no table and Dish's slip insert then adds no row.
            foreach (int guests in guestsPerTable)
            {
                Sql("insert into dbo.Meal_ArrangedTables (Id, BillId, NumberOfAdults) values ('{0}', '{1}', {2})", Guid.NewGuid(), id, guests);
            }
            return id;
        }

        /// <summary>
        /// Adds one slip of the given type holding one dish of quantity 1 and amount dues; the food
        /// id is new on each call.
        /// </summary>
        private static void Dish(Guid billId, Guid slipType, string dues, bool consignment)
        {
            Guid order = Guid.NewGuid();
            // limit 1 with no ordering lets the database pick which of the bill's tables takes the
            // slip; the summary sums below do not depend on which.
            Sql("insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, OrderDatetime) "
                + "select '{0}', Id, '{1}', localtimestamp from dbo.Meal_ArrangedTables where BillId = '{2}' limit 1", order, slipType, billId);
            Sql("insert into dbo.Meal_OrderFoods (Id, CaptainsOrderId, FoodId, Quantity, Dues4Food, IsConsignment) values ('{0}', '{1}', '{2}', 1, {3}, {4})",
                Guid.NewGuid(), order, Guid.NewGuid(), dues, consignment);
        }

        private static void Pay(Guid billId, string method, string amount)
        {
            // The method is found by name: an unknown name inserts no payment, and two methods
            // with that name would insert two.
            Sql("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, {1} from dbo.PaymentMethods where PaymentMethodName = '{2}'", billId, amount, method);
        }

        [Fact]
        public void DaySummaryCountsTheBillsSettledThatDay()
        {
            DateTime day = new DateTime(2031, 5, 17);
            Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('R1', '报表现金'), ('R2', '报表微信')");
            Guid normal = Guid.NewGuid(), returns = Guid.NewGuid();
            // IsReturnSales marks the second type as the return slip, whose dishes the summary
            // reports as SumReturn.
            Sql("insert into dbo.CaptainsOrders (Id, CaptainsOrderNo, CaptainsOrderName, IsReturnSales) values ('{0}', 'R1', '报表点菜单', false), ('{1}', 'R2', '报表退菜单', true)", normal, returns);

            // 300 with a member-card discount of 20, gifts 15, derate 10, oddment 0.5; two tables.
            Guid first = Bill(day, true, "300, 1, 20, 15, 10, 0.5", 3, 2);
            // 200 + 54.5 = 254.5, which is 300 less the discount 20, gifts 15, derate 10 and
            // oddment 0.5.
            Pay(first, "报表现金", "200");
            Pay(first, "报表微信", "54.5");
            // The consignment dish of 30 is what GoodsSum reports.
            Dish(first, normal, "30", true);
            // 100 with an approved discount of 5; one table, a dish of 18 returned.
            Guid second = Bill(day, true, "100, 4, 5, 0, 0, 0", 3);
            // 95 = 100 less the discount 5.
            Pay(second, "报表现金", "95");
            // The amount is stored negative on the return slip, yet SumReturn is expected as 18.
            Dish(second, returns, "-18", false);
            // Not settled, and settled the next day: neither counts.
            Pay(Bill(day, false, "1000, 0, 0, 0, 0, 0", 9), "报表现金", "1000");
            Pay(Bill(day.AddDays(1), true, "500, 0, 0, 0, 0, 0", 9), "报表微信", "500");

            MealBuesinessSendMessage summary = new MealBuesinessSendMessage();
            try
            {
                // The assertions come after finally, so the slip types are removed even when the
                // summary throws.
                summary.GetMealBuessiness(day);
            }
            finally
            {
                // The slip types are the floor tests' list too.
                Sql("delete from dbo.CaptainsOrders where Id in ('{0}', '{1}')", normal, returns);
            }

            // 300 + 100 from the two bills settled that day; the unsettled 1000 and the next day's
            // 500 are left out.
            Assert.Equal(400m, summary.ChargeAmount);
            // 3 + 2 guests at the first bill's tables and 3 at the second's.
            Assert.Equal(8m, summary.GuestCount);
            // 400 consumption over 8 guests.
            Assert.Equal(50m, summary.PerCharge);
            Assert.Equal(10m, summary.DerateCount);
            // 20 + 5, the member-card and approved discounts together.
            Assert.Equal(25m, summary.DiscountCount);
            Assert.Equal(15m, summary.SumGratis);
            Assert.Equal(0.5m, summary.SumOddment);
            // Cash is 200 + 95 = 295; each method's total follows its name with two decimals.
            Assert.Equal(new[] { "报表现金295.00", "报表微信54.50" }, summary.PayList);
            // 295 + 54.5; the 1000 and 500 payments are not counted.
            Assert.Equal(349.5m, summary.PayAmount);
            // Two tables from the first bill, one from the second.
            Assert.Equal(3m, summary.TableCount);
            Assert.Equal(18m, summary.SumReturn);
            Assert.Equal(30m, summary.GoodsSum);
        }

        /// <summary>
        /// What the report stand-in prints for the slip, which must hold each of the lines.
        /// </summary>
        private static string Printed(GridppReport report, params string[] lines)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            Directory.CreateDirectory(folder);
            // Listing the folder before printing lets the new file be told apart from earlier
            // ones.
            string[] before = Directory.GetFiles(folder);
            report.Print(false);
            // Single fails the test when the print writes no file or more than one.
            string text = File.ReadAllText(Directory.GetFiles(folder).Except(before).Single());
            // Each expected line only has to occur somewhere in the text.
            Assert.All(lines, line => Assert.Contains(line, text));
            return text;
        }

        [Fact]
        public void DepositSetMealAndTakeawaySlipsPrintTheLinesOfTheirOrders()
        {
            Floor floor = new Floor(1);
            MealBusinessLocalRL slips = new MealBusinessLocalRL();
            // Eight characters of a new Guid make the bill numbers of this run distinct.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

            // Deposited goods: a line still stored and one taken back in full; a bill of goods taken back.
            Guid stored = Guid.NewGuid(), back = Guid.NewGuid();
            Sql("insert into dbo.Meal_RegisterBill (Id, No, CustomerName, BoxNo, RegisterDate, IsReturn) values ('{0}', 'C{1}', '王先生', 'A08', localtimestamp, false), "
                + "('{2}', 'B{1}', '王先生', 'A09', localtimestamp, true)", stored, tag, back);
            // 白酒 has nothing remaining, while 红酒 still has 2 and 啤酒 4 of 6.
            Sql("insert into dbo.Meal_RegisterBillDetails (Id, BillId, GoodsNo, GoodsName, Amount, RemainAmount) values (gen_random_uuid(), '{0}', '1', '红酒', 2, 2), "
                + "(gen_random_uuid(), '{0}', '2', '白酒', 1, 0), (gen_random_uuid(), '{1}', '3', '啤酒', 6, 4)", stored, back);
            // Only one detail line is printed, and the fully taken-back 白酒 is absent.
            Assert.DoesNotContain("白酒", Printed(slips.GetRegisterGoods("寄存单.grf", stored), "明细 1 行", "  2.00 | A08 |  | 王先生 |  |  |  |  | 红酒 | C" + tag));
            // The taken-back slip prints the Amount 6, not the RemainAmount 4.
            Printed(slips.GetBackRegisterGoods("取回单.grf", back), "明细 1 行", "  6.00 | A09 |  | 王先生 |  |  |  |  | 啤酒 | B" + tag);

            // The set meal's dishes on the slip, in the set's order; the slip's other dish is left out.
            FoodDataSet.FoodsRow soup = floor.Dish("例汤", 9m), rice = floor.Dish("米饭", 2m), duck = floor.Dish("烤鸭", 88m);
            Guid slip = Guid.NewGuid();
            // Rice is SequenceNo 2, soup 1, and the duck is not a set detail.
            Sql("insert into dbo.Meal_OrderFoods (Id, CaptainsOrderId, FoodId, IsSuitDetail, SequenceNo) values (gen_random_uuid(), '{0}', '{1}', true, 2), "
                + "(gen_random_uuid(), '{0}', '{2}', true, 1), (gen_random_uuid(), '{0}', '{3}', false, 0)", slip, rice.Id, soup.Id, duck.Id);
            // Expected: soup then rice, ordered by SequenceNo, and no duck line.
            Printed(slips.GetSuit("套餐58.grf", slip, "4", "A01", "桌A01", "2", "88.00", "22.00", "商务套餐"), "参数 套餐名称: 商务套餐", "明细 2 行: 菜例名",
                "例汤 | " + slip + " | 1 | 热菜 | " + soup.FoodNo + "\n    米饭 | " + slip + " | 2 | 热菜 | " + rice.FoodNo);

            // A platform order: two dishes, an activity and the delivery fee, paid by WeChat and points.
            MKTakeAwayDataSet.Meal_MKTakeAwayOrderDataTable orders = new MKTakeAwayDataSet.Meal_MKTakeAwayOrderDataTable();
            // The order row exists only in memory and is passed to the slip methods; its dishes,
            // extras and payments are stored in the database under its Id.
            MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow order = orders.NewMeal_MKTakeAwayOrderRow();
            order.Id = Guid.NewGuid();
            order.MKDisheDetailsId = Guid.NewGuid();
            order.BillId = "MK" + tag;
            order.CreateTime = order.PayTime = new DateTime(2032, 3, 3, 11, 30, 0);
            // With this delivery time the slip is expected to show 立即配送 as the wished time.
            order.DeliveryTime = new DateTime(1977, 10, 19);
            order.daySeq = "12";
            order.Name = "赵女士";
            order.Phone = order.MemberPhone = "13800001111";
            order.Address = "人民路1号";
            order.Remark = "少辣";
            // Uses the floor's first table so the mobile bill prints a table number that exists.
            order.DiningTableNo = (string)Floor.Scalar("select DiningTableNo from dbo.DiningTables where Id = '{0}'", floor.Tables[0]);
            order.PeopleNumber = 2;
            order.OrderTotalAmount = 58m;
            order.DiscountPrice = 5m;
            order.PackAmount = 1m;
            order.DeliveryAmount = 4m;
            order.RealPrice = 58m;
            orders.AddMeal_MKTakeAwayOrderRow(order);
            Sql("insert into dbo.Meal_MKBillDish (Id, MKTakeAwayOrderId, Comment, Specification, Amount, Price, Custprice) values (gen_random_uuid(), '{0}', '水饺', '大份', 2, 25, 25), "
                + "(gen_random_uuid(), '{0}', '可乐', '', 1, 3, 3)", order.Id);
            Sql("insert into dbo.Meal_PlatTakeAwayextras (MKTakeAwayOrderId, Name, Quantity, Price) values ('{0}', '满减', 1, -5), ('{0}', '配送费', 1, 4)", order.Id);
            // These stored payment lines are what GetMobileOrderPayList reads, since it receives
            // only the order.
            Sql("insert into dbo.Meal_MobileOrederPayList (uuid, MKTakeAwayOrderId, paytype, paidcost, orgdiscount, buyerpay, usedscore) values ('W{1}', '{0}', 'WECHAT', 50, 3, 50, 0), "
                + "('S{1}', '{0}', 'SCORE', 0, 2, 0, 100)", order.Id, tag);
            // GetMobileOrderFoodBill takes its payments from this in-memory table, filled with the
            // same figures as the stored lines, including 100 points used.
            MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable paid = new MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable();
            paid.AddMeal_MobileOrederPayListRow("W" + tag, "WECHAT", DateTime.Now, 50m, 3m, 50m, 0m, "", "", 0m, 0m, "");
            paid.AddMeal_MobileOrederPayListRow("S" + tag, "SCORE", DateTime.Now, 0m, 2m, 0m, 0m, "", "", 0m, 100m, "");
            // A non-empty specification is joined to the dish name by a hyphen and the amount is 2
            // × 25 = 50; of the two extras only 满减 is listed.
            Printed(slips.GetPlatTakeAwayBill("外卖单58.grf", "美团外卖", order), "参数 单号: #12", "参数 希望送到时间: 立即配送", "参数 订单详情: 订单总额:58.00 优惠:5.00",
                "明细 2 行: foodname | 数量 | 金额\n    水饺-大份 | 2.00 | 50.0000\n    可乐 | 1.00 | 3.0000", "明细 1 行: name | quantity | price\n    满减 | 1 | -5.00");
            // 微信付款 53.00 is the WeChat line's paidcost 50 plus orgdiscount 3; 积分抵扣 2.00 is the
            // points line's orgdiscount.
            Printed(slips.GetMobileOrderFoodBill("手机点菜结账单58.grf", "结账单", order, paid), "参数 台号: " + order.DiningTableNo, "参数 付款明细: 微信付款：53.00\n    积分抵扣：2.00",
                "顾客实付:55.00", "明细 2 行", "  水饺 | 大份 | 2.00 | 25.00", "  可乐 |  | 1.00 | 3.00");
            // After each label come paidcost, buyerpay and orgdiscount; the 100 points deduct
            // 2.00.
            Printed(slips.GetMobileOrderPayList("手机点菜支付明细58.grf", "支付明细", order), "明细 2 行", "会员积分：使用100.00积分，抵扣2.00 | 0.00 | 0.00 | 2.00",
                "微信支付：53.00 | 50.00 | 50.00 | 3.00");
        }

        [Fact]
        public void ShiftPaymentAndDepositReportsListTheBillsAndDepositsOfThePeriod()
        {
            Floor floor = new Floor(1);
            MealBusinessLocalRL slips = new MealBusinessLocalRL();
            // The current operator is the shift's employee and the bills' operator.
            Guid cashier = HsHotelEnvironment.CurrentOperator.Id, shift = Guid.NewGuid();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The shift runs 08:00 to 20:00 on 2032-03-03, and its BYMoney 200 prints as 200.00.
            Sql("insert into dbo.Meal_WorkShift (Id, EmployeeId, ComputerIp, HotelBuessDate, BusinessHourNo, WorkBeginTime, WorkEndTime, BYMoney, IsWorkShift) "
                + "values ('{0}', '{1}', '10.6.6.6', '2032-03-03', '01', '2032-03-03 08:00', '2032-03-03 20:00', 200, true)", shift, cashier);
            // Two bills settled in the shift (the first at the floor's table), one the next morning.
            Guid[] bills = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            // A is 160 with a discount of 10 at 12:00, B is 30 at 13:00, and C is 70 at 09:00 the
            // next day.
            Sql("insert into dbo.Meal_Bills (Id, No, BusinessDate, IsCheckedOut, PayDatetime, BusinessHourId, OperatorId, VolumeOfConsumption, DiscountValue) values "
                + "('{0}', 'A{3}', '2032-03-03', true, '2032-03-03 12:00', 1, '{4}', 160, 10), ('{1}', 'B{3}', '2032-03-03', true, '2032-03-03 13:00', 1, '{4}', 30, 0), "
                + "('{2}', 'C{3}', '2032-03-04', true, '2032-03-04 09:00', 1, '{4}', 70, 0)", bills[0], bills[1], bills[2], tag, cashier);
            Sql("insert into dbo.Meal_ArrangedTables (Id, BillId, DiningTableId) values (gen_random_uuid(), '{0}', '{1}')", bills[0], floor.Tables[0]);
            // A pays 100 by method 1 and 50 by method 5, B pays 30 and C 70, both by method 1.
            Sql("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount, IsPayed) values ('{0}', 1, 100, true), ('{0}', 5, 50, true), ('{1}', 1, 30, true), ('{2}', 1, 70, true)",
                bills[0], bills[1], bills[2]);

            // The date range finds the one shift of the day.
            Printed(slips.GetWorkShiftReport("交班表.grf", new DateTime(2032, 3, 3), new DateTime(2032, 3, 3)), "明细 1 行",
                shift + " | 2032-03-03 00:00:00 | 2032-03-03 08:00:00 | 01 | 2032-03-03 20:00:00 | " + cashier + " |  |  | 全天 | 001 | 系统管理员 | 200.00");
            // The shift's view row supplies the period and details for the shift slip.
            MealWorkShiftDataSet.Meal_V_WorkShiftRow row = new WorkShiftMeal().GetVWorkShiftById(shift)[0];
            // Method 1 totals 100 + 30 = 130 and method 5 gives 50; C lies outside 08:00 to 20:00,
            // so 2 bills, consumption 160 + 30 = 190 and discount 10.
            Printed(slips.GetWorkShiftReport("交班单58.grf", shift, row.WorkBeginTime, row.WorkEndTime, "", "01", "", row), "参数 营业日期: 日  期:2032-03-03",
                "明细 2 行: paymentmethodno | paymentmethodname | payamount\n    91 | 现金 | 130.00\n    95 | 会员卡 | 50.00",
                "账单数 | 2\n    消费总额 | 190.00\n    折扣 | 10.00");

            // The payments of the bills at the table.
            string tableNo = (string)Floor.Scalar("select DiningTableNo from dbo.DiningTables where Id = '{0}'", floor.Tables[0]);
            // Filtered by table number: only A has a table there, so its two payments are listed
            // and B's is not.
            Printed(slips.GetBillPaymentList("付款统计.grf", new DateTime(2032, 3, 3), new DateTime(2032, 3, 3), "", "", "", "", "", "", "", "", tableNo), "明细 2 行",
                "  A" + tag + " | 2032-03-03 00:00:00 | " + tableNo + " | 全天 | 会员卡 | 50.00", "  A" + tag + " | 2032-03-03 00:00:00 | " + tableNo + " | 全天 | 现金 | 100.00");

            // A reservation's deposit, taken two days before the guests come.
            Guid reservation = Guid.NewGuid();
            // Reserved on 3 March at 10:00 for guests arriving on 5 March at 18:00.
            Sql("insert into dbo.ReservedOrders (Id, CustomerId, CustomerName, Telephone, Status, BusinessDate, BusinessHourId, ArriveDatetime, ResvervedDatetime, OperatorId) "
                + "values ('{0}', gen_random_uuid(), '李女士', '13900002222', 1, '2032-03-05', 1, '2032-03-05 18:00', '2032-03-03 10:00', '{1}')", reservation, cashier);
            Sql("insert into dbo.MealDeposit (Id, ReservedOrderId, DepositAmount, PaymentMethodId, OperatorId, DepositDatetime) values (gen_random_uuid(), '{0}', 500, 1, '{1}', '2032-03-03 10:05')",
                reservation, cashier);
            // The deposit range covers 3 March and the arrival range 5 March; "%" goes to each of
            // the four text filters.
            Printed(slips.GetReserveDepositManage("预订金查询.grf", new DateTime(2032, 3, 3), new DateTime(2032, 3, 3, 23, 59, 59), new DateTime(2032, 3, 5),
                new DateTime(2032, 3, 5, 23, 59, 59), "%", "%", "%", "%"), "明细 1 行", " | 李女士 |  | 13900002222 | 2032-03-05 18:00:00 | ", " | 2032-03-03 10:05:00 | 500.00 | 现金 | ");
        }

        [Fact]
        public void VouchersPrintTheirPaymentsCardsAndDeposits()
        {
            new Floor(0); // operator 001 logged in
            MealBusinessLocalRL slips = new MealBusinessLocalRL();
            // The fifth amount, 5, prints as the Alipay discount; the WeChat-discount and points
            // boxes are hidden on this voucher.
            Printed(slips.GetWXCardReport("微信支付单58.grf", "支付宝刷卡支付凭证", "支付宝", "ZF0001", "", "01", "桌01", 88m, 80m, 3m, 0m, 5m, 0m, "张三"), "参数 收银员: 张三",
                "参数 就餐台位: 就餐台位:桌01", "参数 支付宝优惠: 5.00", "参数 金额: 88.00", "隐藏: MemoBox微信优惠, MemoBox积分支付");
            // A saveMoney operation titles the slip 好会员充值单, and the WeChat line of 0.00 is left
            // out of 收款金额, each other line printed as name, space, amount and newline.
            Printed(slips.GetSaleCardBill("好会员储值售卡58.grf", new RequestWeChatClubCard { operateType = "saveMoney", clubCardNo = "8001", clubCardStatus = "正常", mobileNo = "13700003333",
                totalAmount = "500", giftAmount = "50", balance = "550", payMentMethod = new[] { new PaymentMethodList { payMentName = "现金", payAmount = "300" },
                new PaymentMethodList { payMentName = "微信", payAmount = "0.00" }, new PaymentMethodList { payMentName = "支付宝", payAmount = "200" } } }),
                "参数 标题: 好会员充值单", "参数 卡号: 8001[正常]", "参数 收款金额: 现金 300\n    支付宝 200\n");
            // The note is built from the abolished card, transferred amount, activated and
            // retained card and the activated balance.
            Printed(slips.GetActivateCardBill("好会员开卡单58.grf", new RequestActivateClubCard { activateCardNo = "8002", activateBalance = "120", abolishCardNo = "8001", transferAmount = "100", retainCardNo = "8002" }),
                "参数 备注: 8001卡余额100,余额转入8002卡，8001卡余额清零并作废保留8002卡，卡内余额：120");
            // The request sets no balance, and 储值余额 prints as 0.00.
            Printed(slips.GetPrepaidConsume("好会员扣款单58.grf", new RequestPrepaidConsumeClubCard { name = "赵女士", paycardNo = "8002", payamount = "60" }), "参数 扣款金额: 60", "参数 储值余额: 0.00");
            Printed(slips.GetPrintWhyReport("储值消费单58.grf", "储值消费单", "赵女士", "13800001111", "60.00", "40.00", "01", "A0001"), "参数 金额: 60.00", "参数 余额: 40.00", "参数 账单号: A0001");
            // The arrival time prints to the minute.
            Printed(slips.GetReserveDepositReport("预订金收据.grf", "预订金收据", "李女士", "蓝天公司", "13900002222", "现金", "500.00", "2", new DateTime(2032, 3, 3, 10, 5, 0),
                new DateTime(2032, 3, 5, 18, 0, 0), "靠窗", "R0001"), "参数 收款金额: 500.00", "参数 预抵时间: 2032-03-05 18:00", "参数 账单号: R0001");
        }

        [Fact]
        public void TheSetMealSlipShowsTheSetsDishesOnThePaperChosen()
        {
            Ordering.Start();
            FoodDataSet.FoodTypesRow type = Dishes.AddType("套餐菜");
            FoodDataSet.FoodsRow soup = Dishes.Add(type, "老鸭汤", 60m), duck = Dishes.Add(type, "烤鸭", 90m);
            Guid set = Guid.NewGuid();
            // The duck has SortOrder 1 and the soup 2, which sets their order on the slip.
            Ordering.Sql("insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price) values ('{0}', 'S{1}', '双人餐', 2, 100);"
                + "insert into dbo.SuitDetails (Id, SuitId, FoodId, Quantity, SortOrder) values (gen_random_uuid(), '{0}', '{2}', 1, 2), (gen_random_uuid(), '{0}', '{3}', 1, 1)",
                set, Ordering.Tag(), soup.Id, duck.Id);
            Guid table, bill;
            NewMealBusiness engine = Ordering.Opened(out table, out bill);
            MealBusinessBaseInfoDataSet.SuitsRow suit = engine.suitDT.FindById(set);
            Guid ordered = engine.OrderSuit(2, 100m, EnumSuitPriceType.AfterDiscount, HsHotelEnvironment.CurrentOperator.Id, 1, suit, suit.SuitDetails, null);
            // Saving the bill writes the ordered set where the kitchen's list reads it.
            engine.SaveBill(null, false);

            // The kitchen's set-meal list (MakeSuit): a dining table's set meal of this period is
            // listed at its arrange time; one of another business date is not.
            MealMakeSuitDataSet.SuitOrderRow made = new MakeSuit().GetSuitOrders(null).Cast<MealMakeSuitDataSet.SuitOrderRow>().Single(r => r.SuitName == "双人餐");
            Assert.Equal(2, made.NumberOfGuests);
            // The set is listed at its arrange time, which here equals its order time.
            Assert.Equal(made.ArrangeDatetime, made.OrderDatetime);
            // Moving the table's business date back a day drops the set from the list; the next
            // update restores it so the slip window below still finds it.
            Ordering.Sql("update dbo.Meal_ArrangedTables set BusinessDate = BusinessDate - 1 where Id = (select c.ArrangedTableId from dbo.Meal_CaptainsOrders c where c.Id = '{0}')", ordered);
            Assert.DoesNotContain(new MakeSuit().GetSuitOrders(null).Cast<MealMakeSuitDataSet.SuitOrderRow>(), r => r.SuitName == "双人餐");
            Ordering.Sql("update dbo.Meal_ArrangedTables set BusinessDate = BusinessDate + 1 where Id = (select c.ArrangedTableId from dbo.Meal_CaptainsOrders c where c.Id = '{0}')", ordered);

            using (FrmMain main = Ui.Open(new FrmMain()))
            using (frmPrintSuitDetail slip = Ui.Open(main.SuitDetail()))
            {
                // The viewer is a private field of the window, fetched by name.
                AxgrproLib.AxGRPrintViewer viewer = (AxgrproLib.AxGRPrintViewer)Ui.Field(slip, "axGRPrintSuit");
                System.Windows.Forms.TabControl tabs = (System.Windows.Forms.TabControl)viewer.Controls["tabs"];
                System.Data.DataTable dishes = (System.Data.DataTable)((System.Windows.Forms.DataGridView)tabs.TabPages["SubSuit"].Controls[0]).DataSource;
                // Dishes come in SortOrder, duck before soup.
                Assert.Equal(new[] { "烤鸭", "老鸭汤" }, dishes.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["菜例名"]));
                // Every dish row carries the id of the slip the set was ordered on.
                Assert.All(dishes.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal(ordered, r["点菜单id"]));

                ((System.Windows.Forms.RadioButton)Ui.Field(slip, "rb76")).Checked = true;
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
                Directory.CreateDirectory(folder);
                string[] before = Directory.GetFiles(folder);
                ((System.Windows.Forms.ToolStrip)viewer.Controls[1]).Items["btnPrint"].PerformClick();
                // With the 76 radio button checked and print clicked, the one new file's name ends
                // in 套餐76.txt.
                string printed = Directory.GetFiles(folder).Except(before).Single();
                Assert.EndsWith(" 套餐76.txt", printed);
                string text = File.ReadAllText(printed);
                // 单人标准 50 is the set price 100 over its 2 guests; 菜例数量 counts its two dishes.
                Assert.All(new[] { "参数 套餐名称: 双人餐", "参数 人数: 2", "参数 菜例数量: 2", "参数 套餐金额: 100", "参数 单人标准: 50", "明细 2 行" }, line => Assert.Contains(line, text));
            }
        }

        [Fact]
        public void TheReversalHistoryShowsTheOpenBillAndEachReversedReceiptAsReceiptOrDishTree()
        {
            Floor floor = new Floor(1);
            FoodDataSet.FoodsRow tea = floor.Dish("龙井", 60m);
            // Only the number carries the tag, so rows with this name may remain from earlier
            // runs.
            Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('F{0}', '反结微信')", Ordering.Tag());
            // max(Id) picks the row just inserted among any earlier ones of the same name.
            int wechat = (int)Floor.Scalar("select max(Id) from dbo.PaymentMethods where PaymentMethodName = '反结微信'");
            // Opens the first table for 3 guests, which the receipt later shows as customernum.
            Dining dining = floor.Open(0, 3);
            dining.OrderAFood(dining.AddCaptainsOrder(Floor.Normal, string.Empty, HsHotelEnvironment.CurrentOperator.Id).Id, tea.Id, 1, tea.Price, 1, null, null, null, string.Empty, true, HsHotelEnvironment.CurrentOperator.Id);
            dining.SubmitOrderFoods();
            // Settled in cash, reversed, settled by WeChat, reversed again: the bill is open.
            foreach (int method in new[] { 1, wechat })
            {
                // A fresh Dining on the table loads the bill the previous reversal reopened.
                Dining open = new Dining(floor.Tables[0]);
                // Clearing first leaves one line that pays the tea's 60 in full.
                open.PaymentList.Clear();
                MealBusinessDataSet.Meal_PaymentListRow line = open.PaymentList.NewMeal_PaymentListRow();
                line.Id = Guid.NewGuid();
                line.BillId = open.Meal_BillId;
                line.PaymentMethodId = method;
                line.PayAmount = 60m;
                line.ArrangedTableId = open.ArrangedTable.Id;
                open.PaymentList.AddMeal_PaymentListRow(line);
                open.PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m);
                // Reverses the same bill id each time, so the second pass settles and reverses it
                // again by 反结微信.
                Assert.True(new Obneza.Meal.MealBusiness().ReverseABill(dining.Meal_BillId, "结错账", 0m));
            }

            using (FrmMain main = Ui.Open(new FrmMain()))
            using (FrmReversesDetails details = Ui.Open(main.ReversesDetails()))
            {
                System.Windows.Forms.Control.ControlCollection panels = ((System.Windows.Forms.FlowLayoutPanel)Ui.Field(details, "flowLayoutPanel")).Controls;
                UserDataWindowTree[] shown = panels.Cast<UserDataWindowTree>().ToArray();
                // Newest first: the open bill is 3, the WeChat settlement 2, the cash settlement
                // 1.
                Assert.Equal(new[] { "3", "2", "1" }, shown.Select(p => p.labeltimes.Text));
                // The open bill has no payment lines of its own.
                Assert.DoesNotContain("现金", shown[0].dw_printbill.GetProperty("t_footinsummary.text"));
                Assert.DoesNotContain("反结微信", shown[0].dw_printbill.GetProperty("t_footinsummary.text"));
                Assert.Contains("反结微信:60.00", shown[1].dw_printbill.GetProperty("t_footinsummary.text"));
                Assert.Contains("现金:60.00", shown[2].dw_printbill.GetProperty("t_footinsummary.text"));
                Assert.Contains("菜金合计:60.00", shown[2].dw_printbill.GetProperty("t_footinsummary.text"));
                Assert.Equal("3", shown[2].dw_printbill.GetProperty("customernum.text"));
                // Each view, the open bill included, lists the single 龙井 dish.
                Assert.All(shown, p => Assert.Equal("龙井", ((System.Data.DataTable)Ui.Field(p.dw_printbill, "rows")).Rows.Cast<System.Data.DataRow>().Single()["foodname"]));

                ((System.Windows.Forms.CheckBox)Ui.Field(details, "checkBox1")).Checked = true;
                // Checking checkBox1 swaps each view from the receipt to the dish tree.
                Assert.True(shown[2].tv_printbill.Visible);
                Assert.False(shown[2].dw_printbill.Visible);
                // The tree's third level is the dish, its text starting with food number, name and
                // price.
                Assert.StartsWith(tea.FoodNo + " 龙井 60", shown[2].tv_printbill.Nodes[0].Nodes[0].Nodes[0].Text);
                ((System.Windows.Forms.CheckBox)Ui.Field(details, "checkBox1")).Checked = false;
                // Unchecking brings the receipt view back.
                Assert.True(shown[0].dw_printbill.Visible);
            }
        }
    }
}
