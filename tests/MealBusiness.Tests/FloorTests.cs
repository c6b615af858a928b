/*
 * These tests run the floor-side business classes against a shared database: dining areas and
 * their numbering, cashier counters found by address, the business-hours rules and clock, table
 * locks between operators, order-slip types, cashier shifts, and the table-status images and area
 * button panel. AddArea, Hours and Operator build rows that the tests then save or pass in. The
 * number checks depend on each row being saved before the next GetCurrentNo call. The Collection
 * attribute puts this class in the same "Database" collection as FrontDeskTests, so xUnit never
 * runs the two classes in parallel against the same rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;
using DiningLock = Obneza.Meal.DiningLock;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class FloorTests
    {
        /// <summary>
        /// Saves one new dining area under the next number from GetCurrentNo and returns its new
        /// id. The assertion on Update's count of 1 fails the calling test if the insert was not
        /// written.
        /// </summary>
        private static Guid AddArea(string name)
        {
            string no = string.Empty, error;
            Assert.True(new DiningArea().GetCurrentNo(ref no, out error));
            AreasManageDataSet.DiningAreasDataTable areas = new AreasManageDataSet.DiningAreasDataTable();
            Guid id = Guid.NewGuid();
            // The row is added with Guid.Empty for the region and then set to null, so the saved
            // area has no managing region.
            areas.AddDiningAreasRow(id, no, name, Guid.Empty);
            areas[0].SetManageRegionIdNull();
            Assert.Equal(1, new DiningArea().Update(areas));
            return id;
        }

        [Fact]
        public void DiningAreasAreAddedListedUpdatedAndDeleted()
        {
            Guid hall = AddArea("大厅"), rooms = AddArea("包间");
            AreasManageDataSet.DiningAreasDataTable areas = new DiningArea().GetDiningAreas();
            AreasManageDataSet.DiningAreasRow hallRow = areas.FindById(hall);
            // The two calls to AddArea run one after the other, so the second area gets the next
            // number. For example, area 07 is followed by 08. int.Parse means numbers with leading
            // zeros still compare.
            Assert.Equal(int.Parse(hallRow.DiningAreaNo) + 1, int.Parse(areas.FindById(rooms).DiningAreaNo));
            hallRow.DiningAreaName = "一楼大厅";
            // The whole fetched table is passed back to Update, but only the renamed row has
            // changed.
            new DiningArea().Update(areas);
            Assert.Equal("一楼大厅", new DiningArea().GetADiningArea(hall).DiningAreaName);
            Assert.Equal(1, new DiningArea().DeleteDiningAreasById(rooms));
            Assert.Null(new DiningArea().GetADiningArea(rooms));
            // The view lookup by id still returns exactly one row for the area that was kept.
            Assert.Equal(1, new DiningArea().GetV_DiningAreasById(hall).Count);
        }

        [Fact]
        public void CashierCounterIsFoundByItsAddressAndFallsBackToAllAreas()
        {
            Guid area = AddArea("吧台区");
            AreasManageDataSet.CashierCountersDataTable counters = new AreasManageDataSet.CashierCountersDataTable();
            // The counter is bound to one address. Below, it must be found when that address is
            // anywhere in the list passed to GetCashierCounter.
            AreasManageDataSet.CashierCountersRow row = counters.AddCashierCountersRow(Guid.NewGuid(), "C1", "一号收银台", "10.1.1.7", Guid.Empty);
            row.SetManageRegionIdNull();
            new CashierCounter().Update(row);

            CashierCounter counter = new CashierCounter();
            AreasManageDataSet.CashierCountersRow found = counter.GetCashierCounter(new[] { "127.0.0.9", "10.1.1.7" });
            Assert.Equal("一号收银台", found.CashierCounterName);
            // If none of the given addresses match a counter, the result is null rather than an
            // error.
            Assert.Null(counter.GetCashierCounter(new[] { "127.0.0.9" }));
            // A counter with no rows in CashierCounterDiningAreas falls back to every dining area.
            // GetRealDiningAreas returns only linked areas, so it is empty here.
            Assert.Equal(new DiningArea().GetDiningAreas().Count, counter.GetDiningAreas(found).Count);
            Assert.Empty(counter.GetRealDiningAreas(found));

            // After one link row is inserted directly, GetDiningAreas returns just that area
            // instead of the fallback list.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.CashierCounterDiningAreas values ('{0}', '{1}')", found.Id, area));
            Assert.Equal(new[] { area }, counter.GetDiningAreas(found).Cast<AreasManageDataSet.DiningAreasRow>().Select(a => a.Id));
        }

        /// <summary>
        /// Turns begin/end pairs into period rows with ids 100, 102, 104… (100 + i, where i steps
        /// by 2). Only the first pair is flagged as the first period of the day. An odd number of
        /// arguments would index past the end of the array.
        /// </summary>
        private static MealBusinessBaseInfoDataSet.BussinessHoursDataTable Hours(params string[] beginEnd)
        {
            MealBusinessBaseInfoDataSet.BussinessHoursDataTable hours = new MealBusinessBaseInfoDataSet.BussinessHoursDataTable();
            for (int i = 0; i < beginEnd.Length; i += 2)
            {
                hours.AddBussinessHoursRow(100 + i, "H" + i, "时段" + i, beginEnd[i], beginEnd[i + 1], i == 0, false, Guid.Empty).SetManageRegionIdNull();
            }
            return hours;
        }

        [Fact]
        public void BusinessHoursMustTileTheDay()
        {
            string error = null;
            BusinessHours hours = new BusinessHours();
            // Three periods meeting at 06, 14 and 22 cover the day exactly. A single 06–06 period
            // below also counts as the full 24 hours.
            Assert.True(hours.Validate(Hours("06:00:00", "14:00:00", "14:00:00", "22:00:00", "22:00:00", "06:00:00"), ref error));
            Assert.True(hours.Validate(Hours("06:00:00", "06:00:00"), ref error));
            // A gap between 14:00 and 15:00 fails with the overlap/coverage message.
            Assert.False(hours.Validate(Hours("06:00:00", "14:00:00", "15:00:00", "06:00:00"), ref error));
            Assert.Equal("营业时段有重叠或者未覆盖24小时", error);
            // 06–16 overlapping 14–06 also fails. Only the return value is checked here, because
            // error still holds the previous message.
            Assert.False(hours.Validate(Hours("06:00:00", "16:00:00", "14:00:00", "06:00:00"), ref error));
            // The first period of the day, 22:00–06:00, crosses midnight. This fails with its own
            // message rather than the coverage one.
            Assert.False(hours.Validate(Hours("22:00:00", "06:00:00", "06:00:00", "22:00:00"), ref error));
            Assert.Equal("日营业开始时段不能跨越零点", error);
            MealBusinessBaseInfoDataSet.BussinessHoursDataTable twoFirsts = Hours("06:00:00", "14:00:00", "14:00:00", "06:00:00");
            // Flagging a second row as the first period breaks the exactly-one rule, even though
            // the two periods tile the day.
            twoFirsts[1].IsFirstHours = true;
            Assert.False(hours.Validate(twoFirsts, ref error));
            Assert.Equal("日营业开始时段有且只有一个", error);
        }

        [Fact]
        public void TheBusinessDateAndPeriodFollowTheServerClock()
        {
            BusinessHours hours = new BusinessHours();
            // Row Id 1 is switched off so that only the test periods decide the current period.
            // The last line of the test switches it back on.
            DBHelper.ExecuteNonQuery("update dbo.BussinessHours set IsInActive = true where Id = 1");
            // When -10, the first period began ten minutes ago and is current, so the id is 100.
            // When +10, it starts in ten minutes, so now falls inside the second period (firstEnd
            // wrapping round to firstBegin), id 102. That business day began at firstBegin on the
            // previous day, which is why the expected date is one day earlier.
            foreach (int startsIn in new[] { -10, 10 })
            {
                DateTime now = HsHotelEnvironment.GetServerDatetime();
                DateTime firstBegin = now.AddMinutes(startsIn), firstEnd = firstBegin.AddMinutes(20);
                MealBusinessBaseInfoDataSet.BussinessHoursDataTable periods = Hours(firstBegin.ToString("HH:mm:ss"), firstEnd.ToString("HH:mm:ss"), firstEnd.ToString("HH:mm:ss"), firstBegin.ToString("HH:mm:ss"));
                hours.Update(periods);

                Assert.Equal(startsIn < 0 ? 100 : 102, BusinessHours.GetCurrentBusinessHours().Id);
                Assert.Equal((startsIn < 0 ? firstBegin : firstBegin.AddDays(-1)).Date, BusinessHours.GetCurrentBusinessDate().Date);

                // The periods are deleted and saved again before the next loop pass. The next pass
                // adds ids 100 and 102 again, and other tests expect only the standing periods.
                foreach (MealBusinessBaseInfoDataSet.BussinessHoursRow row in periods)
                {
                    row.Delete();
                }
                hours.Update(periods);
            }
            DBHelper.ExecuteNonQuery("update dbo.BussinessHours set IsInActive = false where Id = 1");
        }

        /// <summary>
        /// Builds an employee row that is never saved. It is only used as
        /// HsHotelEnvironment.CurrentOperator, which is what the lock code uses to tell stations
        /// apart.
        /// </summary>
        private static EmployeeDataSet.EmployeesRow Operator(string no)
        {
            EmployeeDataSet.EmployeesDataTable employees = new EmployeeDataSet.EmployeesDataTable();
            EmployeeDataSet.EmployeesRow employee = employees.NewEmployeesRow();
            employee.Id = Guid.NewGuid();
            employee.EmployeeNo = no;
            employee.EmployeeName = "员工" + no;
            employee.Password = "";
            employees.AddEmployeesRow(employee);
            return employee;
        }

        [Fact]
        public void ALockedTableIsRefusedToAnotherStationUntilUnlocked()
        {
            EmployeeDataSet.EmployeesRow a = Operator("A1"), b = Operator("B1");
            HsHotelEnvironment.CurrentOperator = a;
            DiningLock lockA = new DiningLock("T08");
            lockA.Lock();
            // Calling Lock a second time from the operator who already holds the lock does not
            // throw.
            lockA.Lock();

            HsHotelEnvironment.CurrentOperator = b;
            DiningLock lockB = new DiningLock("T08"), holder;
            // Another operator's Lock throws a LockException whose message names the holder's
            // operator number.
            LockException refused = Assert.Throws<LockException>(() => lockB.Lock());
            Assert.Contains("操作员A1", refused.Message);
            // With false passed in, IsEnable reports the table as taken and returns the holder's
            // lock through the out parameter.
            Assert.False(lockB.IsEnable(false, out holder));
            Assert.Equal("A1", holder.OperatorNo);
            // Assert.Throws checks the exact type, so UnLock on the holder's lock, made while
            // operator B is current, must throw a plain Exception.
            Assert.Throws<Exception>(() => holder.UnLock());

            HsHotelEnvironment.CurrentOperator = a;
            lockA.UnLock();
            HsHotelEnvironment.CurrentOperator = b;
            // Once A has unlocked, B sees the table as free and can lock it. B then releases it
            // through the overload that takes the table number.
            Assert.True(lockB.IsEnable(false, out holder));
            lockB.Lock();
            lockB.UnLock("T08");
        }

        [Fact]
        public void SlipTypesAreNumberedSavedAndDeleted()
        {
            CaptainsOrder slips = new CaptainsOrder();
            MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable table = new MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable();
            string no = string.Empty, error;
            foreach (string name in new[] { "点菜单", "赠送单", "退菜单" })
            {
                // The number is set back to empty before each call, and each row is saved before
                // the next call. Because of this, the three slips get consecutive numbers, so the
                // third is the first plus 2.
                Assert.True(slips.GetCurrentNo(ref no, out error));
                // The last two flags are set only for the gift slip and the return slip.
                // GetCaptainsOrderType maps them to L and F, and an ordinary slip maps to null.
                table.AddCaptainsOrdersRow(Guid.NewGuid(), no, name, name == "赠送单", name == "退菜单");
                no = string.Empty;
                slips.Update(table);
            }
            Assert.Equal(int.Parse(table[0].CaptainsOrderNo) + 2, int.Parse(table[2].CaptainsOrderNo));
            MealBusinessBaseInfoDataSet.CaptainsOrdersRow gratis = slips.GetACaptainsOrder(table[1].CaptainsOrderNo);
            Assert.Equal("赠送单", gratis.CaptainsOrderName);
            Assert.Equal(EnumCaptainsOrder.L, slips.GetCaptainsOrderType(gratis.Id));
            Assert.Equal(EnumCaptainsOrder.F, slips.GetCaptainsOrderType(table[2].Id));
            Assert.Null(slips.GetCaptainsOrderType(table[0].Id));
            // GetCaptainsOrders(true) includes the return slip and leaves out the ordinary one.
            Assert.NotNull(slips.GetCaptainsOrders(true).FindById(table[2].Id));
            Assert.Null(slips.GetCaptainsOrders(true).FindById(table[0].Id));

            table[0].CaptainsOrderName = "普通点菜单";
            slips.Update(table);
            Assert.Equal("普通点菜单", slips.GetACaptainsOrder(table[0].Id).CaptainsOrderName);
            foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow row in table)
            {
                Assert.Equal(1, slips.DeleteCaptainsOrder(row.Id));
                Assert.Null(slips.GetACaptainsOrder(row.Id));
            }
        }

        [Fact]
        public void ACashierShiftBeginsAndIsHandedOver()
        {
            EmployeeDataSet.EmployeesRow cashier;
            EmployeeDataSet.EmployeesRow found = null;
            // Logs in the seeded employee "001" to get a real employee id for the shift row.
            new Operator().Login("001", "123", ref found);
            cashier = found;
            WorkShiftMeal shifts = new WorkShiftMeal();
            DateTime today = HsHotelEnvironment.GetServerDatetime().Date;
            MealWorkShiftDataSet.Meal_WorkShiftDataTable begun = new MealWorkShiftDataSet.Meal_WorkShiftDataTable();
            MealWorkShiftDataSet.Meal_WorkShiftRow shift = begun.NewMeal_WorkShiftRow();
            shift.Id = Guid.NewGuid();
            shift.EmployeeId = cashier.Id;
            shift.ComputerIp = "10.1.1.8";
            shift.HotelBuessDate = today;
            shift.WorkBeginTime = DateTime.Now;
            shift.BYMoney = 200m;
            // IsWorkShift false marks the shift as still open, which is what the IP and employee
            // lookups below return.
            shift.IsWorkShift = false;
            begun.AddMeal_WorkShiftRow(shift);
            shifts.UpdateWorkShift(begun);

            Assert.Equal(shift.Id, shifts.GetMealWorkShiftByIp("10.1.1.8")[0].Id);
            Assert.Equal(shift.Id, shifts.GetCurrentWorkShiftByEmployeeId(cashier.Id)[0].Id);
            Assert.Equal(cashier.EmployeeName, shifts.GetVWorkShift(today, "10.1.1.8")[0].EmployeeName);

            MealWorkShiftDataSet.Meal_WorkShiftDataTable ending = shifts.GetMealWorkShiftById(shift.Id);
            // Closing the shift means setting IsWorkShift and the end time, then saving it
            // together with its payment detail rows in one call.
            ending[0].IsWorkShift = true;
            ending[0].WorkEndTime = DateTime.Now;
            MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable details = new MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable();
            details.AddMeal_WorkShiftDetailsRow(Guid.NewGuid(), shift.Id, "现金", 480m);
            shifts.UpdateOperateWorkShift(ending, details);
            // Once closed, the shift no longer appears among the shifts for this IP.
            Assert.Empty(shifts.GetMealWorkShiftByIp("10.1.1.8"));
            Assert.Equal(480m, shifts.GetMealWorkShiftDetailsByWorkShiftId(shift.Id)[0].Amount);

            // ReWorkShiftBegin opens a new shift with the given float of 100 and returns its id.
            // Because the new shift is open, the IP lookup finds it.
            Guid next = shifts.ReWorkShiftBegin(shift.Id, 100m);
            Assert.Equal(100m, shifts.GetMealWorkShiftByIp("10.1.1.8").FindById(next).BYMoney);
        }

        [Fact]
        public void TableStatusImagesAndAreaButtons()
        {
            ImageList images = new TableStatusView().GetTableStatusImageList();
            // The status image list holds 10 images, each 32 pixels wide.
            Assert.Equal(10, images.Images.Count);
            Assert.Equal(32, images.ImageSize.Width);

            Guid area = AddArea("露台");
            UserPagePanel panel = new UserPagePanel();
            UserPagePanelAddButton buttons = new UserPagePanelAddButton();
            buttons.PanelAddButton = panel;
            // A no-op click handler is assigned, since the test never clicks a button.
            buttons.btn_Click = delegate { };
            // The panel gets an "all" button first, then one button per dining area. Only the area
            // passed in is selected, so the count is areas + 1.
            buttons.DynamicAddButton(area);
            SButtonEx[] added = panel.flp.Controls.Cast<SButtonEx>().ToArray();
            Assert.Equal("全部", added[0].Text);
            Assert.Equal(new DiningArea().GetDiningAreas().Count + 1, added.Length);
            Assert.Equal(new[] { "露台" }, added.Where(b => b.Selected).Select(b => b.Text));
        }
    }
}
