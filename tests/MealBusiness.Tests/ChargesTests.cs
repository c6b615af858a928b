/*
 * Tests time charges on dining tables, timed-consumption rules and programs, business-period
 * counting, and the member cards and customer attached to a bill. The helpers insert rows directly
 * with invariant-culture SQL, or build typed rows and save them through TimeConsume. Compute runs
 * NewComputeConsume on a bill and then reads each charge item's amount from V_BillTimeCharges. The
 * card test drives MealPromotionClass's static state (BillRow, PrimiryCardRow, CustomerRow,
 * CompanyRow), so that state is reset before use. Calls that could loop are run in a Task with a
 * ten-second wait, so a hang fails the test instead of blocking it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Obneza.CRM;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Table charges, timed consumption, and the member cards and customer of a bill.
    /// </summary>
    [Collection("Database")]
    public class ChargesTests
    {
        /// <summary>
        /// The invariant culture writes decimals such as 232.5 with a point whatever the machine's
        /// culture is. Values are pasted into the SQL unquoted.
        /// </summary>
        private static void Sql(string format, params object[] values)
        {
            DBHelper.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, format, values));
        }

        private static TimeConsumeDataSet.TimeConsumeRuleRow Rule(string name, int chargedByPeriod, int chargingMethod, int delay, decimal price)
        {
            // The same price fills all five price arguments, so the tests' results do not depend
            // on which of them a stay picks.
            return new TimeConsumeDataSet.TimeConsumeRuleDataTable().AddTimeConsumeRuleRow(Guid.NewGuid(), name, name, "", chargedByPeriod, 60, 15, chargingMethod, delay,
                price, price, price, price, price, false, 0);
        }

        /// <summary>
        /// A program billing every day of its dates by the rule, and, where given, the special
        /// date by another.
        /// </summary>
        private static TimeConsumeDataSet.TimeConsumeProgramRow Program(DateTime begin, DateTime end, Guid ruleId, DateTime? specialDate = null, Guid? specialRuleId = null)
        {
            // The program runs from begin to end, and its single ordinary-date row applies the
            // rule.
            TimeConsumeDataSet.TimeConsumeProgramRow program = new TimeConsumeDataSet.TimeConsumeProgramDataTable().AddTimeConsumeProgramRow(Guid.NewGuid(), "P", "方案", "", begin, end);
            program.OrdinaryDateProgram = new TimeConsumeDataSet.OrdinaryDateProgramDataTable();
            program.OrdinaryDateProgram.AddOrdinaryDateProgramRow(Guid.NewGuid(), program.Id, 0, ruleId);
            program.SpecialDateProgram = new TimeConsumeDataSet.SpecialDateProgramDataTable();
            if (specialDate != null)
            {
                // The special row starts and ends on the same date. specialRuleId.Value throws if
                // a date is given without a rule.
                program.SpecialDateProgram.AddSpecialDateProgramRow(Guid.NewGuid(), program.Id, specialDate.Value, specialDate.Value, specialRuleId.Value);
            }
            // The program is saved before it is returned, so ComputeTimeConsume can find it by its
            // Id.
            new TimeConsume().SaveTimeConsumeProgram(program);
            return program;
        }

        private static Guid Bill()
        {
            Guid bill = Guid.NewGuid();
            // The bill is dated current_date with business hour 1, the period that the
            // business-period test switches off and back on.
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, BusinessHourId) values ('{0}', current_date, 1)", bill);
            return bill;
        }

        /// <summary>
        /// The session's charge state: opened 150 minutes ago, timing stopped 60 minutes ago.
        /// </summary>
        private static void ChargeState(Guid session, Guid diningTable)
        {
            // This positional insert depends on the column order of ArrangedTableState. Opening
            // 150 minutes ago and stopping 60 minutes ago leaves 90 timed minutes.
            Sql("insert into dbo.ArrangedTableState values ('{0}', '{1}', '{2}', localtimestamp - interval '150 minutes', localtimestamp - interval '150 minutes', true, true, localtimestamp - interval '60 minutes', false, false, 0, false)",
                Guid.NewGuid(), session, diningTable);
        }

        private static Guid Session(Guid bill, Guid diningTable, int adults)
        {
            Guid arranged = Guid.NewGuid();
            // Sessions on one bill form joined tables. The room and the hall make the "2 tables"
            // of the resume prompt.
            Sql("insert into dbo.Meal_ArrangedTables values ('{0}', '{1}', '{2}', localtimestamp - interval '150 minutes', {3})", arranged, bill, diningTable, adults);
            return arranged;
        }

        private static void Dish(Guid arranged, decimal dues, int category)
        {
            // With quantity 1, Dues4Food equals the price. In the first test the room's category-2
            // dish of 50 is kept out of the 10 % base and the 500 minimum.
            Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, FoodId, FoodTypeId, Price, Quantity, Dues4Food, OrderFoodCategory) values ('{0}', '{1}', '{2}', '{3}', {4}, 1, {4}, {5})",
                Guid.NewGuid(), arranged, Guid.NewGuid(), Guid.NewGuid(), dues, category);
        }

        /// <summary>
        /// The ChargeItems row uses the number as its name too. In these tests the fashion code
        /// picks the charge: 1 fixed, 2 percentage, 3 timed by a program, 4 minimum, 5 per guest.
        /// </summary>
        private static void Charge(Guid diningTable, string no, int fashion, decimal price, int percent, Guid? program = null)
        {
            Guid item = Guid.NewGuid();
            Sql("insert into dbo.ChargeItems values ('{0}', '{1}', '{1}')", item, no);
            Sql("insert into dbo.DiningTablesChargeItems values ('{0}', '{1}', '{2}', {3}, {4}, {5}, false, {6})", Guid.NewGuid(), diningTable, item, fashion, price, percent,
                program == null ? "null" : "'" + program + "'");
        }

        /// <summary>
        /// The total must equal the discounted amount because no discounts are set up. ToDictionary
        /// throws if one bill has two items with the same number.
        /// </summary>
        private static Dictionary<string, decimal> Compute(Guid bill, out decimal total)
        {
            decimal discounted, priceDis;
            new ChargeItems().NewComputeConsume(bill, false, out total, out discounted, out priceDis, new List<NewMealBusinessDataSet.Meal_BillsRow>(),
                new NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable(), null);
            Assert.Equal(total, discounted);
            return new ChargeItems().QueryBillTimeChargesByBillId(bill).Cast<ChargeItemsDataSet.V_BillTimeChargesRow>().ToDictionary(r => r.ChargeItemsNo, r => r.Charge4Consume);
        }

        [Fact]
        public void TableChargesAreWorkedOutByTheirRulesAndTimingStopsAndResumes()
        {
            // The random suffix keeps the rule's name unique across runs. The rule charges 30 an
            // hour with no free minutes.
            TimeConsumeDataSet.TimeConsumeRuleRow hourly = Rule("按小时" + Guid.NewGuid().ToString("N").Substring(0, 6), 0, 1, 0, 30);
            new TimeConsume().SaveTimeConsumeRule(hourly);
            DateTime today = DateTime.Today;
            // Spanning ten days either side of today keeps the sessions, opened today, inside the
            // program.
            TimeConsumeDataSet.TimeConsumeProgramRow program = Program(today.AddDays(-10), today.AddDays(10), hourly.Id);

            Guid bill = Bill(), room = Guid.NewGuid(), hall = Guid.NewGuid();
            Guid roomSession = Session(bill, room, 2), hallSession = Session(bill, hall, 4);
            ChargeState(roomSession, room);
            ChargeState(hallSession, hall);
            Dish(roomSession, 300, 1);
            Dish(roomSession, 50, 2);
            Dish(hallSession, 250, 1);
            Charge(room, "gd", 1, 20, 0);
            Charge(room, "fw", 2, 0, 10);
            Charge(room, "fj", 3, 0, 0, program.Id);
            Charge(room, "zd", 4, 500, 0);
            Charge(hall, "rz", 5, 100, 0);

            // Fixed fee 20; 10 % of the 300 sold; 90 timed minutes at 30 an hour, a begun hour
            // counting whole; 500 minimum less 300; 4 guests at 100 less the 250 eaten.
            decimal total;
            Dictionary<string, decimal> charges = Compute(bill, out total);
            // The room comes to 20 + 30 + 60 + 200 = 310 and the hall to 150, so the bill totals
            // 460.
            Assert.Equal(new Dictionary<string, decimal> { { "gd", 20 }, { "fw", 30 }, { "fj", 60 }, { "zd", 200 }, { "rz", 150 } }, charges);
            Assert.Equal(460, total);

            // Resuming from the opening makes the timed span the whole 150 minutes. That is three
            // begun hours at 30, which gives 90.
            List<string> asked = Ui.Answering(DialogResult.Yes, () => Assert.True(new ChargeItems().SetStopTime(bill, new List<NewMealBusinessDataSet.Meal_BillsRow>(), false, true)));
            Assert.Equal(new[] { "共2个台位联台，将执行所有台位继续计时操作，费用从开台时间开始计算，是否继续" }, asked);
            Assert.Equal(90, Compute(bill, out total)["fj"]);

            // Starting from true lets the assertion show that answering No made the call return
            // false. The states stay unstopped from the resume above.
            bool stopped = true;
            Ui.Answering(DialogResult.No, () => stopped = new ChargeItems().SetStopTime(bill, true));
            Assert.False(stopped);
            Assert.All(new ChargeItems().QueryArrangedTableStateByBillId(bill).Cast<ChargeItemsDataSet.ArrangedTableStateRow>(), s => Assert.False(s.IsStopTime));
            Ui.Answering(DialogResult.Yes, () => new ChargeItems().SetStopTime(bill, true));
            Assert.All(new ChargeItems().QueryArrangedTableStateByBillId(bill).Cast<ChargeItemsDataSet.ArrangedTableStateRow>(), s => Assert.True(s.IsStopTime));
            // Stopping now, 150 minutes after opening, keeps the timed charge at 90.
            Assert.Equal(90, Compute(bill, out total)["fj"]);

            // A table opened by the ordering engine is charged from its opening (here 90 minutes ago).
            Ordering.Start();
            string no;
            Guid opened = Ordering.Table("三号桌", out no);
            Guid openedBill = Ordering.Engine().OpenTable(no, 2, 0, 0, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id, 1)[0].BillId;
            Charge(opened, "gd", 1, 20, 0);
            Charge(opened, "fj", 3, 0, 0, program.Id);
            // Moving the opening back 90 minutes gives two begun hours at 30, which is 60.
            Sql("update dbo.ArrangedTableState set ArrangeDatetime = ArrangeDatetime - interval '90 minutes' where DiningTableId = '{0}'", opened);
            Assert.Equal(new Dictionary<string, decimal> { { "gd", 20 }, { "fj", 60 } }, Compute(openedBill, out total));

            // Percentages on the amount paid: only the service charge takes the 1000 paid; 5 % more
            // is taken of the 300 sold.
            Guid paidBill = Bill(), paidTable = Guid.NewGuid();
            Guid paidSession = Session(paidBill, paidTable, 2);
            ChargeState(paidSession, paidTable);
            Dish(paidSession, 300, 1);
            Charge(paidTable, "bz", 2, 0, 5);
            Charge(paidTable, "fw", 2, 0, 10);
            // This is a global flag. The finally block resets it so that later tests compute on
            // amounts sold again.
            MealEnvironment.IsConsumByPayAmountPercent = true;
            try
            {
                decimal discounted, priceDis;
                new ChargeItems { PayAmount = 1000, PriArrId = paidSession }.NewComputeConsume(paidBill, false, out total, out discounted, out priceDis,
                    new List<NewMealBusinessDataSet.Meal_BillsRow>(), new NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable(), null);
                Assert.Equal(new Dictionary<string, decimal> { { "bz", 15 }, { "fw", 100 } },
                    new ChargeItems().QueryBillTimeChargesByBillId(paidBill).Cast<ChargeItemsDataSet.V_BillTimeChargesRow>().ToDictionary(r => r.ChargeItemsNo, r => r.Charge4Consume));
            }
            finally
            {
                MealEnvironment.IsConsumByPayAmountPercent = false;
            }
        }

        [Fact]
        public void TimeRulesAndProgramsAreSavedAndPriceAStay()
        {
            TimeConsume timeConsume = new TimeConsume();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            // The rule gives 15 free minutes and 30 an hour, so 12:00 to 14:40 is 160 minutes less
            // 15, or 145 minutes. Two hours cost 60 and the 25 minutes count half an hour, 15, for
            // 75.
            TimeConsumeDataSet.TimeConsumeRuleRow byPeriod = Rule("时段" + tag, 0, 2, 15, 30);
            timeConsume.SaveTimeConsumeRule(byPeriod);
            TimeConsumeDataSet.TimeConsumeRuleRow byClock = Rule("钟点" + tag, 2, 2, 0, 0);
            byClock.TimeConsumeByClock = new TimeConsumeDataSet.TimeConsumeByClockDataTable();
            byClock.TimeConsumeByClock.AddTimeConsumeByClockRow(Guid.NewGuid(), byClock.Id, 2, 100, 100, 100, 100, 100, 40, 40, 40, 40, 40);
            // Clock rows for 2 and 4 hours. On the special date, 12:00 to 17:20 is 320 minutes:
            // the 4-hour package 180, one hour over at 35, and 20 minutes at half of 35, which is
            // 17.5, for 232.5.
            byClock.TimeConsumeByClock.AddTimeConsumeByClockRow(Guid.NewGuid(), byClock.Id, 4, 180, 180, 180, 180, 180, 35, 35, 35, 35, 35);
            timeConsume.SaveTimeConsumeRule(byClock);
            Assert.Equal(byClock.Id, timeConsume.QueryTimeConsumeRule("", "钟点" + tag, "").Cast<TimeConsumeDataSet.TimeConsumeRuleRow>().Single().Id);
            // The clock rows come back ordered by their hours, 2 before 4.
            Assert.Equal(new[] { 2, 4 }, timeConsume.QueryTimeConsumeByClock(byClock.Id).Cast<TimeConsumeDataSet.TimeConsumeByClockRow>().Select(r => r.ClockQuantity));

            TimeConsumeDataSet.TimeConsumeProgramRow program = Program(new DateTime(2030, 3, 1), new DateTime(2030, 3, 31), byPeriod.Id, new DateTime(2030, 3, 15), byClock.Id);
            Assert.Single(timeConsume.QuerySpecialDateProgram(program.Id));
            // The rule cannot be deleted while a program uses it, but the program itself may be
            // deleted.
            Assert.False(timeConsume.CheckDeleteTimeConsumeRule(byClock.Id));
            // For the early stay, 65 billed minutes are one hour at 30 plus 5 minutes counted as
            // half an hour, 15, which gives 45.
            Assert.True(timeConsume.CheckDeleteTimeConsumeProgram(program.Id));

            // An ordinary day: 15 free minutes, then 2 hours and 25 minutes, half an hour or
            // less counting half.
            Assert.Equal(75, timeConsume.ComputeTimeConsume(program.Id, new DateTime(2030, 3, 5, 12, 0, 0), new DateTime(2030, 3, 5, 14, 40, 0), 0));
            // The special date: the 4-hour package, 1 hour over at 35, 20 minutes at half of it.
            Assert.Equal(232.5m, timeConsume.ComputeTimeConsume(program.Id, new DateTime(2030, 3, 15, 12, 0, 0), new DateTime(2030, 3, 15, 17, 20, 0), 0));
            // A stay begun 2 hours before the program opens (06:00 on the 1st) has had its free
            // minutes: 65 minutes are billed.
            Assert.Equal(45, timeConsume.ComputeTimeConsume(program.Id, new DateTime(2030, 3, 1, 3, 55, 0), new DateTime(2030, 3, 1, 7, 5, 0), 0));

            Guid programId = program.Id, clockId = byClock.Id;
            timeConsume.DeleteTimeConsumeProgram(program);
            Assert.Empty(timeConsume.GetTimeConsumeProgramById(programId));
            // Deleting the program frees the rule it used.
            Assert.True(timeConsume.CheckDeleteTimeConsumeRule(clockId));
            timeConsume.DeleteTimeConsumeRule(byClock);
            // Deleting the rule also removes its clock rows.
            Assert.Empty(timeConsume.QueryTimeConsumeByClock(clockId));
        }

        [Fact]
        public void BusinessPeriodsAreCountedAcrossAGapAndAcrossMidnight()
        {
            DateTime day = new DateTime(2030, 3, 5);
            // Switching period 1 off leaves only the inserted periods. Ids above 200 let the
            // finally block find and delete them.
            Sql("update dbo.BussinessHours set IsInActive = true where Id = 1");
            try
            {
                Sql("insert into dbo.BussinessHours (Id, BusinessHourNo, BusinessHourName, BeginTime, EndTime) values (201, 'G1', '午市', '11:00:00', '14:00:00'), (202, 'G2', '晚市', '17:00:00', '21:00:00')");
                // Opened at 15:00 between the periods, stopped at 18:00: the evening period.
                System.Threading.Tasks.Task<int> gap = System.Threading.Tasks.Task.Run(() => new ChargeItems().ComputeBusinessHoursCount(day.AddHours(15), day.AddHours(18)));
                Assert.True(gap.Wait(10000));
                Assert.Equal(1, gap.Result);
                Sql("delete from dbo.BussinessHours where Id > 200");
                Sql("insert into dbo.BussinessHours (Id, BusinessHourNo, BusinessHourName, BeginTime, EndTime) values (203, 'G3', '夜宵', '22:00:00', '02:00:00')");
                // The period runs from 22:00 to 02:00 across midnight. A stay from 23:00 to 01:00
                // the next day counts it once.
                Assert.Equal(1, new ChargeItems().ComputeBusinessHoursCount(day.AddHours(23), day.AddHours(25)));
            }
            finally
            {
                Sql("delete from dbo.BussinessHours where Id > 200");
                Sql("update dbo.BussinessHours set IsInActive = false where Id = 1");
            }
        }

        [Fact]
        public void ASegmentRuleCarriesALeftoverOnceAndGoesOnAtTheNextSegmentAfterAGap()
        {
            TimeConsume timeConsume = new TimeConsume();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            TimeConsumeDataSet.TimeConsumeRuleRow carried = Rule("分段" + tag, 1, 2, 0, 0);
            carried.TimeConsumeByTime = new TimeConsumeDataSet.TimeConsumeByTimeDataTable();
            // Each triple gives a start minute, an end minute and a price: 10:00 to 11:10 at 10,
            // 11:10 to 12:00 at 20, and 12:00 to 14:00 at 40. Only the time of day matters in the
            // fixed day.
            foreach (int[] segment in new[] { new[] { 600, 670, 10 }, new[] { 670, 720, 20 }, new[] { 720, 840, 40 } })
            {
                carried.TimeConsumeByTime.AddTimeConsumeByTimeRow(Guid.NewGuid(), carried.Id, new DateTime(2000, 1, 1).AddMinutes(segment[0]), new DateTime(2000, 1, 1).AddMinutes(segment[1]),
                    segment[2], segment[2], segment[2], segment[2], segment[2], false, 0, 0, 0, 0, 0, 0);
            }
            timeConsume.SaveTimeConsumeRule(carried);
            TimeConsumeDataSet.TimeConsumeRuleRow gap = Rule("空档" + tag, 1, 2, 0, 0);
            gap.TimeConsumeByTime = new TimeConsumeDataSet.TimeConsumeByTimeDataTable();
            gap.TimeConsumeByTime.AddTimeConsumeByTimeRow(Guid.NewGuid(), gap.Id, new DateTime(2000, 1, 1, 10, 0, 0), new DateTime(2000, 1, 1, 12, 0, 0), 30, 30, 30, 30, 30, false, 0, 0, 0, 0, 0, 0);
            gap.TimeConsumeByTime.AddTimeConsumeByTimeRow(Guid.NewGuid(), gap.Id, new DateTime(2000, 1, 1, 14, 0, 0), new DateTime(2000, 1, 1, 16, 0, 0), 30, 30, 30, 30, 30, false, 0, 0, 0, 0, 0, 0);
            timeConsume.SaveTimeConsumeRule(gap);

            // 10:00-13:00: 70 minutes (one hour at 10, 10 minutes carried), 50 + 10 at 20, then
            // the last hour at 40; the carried minutes count once.
            Assert.Equal(70, timeConsume.ComputeTimeConsume(Program(new DateTime(2030, 3, 1), new DateTime(2030, 3, 31), carried.Id).Id,
                new DateTime(2030, 3, 5, 10, 0, 0), new DateTime(2030, 3, 5, 13, 0, 0), 0));
            // 11:00-15:00 with no segment from 12:00 to 14:00: one hour in each segment.
            Guid program = Program(new DateTime(2030, 4, 1), new DateTime(2030, 4, 30), gap.Id).Id;
            // There is no segment from 12:00 to 14:00, so the hours 11 to 12 and 14 to 15 are
            // charged at 30 each, 60 in all. The Task's wait catches a calculation that never
            // steps past the gap.
            System.Threading.Tasks.Task<decimal> stay = System.Threading.Tasks.Task.Run(() => timeConsume.ComputeTimeConsume(program,
                new DateTime(2030, 4, 5, 11, 0, 0), new DateTime(2030, 4, 5, 15, 0, 0), 0));
            Assert.True(stay.Wait(10000));
            Assert.Equal(60, stay.Result);
        }

        private static Guid Customer(string name, Guid? company)
        {
            Guid id = Guid.NewGuid();
            Sql("insert into dbo.Customers (Id, CustomerName, CompanyId, IsInActive, No) values ('{0}', '{1}', {2}, false, '')", id, name, company == null ? "null" : "'" + company + "'");
            return id;
        }

        private static CRMBLLDataSet.V_ClubCardsRow Card(string no, Guid type, Guid? owner)
        {
            // This positional insert depends on the column order of ClubCards. The card is then
            // read back by its number for the view's row.
            Sql("insert into dbo.ClubCards values ('{0}', '{1}', '{2}', {3}, 500, 100)", Guid.NewGuid(), no, type, owner == null ? "null" : "'" + owner + "'");
            return new ClubCard().GetAClubCardFromCenter(no);
        }

        private static List<string> Shown(Action action)
        {
            // Answers OK to every message box and returns the texts shown.
            return Ui.Answering(DialogResult.OK, action);
        }

        [Fact]
        public void CardsAndTheCustomerOfABillAreSetAndRemoved()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid type = Guid.NewGuid(), company = Guid.NewGuid();
            Sql("insert into dbo.ClubCardTypes (Id, ClubCardTypeName) values ('{0}', '金卡')", type);
            Sql("insert into dbo.Companies (Id, CompanyName, CompanyNo) values ('{0}', '某公司', '')", company);
            Guid owner = Customer("张三", company), other = Customer("李四", null);
            CRMBLLDataSet.V_ClubCardsRow first = Card("A" + tag, type, owner), second = Card("B" + tag, type, owner), othersCard = Card("C" + tag, type, other);

            Guid table = Guid.NewGuid(), bill = Bill();
            Session(bill, table, 2);
            // The static bill row is the bill on this table. The primary card and the customer are
            // cleared so that state from earlier use does not leak in.
            MealPromotionClass.BillRow = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter().GetDataByDiningTableId(table)[0];
            MealPromotionClass.IniCustomerInfo();
            MealPromotionClass.PrimiryCardRow = null;
            MealPromotionClass.CustomerRow = null;

            // The first card becomes primary, and its owner's company becomes the CompanyRow.
            Assert.True(MealPromotionClass.AddAPayCard(first));
            Assert.Equal(first.ClubCardId, MealPromotionClass.PrimiryCardRow.ClubCardId);
            Assert.Equal(company, MealPromotionClass.CompanyRow.Id);
            bool added = true;
            Assert.Equal(new[] { "会员卡A" + tag + "已经在会员卡列表中，不能重复录入" }, Shown(() => added = MealPromotionClass.AddAPayCard(first)));
            Assert.False(added);
            Assert.Equal(new[] { "不能使用不同客户的会员卡" }, Shown(() => added = MealPromotionClass.AddAPayCard(othersCard)));
            Assert.False(added);

            Assert.True(MealPromotionClass.AddAPayCard(second));
            MealPromotionClass.SetPrimiryCard(second);
            // The saved list puts the primary card first and marks it IsFirstCard.
            MealPromotionClass.SaveClubCardList();
            PromotionDataSet.UseClubCardsDataTable stored = new Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters.UseClubCardsTableAdapter().GetData(bill);
            Assert.Equal(new[] { "B" + tag, "A" + tag }, stored.Cast<PromotionDataSet.UseClubCardsRow>().Select(c => c.ClubCardNo));
            Assert.True(stored[0].IsFirstCard);

            // Removing the primary card clears it and the bill's customer, and one stored card is
            // left.
            Assert.True(MealPromotionClass.RemoveACard("B" + tag));
            Assert.Null(MealPromotionClass.PrimiryCardRow);
            Assert.True(MealPromotionClass.BillRow.IsCustomerIdNull());
            Assert.Single(new Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters.UseClubCardsTableAdapter().GetData(bill));

            // A points exchange recorded against the first card blocks its removal.
            Sql("insert into dbo.Meal_ScoreExchangeFood values ('{0}', '{1}', '{2}', '{3}', 200)", Guid.NewGuid(), bill, first.ClubCardId, Guid.NewGuid());
            Assert.Equal(new[] { "会员卡 A" + tag + " 进行了积分兑换，不能移除" }, Shown(() => added = MealPromotionClass.RemoveACard("A" + tag)));
            Assert.False(added);

            MealPromotionClass.SetPrimiryCard(first);
            Assert.Equal(owner, MealPromotionClass.CustomerRow.Id);
            // Changing to another customer with true drops the primary card and every stored card
            // of the bill.
            MealPromotionClass.ChangeCustomer(new Customer().GetACustomer(other, false), true);
            Assert.Equal(other, MealPromotionClass.BillRow.CustomerId);
            Assert.Null(MealPromotionClass.PrimiryCardRow);
            Assert.Empty(new Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters.UseClubCardsTableAdapter().GetData(bill));

            // The bill's dish taken for points keeps its table from being joined to another.
            Exception refused = Assert.Throws<Exception>(() => MealPromotionClass.CheckTableCanCombine(table, "A01"));
            Assert.Equal("台位 A01 使用了积分兑换菜例不能进行联台或并台", refused.Message);
            Guid freeTable = Guid.NewGuid();
            Session(Bill(), freeTable, 2);
            Assert.True(MealPromotionClass.CheckTableCanCombine(freeTable, "A02"));
            Assert.Equal("获取账单信息错误，请与管理员联系", Assert.Throws<Exception>(() => MealPromotionClass.CheckTableCanCombine(Guid.NewGuid(), "A03")).Message);
        }
    }
}
