/*
 * These tests run the front-desk business classes against the shared database: waiting-queue
 * tickets and their status changes, the repast count for a phone number, chat-app booking
 * requests, incoming phone calls, and filling a ListView with reserved tables and their status
 * images. WaitTypes sets up the two ticket types the queue tests rely on and skips the setup if it
 * is already there. Ticket and Detail wrap issuing a ticket and reading back its row. Rows are
 * inserted through DBHelper SQL or the typed data tables and read back through the business
 * classes. The Collection attribute keeps these tests from running in parallel with FloorTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class FrontDeskTests
    {
        /// <summary>
        /// Two ticket types in use: A for 1–2 people, C for 5–8 (3–4 fall in the gap).
        /// </summary>
        private static void WaitTypes()
        {
            WaitTable waitTable = new WaitTable();
            // If W1 already exists, setup stops, so repeated runs do not add the types twice.
            if (waitTable.SelectWaitTableType("W1", "小桌") > 0)
            {
                return;
            }
            WaitTableDataSet.Wait_WaitTableTypeDataTable types = new WaitTableDataSet.Wait_WaitTableTypeDataTable();
            types.AddWait_WaitTableTypeRow(Guid.NewGuid(), "W2", "大桌", "C", 5, 8, false);
            types.AddWait_WaitTableTypeRow(Guid.NewGuid(), "W1", "小桌", "A", 1, 2, false);
            waitTable.UpdateWaitTableType(types);
            // The lookup with W1 and a different name still returns 1.
            Assert.Equal(1, waitTable.SelectWaitTableType("W1", "其他"));
        }

        /// <summary>
        /// Issues a ticket for a party of the given size and turns the returned id string into a
        /// Guid. If the call fails, the assertion shows the error text.
        /// </summary>
        private static string Ticket(WXTakeWait take, int people, out Guid id)
        {
            string error = null, no = null, waitId = null;
            Assert.True(take.GetWaitNo4Bussiness(people, "13800000000", ref error, ref no, ref waitId), error);
            id = new Guid(waitId);
            return no;
        }

        private static WaitTableDataSet.Wait_WaitDetailsRow Detail(Guid id)
        {
            // Reads the ticket's single stored row, so each call sees the latest status and
            // counters.
            return new WaitTable().GetWaitDetailsById(id)[0];
        }

        [Fact]
        public void WaitTicketsFollowThePartySizeAndMoveThroughTheQueue()
        {
            WaitTypes();
            WXTakeWait take = new WXTakeWait();
            Guid a1, a2, c1;
            string first = Ticket(take, 2, out a1), second = Ticket(take, 2, out a2), big = Ticket(take, 6, out c1);
            Assert.Matches("^A[0-9]{3}$", first);
            // Tickets of one type take consecutive three-digit numbers after the type letter. For
            // example, A014 is followed by A015.
            Assert.Equal("A" + (int.Parse(first.Substring(1)) + 1).ToString("000"), second);
            Assert.Matches("^C[0-9]{3}$", big);
            Assert.Equal("大桌", take.GetWaitTypeName(c1));
            Assert.True(Detail(a1).IsNeedCallPrint);
            // Tickets issued through GetWaitNo4Bussiness are stored with WaitSource 2 and are
            // flagged for printing.
            Assert.Equal(2, Detail(a1).WaitSource);

            int before1 = 0, before2 = 0;
            Assert.True(take.getWaitStatusByNo(a1, ref before1));
            Assert.True(take.getWaitStatusByNo(a2, ref before2));
            // The later ticket has one more party waiting ahead of it. In the view,
            // WaitCountBefore runs 0, 1, 2… in row order.
            Assert.Equal(before1 + 1, before2);
            WaitTableDataSet.Wait_V_WaitViewDataTable view = new WaitTable().GetVWaitView(Detail(a1).BuessinessDate, Detail(a1).WaitTableTypeID);
            Assert.Equal(Enumerable.Range(0, view.Count), view.Cast<WaitTableDataSet.Wait_V_WaitViewRow>().Select(r => r.WaitCountBefore));

            // Calling a ticket raises CallTimes to 1, flags it for sound, and lists it among the
            // numbers called on that business date.
            Assert.True(take.callWaitNo(a1));
            Assert.Equal(1, Detail(a1).CallTimes);
            Assert.True(Detail(a1).IsNeedCallSound);
            Assert.Contains(a1, new WaitTable().GetCalledNumber(Detail(a1).BuessinessDate).Cast<WaitTableDataSet.Wait_WaitDetailsRow>().Select(r => r.id));

            // Cancelling through cancelWaitNo sets status 16 and takes the ticket out of the
            // count, so the second ticket's count drops to what the first one had.
            Assert.True(take.cancelWaitNo(a1));
            Assert.Equal(16, Detail(a1).WaitStatus);
            Assert.True(take.getWaitStatusByNo(a2, ref before2));
            Assert.Equal(before1, before2);
            // rollbackWaiting puts the cancelled ticket back to status 1. waitOpenTable then sets
            // status 2 and moves the ticket into the past-ticket list.
            Assert.True(take.rollbackWaiting(a1));
            Assert.Equal(1, Detail(a1).WaitStatus);
            Assert.True(take.waitOpenTable(a1));
            Assert.Equal(2, Detail(a1).WaitStatus);
            Assert.Contains(a1, take.GetPastWaitNoList().Cast<WaitTableDataSet.Wait_WaitDetailsRow>().Select(r => r.id));
            // cancelWaitNo4Bussiness leaves status 4, not the 16 set by cancelWaitNo.
            Assert.True(take.cancelWaitNo4Bussiness(c1));
            Assert.Equal(4, Detail(c1).WaitStatus);

            Guid unknown = Guid.NewGuid();
            int none = 0;
            Assert.False(take.getWaitStatusByNo(unknown, ref none));
            // Every call returns false for an unknown id. Because || only stops at a true result,
            // all four calls run here.
            Assert.False(take.callWaitNo(unknown) || take.cancelWaitNo(unknown) || take.rollbackWaiting(unknown) || take.waitOpenTable(unknown));
        }

        [Fact]
        public void PartiesOutsideTheTypesTakeTheNearestTypeOrNone()
        {
            WaitTypes();
            WXTakeWait take = new WXTakeWait();
            Guid id;
            // A party of 0 is below every type and gets the nearest type, A. A party of 12 is
            // above every type and gets C.
            Assert.StartsWith("A", Ticket(take, 0, out id));
            Assert.StartsWith("C", Ticket(take, 12, out id));
            string error = null, no = null, waitId = null;
            // A party of 3 falls in the gap between A (up to 2) and C (from 5). No ticket is
            // issued, and the error text is set.
            Assert.False(take.GetWaitNo4Bussiness(3, "13800000000", ref error, ref no, ref waitId));
            Assert.Equal("未找到等位信息", error);
            // GetWaitNo succeeds for a party of 1 and stores the ticket with WaitSource 4, not the
            // 2 used by GetWaitNo4Bussiness.
            Assert.True(take.GetWaitNo(Guid.NewGuid(), 1, "13800000001", ref error, ref no, ref waitId));
            Assert.Equal(4, Detail(new Guid(waitId)).WaitSource);
        }

        [Fact]
        public void RepastCountComesFromTheCustomersBillsOrTheirTickets()
        {
            WaitTypes();
            Guid customer = Guid.NewGuid(), temp = Guid.NewGuid();
            // Sets up one saved customer with two bills for today and one temporary customer with
            // no bills. The temporary customer's number then takes two tickets below.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Customers (Id, No, CustomerName, Mobile) values ('{0}', 'K1', '老顾客', '13911110001');"
                + "insert into dbo.Meal_Bills (Id, BusinessDate, CustomerId) values (gen_random_uuid(), current_date, '{0}'), (gen_random_uuid(), current_date, '{0}');"
                + "insert into dbo.TempCustomers (Id, No, CustomerName, Mobile) values ('{1}', 'T1', '新顾客', '13911110002')", customer, temp));
            WXTakeWait take = new WXTakeWait();
            string error = null, no = null, waitId = null;
            take.GetWaitNo4Bussiness(2, "13911110002", ref error, ref no, ref waitId);
            take.GetWaitNo4Bussiness(1, "13911110002", ref error, ref no, ref waitId);

            int count = 0;
            // Three cases are checked: the saved customer's two bills give 3, the temporary
            // customer's two tickets give 2, and an unknown number gives 1. count is not reset
            // between calls, so each assertion also shows that the call overwrites it.
            take.GetRepastCount("13911110001", ref count);
            Assert.Equal(3, count);
            take.GetRepastCount("13911110002", ref count);
            Assert.Equal(2, count);
            take.GetRepastCount("13911119999", ref count);
            Assert.Equal(1, count);
        }

        [Fact]
        public void ChatAppBookingRequestsAreListedAnsweredAndLinked()
        {
            DateTime since = HsHotelEnvironment.GetServerDatetime();
            WeixinReservation reservation = new WeixinReservation();
            WeixinReserved.Meal_WXReservationFoodsDataTable requests = new WeixinReserved.Meal_WXReservationFoodsDataTable();
            Guid customer = Guid.NewGuid(), order = Guid.NewGuid();
            // Request 501 has status 1 and no reserved order, because the Guid.Empty placeholder
            // is replaced with null. Request 502 has status 4 and is linked to an order. Both
            // times start a second or two after since.
            WeixinReserved.Meal_WXReservationFoodsRow booking = requests.AddMeal_WXReservationFoodsRow(Guid.NewGuid(), 501, customer, Guid.Empty, 1, since.AddSeconds(1), since.AddHours(3), 4, null);
            booking.SetReservedOrderIdNull();
            requests.AddMeal_WXReservationFoodsRow(Guid.NewGuid(), 502, customer, order, 4, since.AddSeconds(2), since.AddHours(4), 2, null);
            reservation.UpdataWXResevation(requests);

            // Only the open request 501 is listed as a new request after since. Request 502, with
            // status 4, shows up among the cancel requests.
            Assert.Equal(new[] { 501 }, reservation.GetReservationRequest(since).Cast<WeixinReserved.Meal_WXReservationFoodsRow>().Select(r => r.MySQLreservedId));
            Assert.Contains(502, reservation.GetCancelReservationRequest().Cast<WeixinReserved.Meal_WXReservationFoodsRow>().Select(r => r.MySQLreservedId));

            WeixinReserved.Meal_WXReservationFoodsRow request = reservation.GetReservationRequest(since)[0];
            // Answering a request means setting status 2, linking a reserved order and writing a
            // reply comment, then saving that one row.
            request.RequestStatus = 2;
            request.ReservedOrderId = Guid.NewGuid();
            request.Comment = "已为您预留8号桌";
            reservation.UpdataWXResevationRow(request);

            // Once answered, the request drops out of the new-request list. It can be found
            // through its reserved order id and is listed among reserved requests.
            Assert.Empty(reservation.GetReservationRequest(since));
            WeixinReserved.Meal_WXReservationFoodsDataTable linked = reservation.GetACustomerByReservedId(request.ReservedOrderId);
            Assert.Equal(customer, linked[0].CustomerId);
            Assert.Equal("已为您预留8号桌", linked[0].Comment);
            Assert.Contains(request.Id, reservation.GetReservedRequest().Cast<WeixinReserved.Meal_WXReservationFoodsRow>().Select(r => r.Id));
            Assert.Equal(2, reservation.GetData().Cast<WeixinReserved.Meal_WXReservationFoodsRow>().Count(r => r.CustomerId == customer));
        }

        [Fact]
        public void PhoneCallsAreListedMarkedRepliedAndLinkedToACustomer()
        {
            Guid call = Guid.NewGuid(), old = Guid.NewGuid(), customer = Guid.NewGuid();
            // One call is logged now and one two days earlier, using database-side timestamps so
            // that dates are compared on the server clock.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Meal_TelephoneCall (Id, Telephone, CallTime) values ('{0}', '13700000001', localtimestamp), "
                + "('{1}', '13700000002', localtimestamp - interval '2 days')", call, old));
            TelephoneCall calls = new TelephoneCall();
            Func<MealReservedDataSet.Meal_TelephoneCallDataTable, Guid[]> ids = t => t.Cast<MealReservedDataSet.Meal_TelephoneCallRow>().Select(r => r.Id).ToArray();
            DateTime now = HsHotelEnvironment.GetServerDatetime();

            // GetDataByCurDate returns only today's call. The three-day window from GetDataByDate
            // also includes the older one.
            Assert.Contains(call, ids(calls.GetDataByCurDate()));
            Assert.DoesNotContain(old, ids(calls.GetDataByCurDate()));
            Assert.Contains(old, ids(calls.GetDataByDate(now.AddDays(-3), now)));
            // Marking the call as replied updates one row and removes it from the unreplied list
            // for the window, while the older call stays in that list.
            Assert.Equal(1, calls.UpdateIsReply(true, call));
            Assert.DoesNotContain(call, ids(calls.GetDataByDateAndIsReply(now.AddDays(-3), now, false)));
            Assert.Contains(old, ids(calls.GetDataByDateAndIsReply(now.AddDays(-3), now, false)));

            // UpdateCustomerIdAndIsReply marks the older call as replied and links it to the
            // customer in the same update. It then appears in the replied list with that customer
            // id.
            Assert.Equal(1, calls.UpdateCustomerIdAndIsReply(true, customer, old));
            MealReservedDataSet.Meal_TelephoneCallRow linked = calls.GetDataByDateAndIsReply(now.AddDays(-3), now, true).Cast<MealReservedDataSet.Meal_TelephoneCallRow>().Single(r => r.Id == old);
            Assert.Equal(customer, linked.CustomerId);
        }

        [Fact]
        public void ReservedTablesOfAnAreaFillTheListWithTheirStatusImages()
        {
            Guid area = Guid.NewGuid(), hall = Guid.NewGuid(), room = Guid.NewGuid();
            // Creates an area with two tables: B01 at level 0 and V01 at level 1. The different
            // levels show up as different image ranges below.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.DiningAreas (Id, DiningAreaNo, DiningAreaName) values ('{0}', '90', '二楼');"
                + "insert into dbo.DiningTables (Id, DiningTableNo, DiningTableName, DiningAreaId, LevelType) values ('{1}', 'B01', '八号桌', '{0}', 0), ('{2}', 'V01', '牡丹厅', '{0}', 1)",
                area, hall, room));
            DateTime date = new DateTime(2030, 5, 1), arrive = date.AddHours(18);
            MealReservedDataSet.V_ReservedOrdersDataTable orders = new MealReservedDataSet.V_ReservedOrdersDataTable();
            MealReservedDataSet.V_ReservedOrdersRow order = orders.NewV_ReservedOrdersRow();
            order.Id = Guid.NewGuid();
            order.CustomerId = Guid.NewGuid();
            order.CustomerName = "王先生";
            order.CompanyName = "海风公司";
            order.Telephone = "13500000000";
            order.Status = (byte)EnumReservedStatus.Booked;
            order.BusinessDate = date;
            order.BusinessHourId = 1;
            order.ArriveDatetime = arrive;
            order.ResvervedDatetime = date.AddDays(-3);
            order.NumberOfAdults = 10;
            orders.AddV_ReservedOrdersRow(order);
            DBReservedOrder reserved = new DBReservedOrder();
            // Saves the booking and reserves both tables for that business date.
            reserved.SaveReservedOrders(order, new List<Guid> { hall, room }, date);

            ListView list = new ListView();
            // The arrival lies far from the current server time, so the red alarm color is not
            // applied.
            ListViewAddItem filler = new ListViewAddItem { LvTableInfo = list, AlarmTime = 30, AlermColor = System.Drawing.Color.Red };
            filler.BindingListView_List(reserved.GetV_ReservedDiningTables(area, date, 1));
            // Each item's text is the table number followed by its name in brackets.
            Assert.Equal(new[] { "B01(八号桌)", "V01(牡丹厅)" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            // Booked tables use state image 3 at level 0 and 7 at level 1. After cancelling, they
            // show 0 and 4, so level 1 is offset by 4.
            Assert.Equal(new[] { 3, 7 }, list.Items.Cast<ListViewItem>().Select(i => i.StateImageIndex));
            // Sub-items 1 to 3 hold the customer name and company joined by a space, the phone
            // number, and a "×" mark. Sub-item 6 holds the adult count.
            Assert.Equal(new[] { "王先生 海风公司", "13500000000", "×" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(3).Select(s => s.Text));
            Assert.Equal("10", list.Items[0].SubItems[6].Text);
            Assert.NotEqual(System.Drawing.Color.Red, list.Items[0].ForeColor);

            // Cancelling the order sets it to Cancel and frees its tables. After a refresh, column
            // 3 shows the cancel text for both tables.
            reserved.CancelReservedOrders(reserved.GetAV_ReservedOrderById(order.Id), EnumReservedStatus.Cancel, EnumDiningTableStatus.Free);
            filler.RefreshListView_List(reserved.GetV_ReservedDiningTables(area, date, 1));
            Assert.Equal(new[] { "取消", "取消" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
            Assert.Equal(new[] { 0, 4 }, list.Items.Cast<ListViewItem>().Select(i => i.StateImageIndex));

            MealBusinessDataSet.V_DiningTablesDataTable tables = new MealBusinessDataSet.V_DiningTablesDataTable();
            foreach (object[] values in new[] { new object[] { hall, "B01", "八号桌", (byte)0, (byte)EnumDiningTableStatus.Settle },
                new object[] { room, "V01", "牡丹厅", (byte)1, (byte)EnumDiningTableStatus.Dining } })
            {
                MealBusinessDataSet.V_DiningTablesRow table = tables.NewV_DiningTablesRow();
                table.Id = (Guid)values[0];
                table.DiningTableNo = (string)values[1];
                table.DiningTableName = (string)values[2];
                table.LevelType = (byte)values[3];
                table.TableStatus = (byte)values[4];
                table.DiningAreaId = Guid.Empty;
                tables.AddV_DiningTablesRow(table);
            }
            // Filling the same list from table rows switches it to large icons. A settled level-0
            // table shows image 2, and a level-1 table still dining shows image 5.
            filler.BindingListView_Map(tables);
            Assert.Equal(View.LargeIcon, list.View);
            Assert.Equal(new[] { 2, 5 }, list.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
        }
    }
}
