/*
 * Reads and changes table reservations: orders, the dining tables held for them in a business date
 * and period, their pre-ordered dishes and dish notes, and third-party reservation records. Most
 * methods are a single generated-adapter call, and the single-row lookups return the first row or
 * null. SaveReservedOrders, CancelReservedOrders and DeleteReservedOrders touch both the order and
 * its tables. They run raw SQL through TableAdapterBase.Execute, with arguments bound in order to
 * @p0, @p1 and so on, inside one Npgsql transaction. They match arranged-table rows by
 * AssociatedOrderId and the Reserved status.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealReservedDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.MealReservedDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// A reserved table is a Meal_ArrangedTables row of the order (AssociatedOrderId) with status
    /// Reserved in the order's business date and period.
    /// </summary>
    public class DBReservedOrder : IReservedOrder
    {
        public ReservedOrdersDataTable GetAllReservedOrders()
        {
            return new ReservedOrdersTableAdapter().GetData();
        }

        public V_ReservedOrdersDataTable GetAllV_ReservedOrders()
        {
            return new V_ReservedOrdersTableAdapter().GetData();
        }

        public V_ReservedOrdersDataTable QueryAllV_ReservedOrders(DateTime? beginTime, DateTime? endTime, int? businessHourId, EnumReservedStatus? status)
        {
            // The status enum is narrowed to a nullable byte for the query, and null stays null.
            return new V_ReservedOrdersTableAdapter().Query(beginTime, endTime, businessHourId, status.HasValue ? (byte?)status.Value : null);
        }

        public V_ReservedOrdersDataTable QueryAllV_ReservedOrders(DateTime? beginTime, DateTime? endTime)
        {
            // The same query, with the period and the status both passed as null.
            return new V_ReservedOrdersTableAdapter().Query(beginTime, endTime, null, null);
        }

        public ReservedOrdersRow GetAReservedOrderById(Guid id)
        {
            ReservedOrdersDataTable table = new ReservedOrdersTableAdapter().GetDataById(id);
            // Returns null when the id matches nothing; otherwise returns the first row.
            return table.Count == 0 ? null : table[0];
        }

        public V_ReservedOrdersRow GetAV_ReservedOrderById(Guid id)
        {
            V_ReservedOrdersDataTable table = new V_ReservedOrdersTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public V_ReservedOrdersDataTable GetV_ReservedOrders(DateTime businessDate, int businessHourId)
        {
            return new V_ReservedOrdersTableAdapter().GetDataByBusinessDate(businessDate, businessHourId);
        }

        public V_ReservedDiningTablesDataTable GetAllV_ReservedDiningTables()
        {
            return new V_ReservedDiningTablesTableAdapter().GetData();
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTablesByOrderId(Guid orderId)
        {
            return new V_ReservedDiningTablesTableAdapter().GetDataByOrderId(orderId);
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHourId)
        {
            return new V_ReservedDiningTablesTableAdapter().GetDataByBusinessDate(businessDate, businessHourId);
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(DateTime businessDate, int businessHourId, Guid orderId)
        {
            return new V_ReservedDiningTablesTableAdapter().GetDataByOrderId(businessDate, businessHourId, orderId);
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHourId)
        {
            return new V_ReservedDiningTablesTableAdapter().GetDataByAreaId(areaId, businessDate, businessHourId);
        }

        public V_ReservedDiningTablesDataTable GetV_ReservedDiningTables(Guid areaId, DateTime businessDate, int businessHourId, Guid orderId)
        {
            return new V_ReservedDiningTablesTableAdapter().GetDataByAreaId(areaId, businessDate, businessHourId, orderId);
        }

        public V_ReservedDiningTablesRow GetAV_ReservedDiningTable(Guid tableId, Guid orderId, DateTime businessDate, int businessHourId)
        {
            V_ReservedDiningTablesDataTable table = new V_ReservedDiningTablesTableAdapter().GetDataByTableId(tableId, orderId, businessDate, businessHourId);
            return table.Count == 0 ? null : table[0];
        }

        public V_ReservedDiningTablesRow GetAV_ReservedDiningTableByTableId(Guid tableId, DateTime businessDate, int businessHourId)
        {
            // Unlike GetAV_ReservedDiningTable, no order id is passed; the Cancel status is passed
            // as a byte alongside the table, date and period.
            V_ReservedDiningTablesDataTable table = new V_ReservedDiningTablesTableAdapter().GetDataByTableId(tableId, businessDate, businessHourId, (byte)EnumReservedStatus.Cancel);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Turns a DBNull column into null. This lets nullable columns be passed to Execute without
        /// the typed row property, which throws on DBNull.
        /// </summary>
        private static object Value(System.Data.DataRow row, string column)
        {
            return row.IsNull(column) ? null : row[column];
        }

        /// <summary>
        /// Writes the order, then makes its reserved tables the given ones in its business date and
        /// period: drops the others, moves the kept ones and adds the new ones; one transaction.
        /// </summary>
        public void SaveReservedOrders(V_ReservedOrdersRow row, List<Guid> reservedDiningTables, DateTime businessDate)
        {
            // Arranged-table rows are matched here only in the Reserved status; rows of this order
            // in any other status are not dropped or moved.
            short reserved = (short)EnumDiningTableStatus.Reserved;
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Upsert by Id: a new order is inserted, and an existing one has every listed
                // column overwritten, nulls included. BusinessDate comes from the argument's date
                // part, not from the row.
                TableAdapterBase.Execute(transaction, "insert into dbo.ReservedOrders (Id, CustomerId, CustomerName, CustomerSex, Telephone, CompanyId, CompanyName, "
                    + "SalesPersonId, Status, BusinessDate, BusinessHourId, ArriveDatetime, ResvervedDatetime, NumberOfAdults, Deposit, Comment, OperatorId) "
                    + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16) on conflict (Id) do update set "
                    + "CustomerId = excluded.CustomerId, CustomerName = excluded.CustomerName, CustomerSex = excluded.CustomerSex, Telephone = excluded.Telephone, "
                    + "CompanyId = excluded.CompanyId, CompanyName = excluded.CompanyName, SalesPersonId = excluded.SalesPersonId, Status = excluded.Status, "
                    + "BusinessDate = excluded.BusinessDate, BusinessHourId = excluded.BusinessHourId, ArriveDatetime = excluded.ArriveDatetime, "
                    + "ResvervedDatetime = excluded.ResvervedDatetime, NumberOfAdults = excluded.NumberOfAdults, Deposit = excluded.Deposit, "
                    + "Comment = excluded.Comment, OperatorId = excluded.OperatorId",
                    row.Id, row.CustomerId, Value(row, "CustomerName"), Value(row, "CustomerSex"), Value(row, "Telephone"), Value(row, "CompanyId"),
                    Value(row, "CompanyName"), Value(row, "SalesPersonId"), (short)row.Status, businessDate.Date, row.BusinessHourId, row.ArriveDatetime,
                    row.ResvervedDatetime, row.NumberOfAdults, Value(row, "Deposit"), Value(row, "Comment"), Value(row, "OperatorId"));
                // The list becomes an array so it can bind to any() and unnest(). An empty list
                // deletes every reserved table of the order and adds none. A null list throws
                // after the upsert but before Commit, so nothing is kept.
                Guid[] tables = reservedDiningTables.ToArray();
                // Step one of three. For example, with reserved tables A and B and a list of B and
                // C: A is deleted here, B is moved by the update, and C is added by the insert.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_ArrangedTables where AssociatedOrderId = @p0 and Status = @p1 and not DiningTableId = any(@p2)",
                    row.Id, reserved, tables);
                // Step two runs before the insert, so only rows that already existed are moved to
                // the new date, period and head count; new rows get the same values when inserted.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set BusinessDate = @p1, BusinessHourId = @p2, NumberOfAdults = @p3 "
                    + "where AssociatedOrderId = @p0 and Status = @p4", row.Id, businessDate.Date, row.BusinessHourId, row.NumberOfAdults, reserved);
                // Step three: each listed table with no row at all for this order, in any status,
                // gets a new Reserved row with a new uuid and the database's local time; a listed
                // table held in another status is left as it is.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ArrangedTables (Id, DiningTableId, AssociatedOrderId, Status, BusinessDate, BusinessHourId, "
                    + "ArrangeDatetime, NumberOfAdults, OperatorId) select gen_random_uuid(), t, @p0, @p1, @p2, @p3, localtimestamp, @p4, @p5 from unnest(@p6) t "
                    + "where not exists (select 1 from dbo.Meal_ArrangedTables a where a.AssociatedOrderId = @p0 and a.DiningTableId = t)",
                    row.Id, reserved, businessDate.Date, row.BusinessHourId, row.NumberOfAdults, Value(row, "OperatorId"), tables);
                // Reached only after all four statements succeed; an earlier exception leaves the
                // transaction uncommitted, and disposing it rolls everything back.
                transaction.Commit();
            }
        }

        public void UpdateCustomerComment(Guid customerId, string comment)
        {
            new CustomersTableAdapter().UpdateComment(comment, customerId);
        }

        /// <summary>
        /// Sets the order's status and gives its still-reserved tables the table status; one
        /// transaction.
        /// </summary>
        public void CancelReservedOrders(V_ReservedOrdersRow row, EnumReservedStatus status, EnumDiningTableStatus tableStatus)
        {
            // Only the order's tables still in Reserved take the new table status; a table already
            // moved to another status keeps it.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The status is written here as a short, while UpdateReservedOrderStatus hands its
                // adapter a byte.
                TableAdapterBase.Execute(transaction, "update dbo.ReservedOrders set Status = @p0 where Id = @p1", (short)status, row.Id);
                TableAdapterBase.Execute(transaction, "update dbo.Meal_ArrangedTables set Status = @p0 where AssociatedOrderId = @p1 and Status = @p2",
                    (short)tableStatus, row.Id, (short)EnumDiningTableStatus.Reserved);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Removes the order with its reserved tables, dishes and notes; one transaction.
        /// </summary>
        public void DeleteReservedOrders(V_ReservedOrdersRow row)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Only the order's rows still in Reserved status are deleted, before the order row
                // itself, in the same transaction.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_ArrangedTables where AssociatedOrderId = @p0 and Status = @p1",
                    row.Id, (short)EnumDiningTableStatus.Reserved);
                TableAdapterBase.Execute(transaction, "delete from dbo.ReservedOrders where Id = @p0", row.Id);
                transaction.Commit();
            }
        }

        public void DeleteAReservedDiningTable(Guid orderId, Guid tableId)
        {
            new MealArrangedTablesTableAdapter().DeleteByOrderId(orderId, tableId);
        }

        public int UpdateReservedOrderStatus(EnumReservedStatus status, Guid orderId)
        {
            return new ReservedOrdersTableAdapter().UpdateStatus((byte)status, orderId);
        }

        /// <summary>
        /// Writes the whole DataTable the row belongs to, so any other changed rows in row.Table
        /// are saved too. It uses a connection of its own, with null in the last argument where the
        /// transactional saves pass a transaction.
        /// </summary>
        public void UpdateArrangeReservedTable(MealBusinessDataSet.Meal_ArrangedTablesRow row)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                TableAdapterBase.Update(row.Table, "Meal_ArrangedTables", connection, null);
            }
        }

        public bool ReservedTableHasOrderFoods(Guid orderId, Guid tableId)
        {
            return new Reserved_OrderFoodsTableAdapter().HasFoods(orderId, tableId);
        }

        public void CopyReservedArrangeTableById(Guid orderId)
        {
            new Reserved_OrderFoodsTableAdapter().CopyToTables(orderId);
        }

        public Reserved_OrderFoodsDataTable QueryReservedFoodsByOrderId(Guid orderId)
        {
            return new Reserved_OrderFoodsTableAdapter().GetDataByOrderId(orderId);
        }

        public bool ChenkReservationDeposit(Guid orderId)
        {
            return new ReservedOrdersTableAdapter().HasDeposit(orderId);
        }

        public string GetDepositPaymentMethodName(Guid orderId)
        {
            // A null result from the adapter becomes an empty string, so callers never get null.
            return new ReservedOrdersTableAdapter().GetDepositPaymentMethodName(orderId) ?? string.Empty;
        }

        public ReserverOrderFoodCommentDataTable GetReserveOrderFoodComment(Guid reservedOrderId)
        {
            return new ReserverOrderFoodCommentTableAdapter().GetDataByOrderId(reservedOrderId);
        }

        public GetArrangedTableStatusDataTable GetDiningTablesStatusWithReservedOccupied(DateTime businessDate, int businessHourId)
        {
            return new GetArrangedTableStatusTableAdapter().GetData(businessDate, businessHourId);
        }

        public MealArrangedTablesRow GetAarrangedTablebyArrangedId(Guid arrangedTableId)
        {
            MealArrangedTablesDataTable table = new MealArrangedTablesTableAdapter().GetDataById(arrangedTableId);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Shared by the three third-party lookups below: returns the first row, or null for an
        /// empty result.
        /// </summary>
        private static Meal_ThirdPartyReservationOrderRow First(Meal_ThirdPartyReservationOrderDataTable table)
        {
            return table.Count == 0 ? null : table[0];
        }

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyOrderNo(string thirdPartyOrderNo, DateTime businessDate, int businessHourId)
        {
            return First(new Meal_ThirdPartyReservationOrderTableAdapter().GetDataByOrderNo(thirdPartyOrderNo, businessDate, businessHourId));
        }

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyReservedOrderId(Guid reservedOrderId, DateTime businessDate, int businessHourId)
        {
            return First(new Meal_ThirdPartyReservationOrderTableAdapter().GetDataByReservedOrderId(reservedOrderId, businessDate, businessHourId));
        }

        public Meal_ThirdPartyReservationOrderRow GetThirdPartyReservedbyArrangedTableId(Guid arrangedTableId, DateTime businessDate, int businessHourId)
        {
            return First(new Meal_ThirdPartyReservationOrderTableAdapter().GetDataByArrangedTableId(arrangedTableId, businessDate, businessHourId));
        }

        public void DeleteThirdPartyByBusinessDate(DateTime businessDate)
        {
            new Meal_ThirdPartyReservationOrderTableAdapter().DeleteByBusinessDate(businessDate);
        }

        public void SaveThirdPartyReserved(Meal_ThirdPartyReservationOrderDataTable table)
        {
            // Writes the table's added, changed and deleted rows in one adapter Update call; this
            // class opens no transaction around it.
            new Meal_ThirdPartyReservationOrderTableAdapter().Update(table);
        }

        public MealOrderFoodsListDataTable GetOrderFoodListbyBillId(Guid billId)
        {
            return new MealOrderFoodsListTableAdapter().GetDataByBillId(billId);
        }
    }
}
