/*
 * Drives ReservedOrder against the shared database in two tests. The first saves one party's order
 * on two tables of a Floor built with 4, whose Tables 0 to 3 it uses. It checks the customer and
 * company the save creates, has a second party collide with those tables and then avoid them, and
 * takes the first order through a move, a swap, a table deletion and cancellation, pinning each
 * refusal by its exact message. The second links a reservation to two third-party booking rows a
 * day apart and shows that lookups and the date-based cleanup act on the business date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obneza.CRM;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Reservations through the front desk's ReservedOrder: saving, looking up, moving, swapping and
    /// deleting reserved tables, cancelling, third-party bookings.
    /// </summary>
    [Collection("Database")]
    public class ReservationTests
    {
        /// <summary>
        /// Builds a booked order row for the current business hour on the given date, arriving at
        /// 18:00 that day for eight adults. Each call gets a new random CustomerId, and the tests
        /// then find a customer record under that id once the order is saved. The row is added to
        /// its own new table before it is returned, so callers hold a row already attached to a
        /// table.
        /// </summary>
        private static MealReservedDataSet.V_ReservedOrdersRow NewOrder(DateTime date, string customer, string company, string telephone)
        {
            MealReservedDataSet.V_ReservedOrdersDataTable orders = new MealReservedDataSet.V_ReservedOrdersDataTable();
            MealReservedDataSet.V_ReservedOrdersRow order = orders.NewV_ReservedOrdersRow();
            order.Id = Guid.NewGuid();
            order.CustomerId = Guid.NewGuid();
            order.CustomerName = customer;
            order.CustomerSex = "女";
            order.CompanyName = company;
            order.Telephone = telephone;
            order.Comment = "靠窗";
            order.Status = (byte)EnumReservedStatus.Booked;
            order.BusinessDate = date;
            order.BusinessHourId = MealEnvironment.BusinessHour.Id;
            order.ArriveDatetime = date.AddHours(18);
            order.ResvervedDatetime = DateTime.Now;
            order.NumberOfAdults = 8;
            orders.AddV_ReservedOrdersRow(order);
            return order;
        }

        /// <summary>
        /// The live reservation holding the table on the date, if any.
        /// </summary>
        private static Guid? OrderOf(Guid table, DateTime date)
        {
            // Looks the table up for the date and the current business hour only, so a reservation
            // of the same table in another hour is not seen here.
            MealReservedDataSet.V_ReservedDiningTablesRow row = new ReservedOrder().GetAV_ReservedDiningTableByTableId(table, date, MealEnvironment.BusinessHour.Id);
            // A cancelled order's tables stay in the view with its status, listed after live ones.
            return row == null || row.Status == (byte)EnumReservedStatus.Cancel ? (Guid?)null : row.OrderId;
        }

        [Fact]
        public void AReservationIsSavedForTwoTablesWithANewCustomerAndCompanyMovedSwappedTrimmedAndCancelled()
        {
            Floor floor = new Floor(4);
            DateTime date = MealEnvironment.BusinessDate.AddDays(7);
            int hour = MealEnvironment.BusinessHour.Id;
            ReservedOrder reserved = new ReservedOrder();

            // Saved for two tables with a new customer and company.
            MealReservedDataSet.V_ReservedOrdersRow order = NewOrder(date, "李女士", "蓝天公司", "13900001111");
            // Saving with an empty table list throws a plain Exception, and the assertion pins its
            // message word for word.
            Assert.Equal("没有预订台位，不能保存", Assert.Throws<Exception>(() => reserved.SaveReservedOrders(order, new List<Guid>(), true, true, date)).Message);
            // The fourth argument is true here, where the order carries a company name, and false
            // in the later saves, whose company name is empty.
            reserved.SaveReservedOrders(order, new List<Guid> { floor.Tables[0], floor.Tables[1] }, true, true, date);
            CustomersRelationsDataSet.TempCustomersRow customer = new Customer().GetATempCustomer(order.CustomerId);
            Assert.Equal("李女士", customer.CustomerName);
            Assert.Equal("13900001111", customer.Mobile);
            // Saving fills CompanyId on the order row itself, so the customer record and the
            // company lookup can both be checked against it.
            Assert.Equal(order.CompanyId, customer.CompanyId);
            Assert.Equal("蓝天公司", new Company().GetACompany(order.CompanyId).CompanyName);

            // Looked up by id, by table and by date.
            Assert.Equal("李女士", reserved.GetAV_ReservedOrderById(order.Id).CustomerName);
            Assert.Equal((byte)EnumReservedStatus.Booked, reserved.GetAReservedOrderById(order.Id).Status);
            // Both sides are sorted, so the order in which the view returns the two tables does
            // not matter.
            Assert.Equal(new[] { floor.Tables[0], floor.Tables[1] }.OrderBy(t => t),
                reserved.GetV_ReservedDiningTablesByOrderId(order.Id).Cast<MealReservedDataSet.V_ReservedDiningTablesRow>().Select(t => t.DiningTableId).OrderBy(t => t));
            Assert.Equal(order.Id, OrderOf(floor.Tables[0], date));
            Assert.Contains(order.Id, reserved.QueryV_ReservedOrders(date, date.AddDays(1)).Cast<MealReservedDataSet.V_ReservedOrdersRow>().Select(o => o.Id));
            // Counts the reserved tables in the floor's area for the date and hour; at this point
            // only this order holds tables there, so the count is 2.
            Assert.Equal(2, reserved.GetV_ReservedDiningTables(floor.Area, date, hour).Count);

            // A second party cannot take a reserved table; it takes a free one.
            MealReservedDataSet.V_ReservedOrdersRow other = NewOrder(date, "赵先生", string.Empty, "0571-8888");
            // The expected message starts with the table's number as the dining-table lookup
            // returns it, so the check follows whatever number the table was given.
            string busy = new DiningTable().GetAV_DiningTable(floor.Tables[0]).DiningTableNo + "已有预订信息，请重新选择台位";
            Assert.Equal(busy, Assert.Throws<Exception>(() => reserved.SaveReservedOrders(other, new List<Guid> { floor.Tables[0] }, true, false, date)).Message);
            // Table 2 is free, so this save succeeds; the second customer's number ends up in
            // Telephone, whereas the first customer's went to Mobile.
            reserved.SaveReservedOrders(other, new List<Guid> { floor.Tables[2] }, true, false, date);
            Assert.Equal("0571-8888", new Customer().GetATempCustomer(other.CustomerId).Telephone);

            // Moved to a free table, swapped with another party's table, refused within one order.
            reserved.ChangeReservedTable(order.Id, floor.Tables[1], floor.Tables[3], date, hour);
            Assert.Null(OrderOf(floor.Tables[1], date));
            Assert.Equal(order.Id, OrderOf(floor.Tables[3], date));
            // Table 2 belongs to the second party, so the two orders trade tables: the first order
            // now holds 2 and 3, and the second holds 0.
            reserved.ChangeReservedTable(order.Id, floor.Tables[0], floor.Tables[2], date, hour);
            Assert.Equal(order.Id, OrderOf(floor.Tables[2], date));
            Assert.Equal(other.Id, OrderOf(floor.Tables[0], date));
            Assert.Equal("原台位和目的台位处于一个预订单，不用换台。",
                Assert.Throws<Exception>(() => reserved.ChangeReservedTable(order.Id, floor.Tables[2], floor.Tables[3], date, hour)).Message);
            // Table 1 was released by the first move, so there is no reservation on it to move
            // from.
            Assert.Equal("原台位没有预订", Assert.Throws<Exception>(() => reserved.ChangeReservedTable(order.Id, floor.Tables[1], floor.Tables[3], date, hour)).Message);

            // One reserved table deleted.
            reserved.DeleteAReservedDiningTable(order.Id, floor.Tables[3], date, hour);
            Assert.Null(OrderOf(floor.Tables[3], date));
            Assert.Equal(new[] { floor.Tables[2] }, reserved.GetV_ReservedDiningTablesByOrderId(order.Id).Cast<MealReservedDataSet.V_ReservedDiningTablesRow>().Select(t => t.DiningTableId));
            // Deleting the same table a second time finds nothing and throws, rather than passing
            // silently.
            Assert.Equal("没有找到要删除的台位", Assert.Throws<Exception>(() => reserved.DeleteAReservedDiningTable(order.Id, floor.Tables[3], date, hour)).Message);

            // Cancelled: the code reports success by throwing its message; the table is free again.
            Assert.Equal("订单取消成功", Assert.Throws<Exception>(() => reserved.CancelReservedOrders(order.Id)).Message);
            // The order can still be read by id after cancelling, now with the cancel status, and
            // its remaining table 2 no longer counts as held.
            Assert.Equal((byte)EnumReservedStatus.Cancel, reserved.GetAReservedOrderById(order.Id).Status);
            Assert.Null(OrderOf(floor.Tables[2], date));
            Assert.Equal("此预订单已经取消", Assert.Throws<Exception>(() => reserved.CancelReservedOrders(order.Id)).Message);
            // Table 2's view row still carries the cancelled order, so a change from it is refused
            // with the cancelled-order message, not the no-reservation one.
            Assert.Equal("此台位的预订单已经取消，不能换台", Assert.Throws<Exception>(() => reserved.ChangeReservedTable(order.Id, floor.Tables[2], floor.Tables[3], date, hour)).Message);
            // The second party's table 0 is untouched by the first order's cancellation.
            Assert.Equal(other.Id, OrderOf(floor.Tables[0], date));
        }

        [Fact]
        public void ThirdPartyBookingsAreSavedFoundAndYesterdaysDropped()
        {
            Floor floor = new Floor(1);
            ReservedOrder reserved = new ReservedOrder();
            // Booked on the business date itself, the date against which the third-party rows
            // below are stored and cleaned up.
            MealReservedDataSet.V_ReservedOrdersRow order = NewOrder(MealEnvironment.BusinessDate, "美团客人", string.Empty, "13800002222");
            reserved.SaveReservedOrders(order, new List<Guid> { floor.Tables[0] }, true, false, MealEnvironment.BusinessDate);
            // The arranged id of the order's single reserved table is what a third-party row
            // points at through ArrangedTableId.
            Guid arranged = reserved.GetV_ReservedDiningTablesByOrderId(order.Id)[0].ArrangedId;
            // A random eight-character suffix keeps the number unique across runs; the
            // earlier-dated copy uses the same number with -1 appended.
            string no = "MT" + Guid.NewGuid().ToString("N").Substring(0, 8), old = no + "-1";

            MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable bookings = new MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable();
            MealReservedDataSet.Meal_ThirdPartyReservationOrderRow booking = bookings.NewMeal_ThirdPartyReservationOrderRow();
            booking.Id = Guid.NewGuid();
            booking.ThirdPartyOrderNo = no;
            booking.ReservedOrderId = order.Id;
            booking.ArrangedTableId = arranged;
            booking.BusinessDate = MealEnvironment.BusinessDate;
            booking.BusinessHourId = MealEnvironment.BusinessHour.Id;
            bookings.AddMeal_ThirdPartyReservationOrderRow(booking);
            MealReservedDataSet.Meal_ThirdPartyReservationOrderRow yesterday = bookings.NewMeal_ThirdPartyReservationOrderRow();
            // Copying ItemArray carries over the order, table and business hour; then only the id,
            // number and date are changed, which makes a second row for the day before.
            yesterday.ItemArray = booking.ItemArray;
            yesterday.Id = Guid.NewGuid();
            yesterday.ThirdPartyOrderNo = old;
            yesterday.BusinessDate = MealEnvironment.BusinessDate.AddDays(-1);
            bookings.AddMeal_ThirdPartyReservationOrderRow(yesterday);
            reserved.SaveThirdPartyReserved(bookings);

            Assert.Equal(order.Id, reserved.GetThirdPartyReservedbyOrderNo(no).ReservedOrderId);
            Assert.Equal(no, reserved.GetThirdPartyReservedbyReservedOrderId(order.Id).ThirdPartyOrderNo);
            Assert.Equal(no, reserved.GetThirdPartyReservedbyArrangedTableId(arranged).ThirdPartyOrderNo);
            // The earlier-dated row is stored, as the count below shows, yet the lookup by its
            // number does not find it, while today's row is found by number, by order and by
            // table.
            Assert.Null(reserved.GetThirdPartyReservedbyOrderNo(old));
            Assert.Equal(1L, (long)Floor.Scalar("select count(*) from dbo.Meal_ThirdPartyReservationOrder where ThirdPartyOrderNo = '{0}'", old));

            // Removes the row dated before the business date and keeps the one on it.
            reserved.DeleteThirdPartyByBusinessDate();
            Assert.Equal(0L, (long)Floor.Scalar("select count(*) from dbo.Meal_ThirdPartyReservationOrder where ThirdPartyOrderNo = '{0}'", old));
            Assert.Equal(order.Id, reserved.GetThirdPartyReservedbyOrderNo(no).ReservedOrderId);
        }
    }
}
