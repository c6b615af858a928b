/*
 * Reads and writes table reservations: reserved orders, the tables and dishes booked for them, the
 * arrangements that tie orders to dining tables, third-party reservation orders and the phone-call
 * log. Every adapter goes through TableAdapterBase with its arguments bound in order as @p0, @p1
 * and on, and yes-or-no questions test a Scalar result against null. Byte statuses are bound as
 * short, and most business dates are cut with .Date to match the stored day. CopyToTables needs
 * Meal_ArrangedTables rows that already link the order to its tables through AssociatedOrderId.
 */
using System;
using System.Collections.Generic;

namespace Obneza.HsHotelDAL.MealDAL.MealReservedDataSetTableAdapters
{
    public class ReservedOrdersTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.ReservedOrdersDataTable GetData()
        {
            return GetData<MealReservedDataSet.ReservedOrdersDataTable>("select * from dbo.ReservedOrders order by ArriveDatetime");
        }

        public MealReservedDataSet.ReservedOrdersDataTable GetDataById(Guid id)
        {
            return GetData<MealReservedDataSet.ReservedOrdersDataTable>("select * from dbo.ReservedOrders where Id = @p0", id);
        }

        public int UpdateStatus(byte status, Guid id)
        {
            // The status is bound as short and comes first as @p0, with the Id second as @p1.
            return Execute("update dbo.ReservedOrders set Status = @p0 where Id = @p1", (short)status, id);
        }

        public bool HasDeposit(Guid id)
        {
            // True only when Scalar returns a value, which the select yields only for an existing
            // order with Deposit above 0; a missing order and a zero deposit both give false.
            return Scalar("select 1 from dbo.ReservedOrders where Id = @p0 and Deposit > 0", id) != null;
        }

        public string GetDepositPaymentMethodName(Guid id)
        {
            // The inner join yields no row when the order is missing or its DepositPaymentMethodId
            // matches no payment method.
            return (string)Scalar("select m.PaymentMethodName from dbo.ReservedOrders o join dbo.PaymentMethods m on m.Id = o.DepositPaymentMethodId where o.Id = @p0", id);
        }
    }

    public class V_ReservedOrdersTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.V_ReservedOrdersDataTable GetData()
        {
            return GetData<MealReservedDataSet.V_ReservedOrdersDataTable>("select * from dbo.V_ReservedOrders order by ArriveDatetime");
        }

        public MealReservedDataSet.V_ReservedOrdersDataTable GetDataById(Guid id)
        {
            return GetData<MealReservedDataSet.V_ReservedOrdersDataTable>("select * from dbo.V_ReservedOrders where Id = @p0", id);
        }

        public MealReservedDataSet.V_ReservedOrdersDataTable GetDataByBusinessDate(DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.V_ReservedOrdersDataTable>("select * from dbo.V_ReservedOrders where BusinessDate = @p0 and BusinessHourId = @p1 order by ArriveDatetime", businessDate.Date, businessHourId);
        }

        /// <summary>
        /// Orders arriving from beginTime to endTime, of a period and a status; a null leaves its
        /// condition out.
        /// </summary>
        public MealReservedDataSet.V_ReservedOrdersDataTable Query(DateTime? beginTime, DateTime? endTime, int? businessHourId, byte? status)
        {
            // Starting with where true lets every optional condition begin with and, whichever of
            // them are given; with no argument given, every order is returned.
            string sql = "select * from dbo.V_ReservedOrders where true";
            List<object> values = new List<object>();
            if (beginTime.HasValue)
            {
                // Each placeholder takes values.Count before its value is added, so the numbers
                // stay contiguous: with only endTime and status given, the text is ArriveDatetime
                // <= @p0 and Status = @p1. Both time bounds are inclusive.
                sql += " and ArriveDatetime >= @p" + values.Count;
                values.Add(beginTime.Value);
            }
            if (endTime.HasValue)
            {
                sql += " and ArriveDatetime <= @p" + values.Count;
                values.Add(endTime.Value);
            }
            if (businessHourId.HasValue)
            {
                sql += " and BusinessHourId = @p" + values.Count;
                values.Add(businessHourId.Value);
            }
            if (status.HasValue)
            {
                sql += " and Status = @p" + values.Count;
                values.Add((short)status.Value);
            }
            return GetData<MealReservedDataSet.V_ReservedOrdersDataTable>(sql + " order by ArriveDatetime", values.ToArray());
        }
    }

    public class V_ReservedDiningTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The shared select ends in a space, so each method appends its where or order by clause
        /// directly.
        /// </summary>
        private const string Select = "select * from dbo.V_ReservedDiningTables ";

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetData()
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "order by BusinessDate, BusinessHourId, DiningTableNo");
        }

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByOrderId(Guid orderId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where OrderId = @p0 order by DiningTableNo", orderId);
        }

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByBusinessDate(DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where BusinessDate = @p0 and BusinessHourId = @p1 order by DiningTableNo", businessDate.Date, businessHourId);
        }

        /// <summary>
        /// Same as GetDataByOrderId(Guid), but narrowed to one period of one day.
        /// </summary>
        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByOrderId(DateTime businessDate, int businessHourId, Guid orderId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where BusinessDate = @p0 and BusinessHourId = @p1 and OrderId = @p2 order by DiningTableNo", businessDate.Date, businessHourId, orderId);
        }

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByAreaId(Guid areaId, DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where DiningAreaId = @p0 and BusinessDate = @p1 and BusinessHourId = @p2 order by DiningTableNo", areaId, businessDate.Date, businessHourId);
        }

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByAreaId(Guid areaId, DateTime businessDate, int businessHourId, Guid orderId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where DiningAreaId = @p0 and BusinessDate = @p1 and BusinessHourId = @p2 and OrderId = @p3 order by DiningTableNo", areaId, businessDate.Date, businessHourId, orderId);
        }

        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByTableId(Guid tableId, Guid orderId, DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where DiningTableId = @p0 and OrderId = @p1 and BusinessDate = @p2 and BusinessHourId = @p3", tableId, orderId, businessDate.Date, businessHourId);
        }

        /// <summary>
        /// The table's reservations in the period, a live one (not of a cancelled order) first.
        /// </summary>
        public MealReservedDataSet.V_ReservedDiningTablesDataTable GetDataByTableId(Guid tableId, DateTime businessDate, int businessHourId, byte cancelStatus)
        {
            // order by Status = @p3 sorts false before true, so reservations whose Status differs
            // from cancelStatus come first, newest ResvervedDatetime first within each group; e.g.
            // a live one made at 10:00 comes before a cancelled one made at 11:00.
            return GetData<MealReservedDataSet.V_ReservedDiningTablesDataTable>(Select + "where DiningTableId = @p0 and BusinessDate = @p1 and BusinessHourId = @p2 order by Status = @p3, ResvervedDatetime desc", tableId, businessDate.Date, businessHourId, (short)cancelStatus);
        }
    }

    public class Reserved_OrderFoodsTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.Reserved_OrderFoodsDataTable GetDataByOrderId(Guid orderId)
        {
            return GetData<MealReservedDataSet.Reserved_OrderFoodsDataTable>("select * from dbo.Reserved_OrderFoods where ReservedOrderId = @p0", orderId);
        }

        public bool HasFoods(Guid orderId, Guid tableId)
        {
            // limit 1 stops at the first match, so any dish of the order on this table makes the
            // result true.
            return Scalar("select 1 from dbo.Reserved_OrderFoods where ReservedOrderId = @p0 and DiningTableId = @p1 limit 1", orderId, tableId) != null;
        }

        /// <summary>
        /// Copies the order's dishes for the whole order (no table) to each of its tables that has
        /// none of its own yet.
        /// </summary>
        public int CopyToTables(Guid orderId)
        {
            // Each whole-order dish (DiningTableId null) is paired with every Meal_ArrangedTables
            // row of the order. It is inserted with that table's Id, a new Id and the same FoodId,
            // Quantity and Price. The not exists test sees the table as it was before this
            // statement, so a table that already had rows for the order is skipped. With 3
            // whole-order dishes and tables A and B, where B has its own rows, 3 rows go to A.
            return Execute("insert into dbo.Reserved_OrderFoods (Id, ReservedOrderId, DiningTableId, FoodId, Quantity, Price) "
                + "select gen_random_uuid(), f.ReservedOrderId, a.DiningTableId, f.FoodId, f.Quantity, f.Price "
                + "from dbo.Reserved_OrderFoods f join dbo.Meal_ArrangedTables a on a.AssociatedOrderId = f.ReservedOrderId "
                + "where f.ReservedOrderId = @p0 and f.DiningTableId is null and not exists "
                + "(select 1 from dbo.Reserved_OrderFoods g where g.ReservedOrderId = @p0 and g.DiningTableId = a.DiningTableId)", orderId);
        }
    }

    public class ReserverOrderFoodCommentTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.ReserverOrderFoodCommentDataTable GetDataByOrderId(Guid orderId)
        {
            return GetData<MealReservedDataSet.ReserverOrderFoodCommentDataTable>("select * from dbo.ReserverOrderFoodComment where ReservedOrderId = @p0", orderId);
        }
    }

    public class GetArrangedTableStatusTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Every table with the status of its latest arrangement in the period (reserved
        /// included), free when it has none.
        /// </summary>
        public MealReservedDataSet.GetArrangedTableStatusDataTable GetData(DateTime businessDate, int businessHourId)
        {
            // For each dining table, the subquery takes the latest arrangement of the period by
            // ArrangeDatetime whose Status is not 1; a table with no such arrangement gets 1
            // through coalesce. Every table is listed, in DiningTableNo order.
            return GetData<MealReservedDataSet.GetArrangedTableStatusDataTable>(
                "select t.Id as DiningTableId, t.DiningTableNo, t.DiningTableName, coalesce((select a.Status from dbo.Meal_ArrangedTables a "
                + "where a.DiningTableId = t.Id and a.BusinessDate = @p0 and a.BusinessHourId = @p1 and a.Status <> 1 "
                + "order by a.ArrangeDatetime desc limit 1), 1) as TableStatus from dbo.DiningTables t order by t.DiningTableNo", businessDate.Date, businessHourId);
        }
    }

    public class MealArrangedTablesTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.MealArrangedTablesDataTable GetDataById(Guid id)
        {
            return GetData<MealReservedDataSet.MealArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where Id = @p0", id);
        }

        public int DeleteByOrderId(Guid orderId, Guid tableId)
        {
            // Removes the order's arrangement rows on this one table; the order's other tables
            // stay.
            return Execute("delete from dbo.Meal_ArrangedTables where AssociatedOrderId = @p0 and DiningTableId = @p1", orderId, tableId);
        }
    }

    public class Meal_ThirdPartyReservationOrderTableAdapter : TableAdapterBase
    {
        private const string Select = "select * from dbo.Meal_ThirdPartyReservationOrder where BusinessDate = @p1 and BusinessHourId = @p2 and ";

        public MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable GetDataByOrderNo(string orderNo, DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable>(Select + "ThirdPartyOrderNo = @p0", orderNo, businessDate.Date, businessHourId);
        }

        public MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable GetDataByReservedOrderId(Guid reservedOrderId, DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable>(Select + "ReservedOrderId = @p0", reservedOrderId, businessDate.Date, businessHourId);
        }

        public MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable GetDataByArrangedTableId(Guid arrangedTableId, DateTime businessDate, int businessHourId)
        {
            return GetData<MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable>(Select + "ArrangedTableId = @p0", arrangedTableId, businessDate.Date, businessHourId);
        }

        public int DeleteByBusinessDate(DateTime businessDate)
        {
            // Clears the third-party orders of that one day only.
            return Execute("delete from dbo.Meal_ThirdPartyReservationOrder where BusinessDate = @p0", businessDate.Date);
        }

        public int Update(MealReservedDataSet.Meal_ThirdPartyReservationOrderDataTable table)
        {
            return Update(table, "Meal_ThirdPartyReservationOrder");
        }
    }

    public class MealOrderFoodsListTableAdapter : TableAdapterBase
    {
        public MealReservedDataSet.MealOrderFoodsListDataTable GetDataByBillId(Guid billId)
        {
            // Goes from dish to captain's order to arranged table, so only dishes whose arranged
            // table carries this BillId are returned.
            return GetData<MealReservedDataSet.MealOrderFoodsListDataTable>("select f.Id, f.FoodId, f.Quantity, f.Price from dbo.Meal_OrderFoods f "
                + "join dbo.Meal_CaptainsOrders c on c.Id = f.CaptainsOrderId join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId where a.BillId = @p0", billId);
        }
    }

    /// <summary>
    /// The phone-call log (Meal_TelephoneCall).
    /// </summary>
    public class DBTelephoneCall : TableAdapterBase
    {
        public int Update(bool isReply, Guid id)
        {
            // Sets only the reply flag; CustomerId keeps its value.
            return Execute("update dbo.Meal_TelephoneCall set IsReply = @p0 where Id = @p1", isReply, id);
        }

        public int Update(bool isReply, Guid customerId, Guid id)
        {
            return Execute("update dbo.Meal_TelephoneCall set IsReply = @p0, CustomerId = @p1 where Id = @p2", isReply, customerId, id);
        }

        /// <summary>
        /// The calls of the server's current day.
        /// </summary>
        public MealReservedDataSet.Meal_TelephoneCallDataTable Get()
        {
            // current_date is the database server's date, so the day starts at the server's
            // midnight.
            return GetData<MealReservedDataSet.Meal_TelephoneCallDataTable>("select * from dbo.Meal_TelephoneCall where CallTime >= current_date order by CallTime desc");
        }

        public MealReservedDataSet.Meal_TelephoneCallDataTable Get(DateTime beginTime, DateTime endTime, bool isReply)
        {
            // between includes both ends, so calls made exactly at beginTime or endTime are
            // listed, newest first.
            return GetData<MealReservedDataSet.Meal_TelephoneCallDataTable>("select * from dbo.Meal_TelephoneCall where CallTime between @p0 and @p1 and IsReply = @p2 order by CallTime desc", beginTime, endTime, isReply);
        }

        public MealReservedDataSet.Meal_TelephoneCallDataTable Get(DateTime beginTime, DateTime endTime)
        {
            return GetData<MealReservedDataSet.Meal_TelephoneCallDataTable>("select * from dbo.Meal_TelephoneCall where CallTime between @p0 and @p1 order by CallTime desc", beginTime, endTime);
        }
    }
}
