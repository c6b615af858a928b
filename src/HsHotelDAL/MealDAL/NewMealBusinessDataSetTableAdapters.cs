/*
 * Reads and writes a restaurant's bills in PostgreSQL through Npgsql: each adapter wraps SQL over
 * one dbo table, view or function, most passing their arguments as @p0, @p1 and so on in order to
 * the shared TableAdapterBase helpers. Live rows sit in Meal_ tables and day-end copies in
 * Meal_History_ tables, so several adapters format one query with either prefix. Opening a table,
 * cancelling a takeaway bill, moving a dish and SaveBill each run in one transaction on their own
 * connection. Multi-row writes go through Meal_BillsTableAdapter.Save, which matches typed columns
 * to the database's columns and leaves accepting changes to the caller after commit; SaveBill also
 * writes, then empties, the static tables of EnvironmentClass.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    /// <summary>
    /// A table session joins a dining table to a bill; a bill is open while its IsCheckedOut is
    /// false, which most queries here test.
    /// </summary>
    public class Meal_ArrangedTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The open bill of the table numbered so (its session not yet settled); null when none.
        /// </summary>
        public Guid? GetBillIdByTableNo(string diningTableNo)
        {
            // When the table has several sessions on open bills, the latest by ArrangeDatetime
            // wins (descending order, limit 1).
            return (Guid?)Scalar("select a.BillId from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId "
                + "join dbo.Meal_Bills b on b.Id = a.BillId where t.DiningTableNo = @p0 and not b.IsCheckedOut order by a.ArrangeDatetime desc limit 1", diningTableNo);
        }

        /// <summary>
        /// How many settled bills were reopened (reversed) for the session: their reversal logs.
        /// </summary>
        public int? CheckTableReversed(Guid arrangedTableId)
        {
            // Counted through the session's bill, so every session of the same bill gets the same
            // count; Convert.ToInt32 always yields a number, so the nullable result is never null
            // here.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ReverseBills r join dbo.Meal_ArrangedTables a on a.BillId = r.BillId where a.Id = @p0", arrangedTableId));
        }

        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetDataByBillId(Guid billId)
        {
            // Every session of the bill: its primary session and any others joined to it.
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where BillId = @p0", billId);
        }

        /// <summary>
        /// The same from the table sessions moved to history at day end.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetHistoryDataByBillid(Guid billId)
        {
            // Same columns as the live read, so both fill the same typed table.
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_History_ArrangedTables where BillId = @p0", billId);
        }

        /// <summary>
        /// Opens the table: a new bill (numbered by business date), its first table session
        /// (Status 2, dining) and the session's state for the table charges (open from now), in one
        /// transaction; refused while the table has a bill open.
        /// Returns the session. The last flag is given false by every caller and changes nothing.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable NewOpenTable(Guid diningTableId, int numberOfAdults, int numberOfChildren, int businessHourId,
            DateTime businessDate, Guid? waiterId, Guid operatorId, Guid? associatedOrderId, int takeAwayPlatTypeId, string comment, bool isCombined)
        {
            // This one Id becomes the new bill's Id, the session's Id and the session's primary
            // session (see the session insert).
            Guid id = Guid.NewGuid();
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Refuses before any numbering or insert when any session of this table is on a
                // bill not yet checked out; the exception's message is what reaches the caller.
                object[] table = { diningTableId };
                if (Convert.ToInt64(CreateCommand(connection, "select count(*) from dbo.Meal_ArrangedTables a join dbo.Meal_Bills b on b.Id = a.BillId "
                    + "where a.DiningTableId = @p0 and not b.IsCheckedOut", table).ExecuteScalar()) > 0)
                {
                    throw new Exception("台位已开台，不能再开台。");
                }
                string no = string.Empty, key = string.Empty;
                // GetCurrentNo hands back the next number for the business day, given as yyyyMMdd,
                // through no; key also comes back but is not used here.
                CommonActionDataSetTableAdapters.CommonTableAdapter.GetCurrentNo(businessDate.ToString("yyyyMMdd"), "dbo.Meal_ArrangedTables", string.Empty, 13, ref no, ref key);
                // Positions: p0 Id, p1 number, p2 business date with its time dropped, p3 hour, p4
                // operator, p5 takeaway platform type, p6 table, p7 adults, p8 children, p9
                // waiter, p10 associated order, p11 comment (null stored as empty). Both inserts
                // get the whole array and each uses the positions it names.
                object[] values = { id, no, businessDate.Date, businessHourId, operatorId, takeAwayPlatTypeId, diningTableId, numberOfAdults, numberOfChildren, waiterId,
                    associatedOrderId, comment ?? string.Empty };
                // The new bill starts with discount category 0 and not checked out, so the refusal
                // check above finds it on the next open.
                CreateCommand(connection, "insert into dbo.Meal_Bills (Id, No, BusinessDate, BusinessHourId, OperatorId, TakeAwayPlatTypeId, DiscountCategory, IsCheckedOut) "
                    + "values (@p0, @p1, @p2, @p3, @p4, @p5, 0, false)", values).ExecuteNonQuery();
                // Id, BillId and PrimaryArrangedTableId all take p0, so the first session shares
                // the bill's Id and is its own primary; the open time comes from the database
                // clock.
                CreateCommand(connection, "insert into dbo.Meal_ArrangedTables (Id, BillId, PrimaryArrangedTableId, DiningTableId, ArrangeDatetime, No, NumberOfAdults, "
                    + "NumberOfChildren, Status, BusinessDate, BusinessHourId, WaiterId, OperatorId, AssociatedOrderId, Comment) "
                    + "values (@p0, @p0, @p0, @p6, localtimestamp, @p1, @p7, @p8, 2, @p2, @p3, @p9, @p4, @p10, @p11)", values).ExecuteNonQuery();
                // Given the transaction, so a failure there leaves neither the bill nor the
                // session behind.
                Obneza.Meal.DBDining.OpenTableState(transaction, id, diningTableId);
                transaction.Commit();
            }
            // Read after commit, outside the transaction, so the caller gets the stored row with
            // its database-filled values.
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where Id = @p0", id);
        }

        /// <summary>
        /// The table's session of that status (4: reserved) on a bill still open.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetAArrangedTablesByTable(Guid diningTableId, byte status)
        {
            // The status byte is sent as a short, making the parameter a smallint.
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select a.* from dbo.Meal_ArrangedTables a join dbo.Meal_Bills b on b.Id = a.BillId "
                + "where a.DiningTableId = @p0 and a.Status = @p1 and not b.IsCheckedOut", diningTableId, (short)status);
        }

        /// <summary>
        /// The table sessions with that number (a booking's or a bill's).
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetBillIdByNo(string no)
        {
            // Sessions whose BillId is null are left out, so only sessions already on a bill come
            // back.
            return GetData<NewMealBusinessDataSet.Meal_ArrangedTablesDataTable>("select * from dbo.Meal_ArrangedTables where No = @p0 and BillId is not null", no);
        }
    }

    public partial class Meal_BillsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillsDataTable GetDataByBillId(Guid billId)
        {
            // Live bills only; a bill moved at day end is read with GetHistoryDataById.
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_Bills where Id = @p0", billId);
        }

        /// <summary>
        /// A bill moved to history at the day's end.
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsDataTable GetHistoryDataById(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_History_Bills where Id = @p0", billId);
        }

        /// <summary>
        /// The open (not checked out) bill of the table.
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            // distinct keeps a bill once when several of its sessions sit at the same table.
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select distinct b.* from dbo.Meal_Bills b join dbo.Meal_ArrangedTables a on a.BillId = b.Id where a.DiningTableId = @p0 and not b.IsCheckedOut", diningTableId);
        }

        /// <summary>
        /// How many dishes of the bill were taken for member points.
        /// </summary>
        public int? CheckFoodExchange(Guid billId)
        {
            // Convert.ToInt32 turns the database count into an int, so the result is never null.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ScoreExchangeFood where BillId = @p0", billId));
        }

        /// <summary>
        /// How many gifts were used on the bill.
        /// </summary>
        public int? CheckUseGifts(Guid billId)
        {
            // Only gift rows with GiftsStatus 2 that name this bill as UseBillId are counted.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_GiftsList where UseBillId = @p0 and GiftsStatus = 2", billId));
        }
    }

    public class Meal_FoodsPrintInfoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            return GetData<NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable>("select * from dbo.Meal_FoodsPrintInfo where OrderFoodId = @p0", orderFoodId);
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters
{
    // The checkout's reads of a bill (NewCheckOut): its slips, set meals and dishes, its payments
    // and the small tables of its table sessions; the day-end history has the same tables.

    public class Meal_Meal_CaptainsOrdersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// {0} is the table prefix: "Meal_" reads live rows, "Meal_History_" reads
        /// dbo.Meal_History_CaptainsOrders joined to dbo.Meal_History_ArrangedTables. The slip
        /// kind's name comes by left join from dbo.CaptainsOrders and is '' when there is no kind,
        /// so the slip row is never dropped. Slips come in order time.
        /// </summary>
        private const string Select = "select c.*, coalesce(o.CaptainsOrderName, '') as CaptainsOrderName from dbo.{0}CaptainsOrders c "
            + "join dbo.{0}ArrangedTables a on a.Id = c.ArrangedTableId left join dbo.CaptainsOrders o on o.Id = c.CaptainsOrderId where a.BillId = @p0 order by c.OrderDatetime";

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable>(string.Format(Select, "Meal_History_"), billId);
        }
    }

    /// <summary>
    /// A set meal's row has the Id of its slip (Meal_CaptainsOrderId, the column CaptainsOrderId).
    /// </summary>
    public class Meal_Meal_CaptainsOrders4SuitsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The slip's Id is read twice: as CaptainsOrderId from s.* and as Meal_CaptainsOrderId,
        /// the name the typed table uses; Save's rename maps the alias back when writing. Set meals
        /// reach the bill through their slip and its session.
        /// </summary>
        private const string Select = "select s.*, s.CaptainsOrderId as Meal_CaptainsOrderId from dbo.{0}CaptainsOrders4Suits s "
            + "join dbo.{0}CaptainsOrders c on c.Id = s.CaptainsOrderId join dbo.{0}ArrangedTables a on a.Id = c.ArrangedTableId where a.BillId = @p0";

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable>(string.Format(Select, "Meal_History_"), billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable table)
        {
            // Own connection and transaction; the rename makes Save write Meal_CaptainsOrderId
            // into CaptainsOrderId and, because renamed columns are taken first, skip the typed
            // CaptainsOrderId column of the same database name.
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Meal_BillsTableAdapter.Save(table, "Meal_CaptainsOrders4Suits", transaction, "Meal_CaptainsOrderId", "CaptainsOrderId");
                transaction.Commit();
            }
            // Counted after commit but before AcceptChanges, which would empty GetChanges; Save
            // leaves row states as they were, so this is the number of added, changed and deleted
            // rows. A failed save throws before this point and keeps the states.
            int count = table.GetChanges() == null ? 0 : table.GetChanges().Rows.Count;
            table.AcceptChanges();
            return count;
        }
    }

    /// <summary>
    /// The dishes of a bill's table sessions with their dish and dish-type names.
    /// </summary>
    public class OrderFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Dish number, name, spell and type number and name come by left join and are '' when the
        /// dish or type row is missing; when written back, Save keeps only the columns
        /// dbo.Meal_OrderFoods has.
        /// </summary>
        private const string Select = "select o.*, coalesce(f.FoodNo, '') as FoodNo, coalesce(f.FoodName, '') as FoodName, coalesce(f.Spell, '') as Spell, "
            + "coalesce(t.FoodTypeNo, '') as FoodTypeNo, coalesce(t.FoodTypeName, '') as FoodTypeName from dbo.{0}OrderFoods o "
            + "left join dbo.Foods f on f.Id = o.FoodId left join dbo.FoodTypes t on t.Id = o.FoodTypeId ";

        /// <summary>
        /// Select ends in a space so this join appends to it; dishes reach the bill through their
        /// session and come in order time, then SortFlag.
        /// </summary>
        private const string SelectByBill = Select + "join dbo.{0}ArrangedTables a on a.Id = o.ArrangedTableId where a.BillId = @p0 order by o.OrderDatetime, o.SortFlag";

        public NewMealBusinessDataSet.OrderFoodsDataTable GetData(Guid billId)
        {
            // Live dishes; GetHistoryDataByBillid reads the same columns after day end.
            return GetData<NewMealBusinessDataSet.OrderFoodsDataTable>(string.Format(SelectByBill, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.OrderFoodsDataTable GetHistoryDataByBillid(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.OrderFoodsDataTable>(string.Format(SelectByBill, "Meal_History_"), billId);
        }

        /// <summary>
        /// Writes the one dish back.
        /// </summary>
        public int Update(NewMealBusinessDataSet.OrderFoodsRow row)
        {
            // Clone copies only the structure and ImportRow copies the one row with its state, so
            // Update writes just this dish and not the rest of its table; the original row is
            // accepted by hand because the clone's state does not flow back to it.
            DataTable table = row.Table.Clone();
            table.ImportRow(row);
            int count = Update(table, "Meal_OrderFoods");
            row.AcceptChanges();
            return count;
        }

        public NewMealBusinessDataSet.OrderFoodsDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            // Appends the where clause to Select without the bill join; live rows only, with no
            // history form.
            return GetData<NewMealBusinessDataSet.OrderFoodsDataTable>(string.Format(Select, "Meal_") + "where o.Id = @p0", orderFoodId);
        }

        public int Update(NewMealBusinessDataSet.OrderFoodsDataTable table)
        {
            // Writes every changed dish of the table, unlike the one-row overload.
            return Update(table, "Meal_OrderFoods");
        }
    }

    public class FoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Aliases fit the typed table: No and FoodSpell repeat FoodNo and Spell, Price1 the price,
        /// SpecificationNo is the constant '0', and ModifyQuantity4Submit is false for a dish with
        /// no FoodsExpandAttribute row. The inner join to FoodTypes leaves out a dish whose type
        /// row is missing.
        /// </summary>
        private const string Select = "select f.*, f.FoodNo as No, f.Spell as FoodSpell, f.Price as Price1, '0' as SpecificationNo, t.FoodTypeNo, t.FoodTypeName, t.IsServing, "
            + "coalesce(x.ModifyQuantity4Submit, false) as ModifyQuantity4Submit from dbo.Foods f join dbo.FoodTypes t on t.Id = f.FoodTypeId left join dbo.FoodsExpandAttribute x on x.FoodId = f.Id ";

        public NewMealBusinessDataSet.FoodsDataTable GetData()
        {
            // Only dishes not marked IsInActive, by dish number.
            return GetData<NewMealBusinessDataSet.FoodsDataTable>(Select + " where not f.IsInActive order by f.FoodNo");
        }

        /// <summary>
        /// The dish, whether in use or not.
        /// </summary>
        public NewMealBusinessDataSet.FoodsDataTable GetAfood(Guid foodId)
        {
            // No IsInActive filter, so a dish taken off sale is still found; empty when the Id is
            // unknown or its type is missing.
            return GetData<NewMealBusinessDataSet.FoodsDataTable>(Select + " where f.Id = @p0", foodId);
        }

        /// <summary>
        /// Every dish, those off sale too.
        /// </summary>
        public NewMealBusinessDataSet.FoodsDataTable GetAllData()
        {
            return GetData<NewMealBusinessDataSet.FoodsDataTable>(Select + "order by f.FoodNo");
        }
    }

    public class FoodMultiSpecificationTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.FoodMultiSpecificationDataTable GetData()
        {
            // SptNo is cast to text twice, as SptNo and SpecificationNo, so the string-keyed
            // finder FindByFoodIdSptNo can match it; rows come grouped by dish, then by
            // specification number.
            return GetData<NewMealBusinessDataSet.FoodMultiSpecificationDataTable>("select FoodId, SptNo::varchar as SptNo, Specification, Price, SptNo::varchar as SpecificationNo, Scores from dbo.FoodMultiSpecification order by FoodId, SptNo");
        }
    }

    public class FoodTypesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.FoodTypesDataTable GetData()
        {
            return GetData<NewMealBusinessDataSet.FoodTypesDataTable>("select * from dbo.FoodTypes order by FoodTypeNo");
        }

        /// <summary>
        /// The dish types of the cashier counter's menu.
        /// </summary>
        public NewMealBusinessDataSet.FoodTypesDataTable GetDataByCashierCounterId(Guid cashierCounterId)
        {
            // Only types linked to the counter in CashierCounterFoodTypes; FoodTypeNo is also read
            // as No.
            return GetData<NewMealBusinessDataSet.FoodTypesDataTable>("select t.*, t.FoodTypeNo as No from dbo.FoodTypes t join dbo.CashierCounterFoodTypes c on c.FoodTypeId = t.Id "
                + "where c.CashierCounterId = @p0 order by t.FoodTypeNo", cashierCounterId);
        }
    }

    /// <summary>
    /// The payment split held for checkout (rows not yet paid).
    /// </summary>
    public class Meal_PaymentListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_PaymentListDataTable GetData(Guid billId)
        {
            // dbo.Meal_PaymentList holds both kinds: rows not IsPayed come here, rows IsPayed
            // through PayedListTableAdapter.
            return GetData<NewMealBusinessDataSet.Meal_PaymentListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0 and not IsPayed", billId);
        }
    }

    /// <summary>
    /// The payments made on a bill.
    /// </summary>
    public class PayedListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.PayedListDataTable GetData(Guid billId)
        {
            // Paid rows in payment time order, then by method.
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_PaymentList where BillId = @p0 and IsPayed order by PayDateTime, PaymentMethodId", billId);
        }

        public NewMealBusinessDataSet.PayedListDataTable GetHistoryData(Guid billId)
        {
            // The same read from the day-end table.
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_History_PaymentList where BillId = @p0 and IsPayed order by PayDateTime, PaymentMethodId", billId);
        }

        public NewMealBusinessDataSet.PayedListDataTable GetPayedById(Guid id)
        {
            // Empty when the Id is unknown or the row is not paid.
            return GetData<NewMealBusinessDataSet.PayedListDataTable>("select * from dbo.Meal_PaymentList where Id = @p0 and IsPayed", id);
        }

        public int DeleteById(Guid id)
        {
            // Only a paid row is deleted; an unpaid or unknown Id returns 0.
            return Execute("delete from dbo.Meal_PaymentList where Id = @p0 and IsPayed", id);
        }

        public int Update(NewMealBusinessDataSet.PayedListDataTable table)
        {
            return Update(table, "Meal_PaymentList");
        }
    }

    public class Meal_SerialNoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_SerialNoDataTable GetData(Guid arrangedTableId)
        {
            // The serial-number rows of one table session, live.
            return GetData<NewMealBusinessDataSet.Meal_SerialNoDataTable>("select * from dbo.Meal_SerialNo where ArrangedTableId = @p0", arrangedTableId);
        }

        public NewMealBusinessDataSet.Meal_SerialNoDataTable GetHistoryData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_SerialNoDataTable>("select * from dbo.Meal_History_SerialNo where ArrangedTableId = @p0", arrangedTableId);
        }

        /// <summary>
        /// The session's serial number becomes the one given.
        /// </summary>
        public int UpdateSerialNo(string serialNo, Guid arrangedTableId)
        {
            // Update first; when no row exists for the session (count 0) one is inserted with a
            // database-made Id, so the call both creates and replaces and returns the rows
            // touched.
            int count = Execute("update dbo.Meal_SerialNo set SerialNo = @p0 where ArrangedTableId = @p1", serialNo, arrangedTableId);
            return count > 0 ? count : Execute("insert into dbo.Meal_SerialNo (Id, ArrangedTableId, SerialNo) values (gen_random_uuid(), @p1, @p0)", serialNo, arrangedTableId);
        }
    }

    public class Meal_BalanceSerialNoTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable GetData(Guid billId)
        {
            // Balance serial numbers of the bill; the history form reads the day-end table.
            return GetData<NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable>("select * from dbo.Meal_BalanceSerialNo where BillId = @p0", billId);
        }

        public NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable GetHistoryData(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable>("select * from dbo.Meal_History_BalanceSerialNo where BillId = @p0", billId);
        }
    }

    public class Meal_FoodDiscountSettingTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable GetData(Guid billId)
        {
            // Dish discount settings stored for the bill.
            return GetData<NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable>("select * from dbo.Meal_FoodDiscountSetting where BillId = @p0", billId);
        }
    }

    public class Meal_BillUseDepositTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillUseDepositDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillUseDepositDataTable>("select * from dbo.Meal_BillUseDeposit where BillId = @p0", billId);
        }
    }

    public class Meal_OrderFoodProductionMethodsTableAdapter : TableAdapterBase
    {
        private const string Select = "select m.* from dbo.{0}OrderFoodProductionMethods m join dbo.{0}OrderFoods o on o.Id = m.OrderFoodId "
            + "join dbo.{0}ArrangedTables a on a.Id = o.ArrangedTableId where a.BillId = @p0 order by m.OrderDatetime";

        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetDataByBillId(Guid billId)
        {
            // Methods reach the bill through their dish and its session, in order time; the
            // history form uses the day-end tables.
            return GetData<NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable>(string.Format(Select, "Meal_"), billId);
        }

        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable GetHistoryDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable>(string.Format(Select, "Meal_History_"), billId);
        }
    }

    public class Meal_AvoidCertainsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_AvoidCertainsDataTable GetData(Guid arrangedTableId)
        {
            // Read per table session, not per bill.
            return GetData<NewMealBusinessDataSet.Meal_AvoidCertainsDataTable>("select * from dbo.Meal_AvoidCertains where ArrangedTableId = @p0", arrangedTableId);
        }
    }

    public class Meal_TastesTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_TastesDataTable GetData(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_TastesDataTable>("select * from dbo.Meal_Tastes where ArrangedTableId = @p0", arrangedTableId);
        }
    }

    /// <summary>
    /// The dish special prices of the time promotions running at the time given.
    /// </summary>
    public class PromotionFoodsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.PromotionFoodsDataTable GetData(DateTime time)
        {
            return GetData<NewMealBusinessDataSet.PromotionFoodsDataTable>("select f.Id, f.Promotion4DiscountsId as PromotionId, f.FoodId, f.Price from dbo.Meal_PromotionFoods f "
                + "join dbo.Meal_Promotion4Discounts p on p.Id = f.Promotion4DiscountsId where not p.IsInActive and @p0::date between p.BeginDate and p.EndDate order by p.BeginDate", time);
        }
    }

    public class Meal_UseGroupBuyCouponsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable GetDataByArrId(Guid arrangedTableId)
        {
            // Coupons tied to a set meal (CaptainsOrders4SuitId set) are left out; GetDataByCapId
            // reads those.
            return GetData<NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable>("select * from dbo.Meal_UseGroupBuyCoupons where ArrangedTableId = @p0 and CaptainsOrders4SuitId is null order by OperateDatetime", arrangedTableId);
        }

        /// <summary>
        /// The coupon used for the set meal.
        /// </summary>
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable GetDataByCapId(Guid captainsOrders4SuitId)
        {
            // Coupons of one set meal, oldest first.
            return GetData<NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable>("select * from dbo.Meal_UseGroupBuyCoupons where CaptainsOrders4SuitId = @p0 order by OperateDatetime", captainsOrders4SuitId);
        }

        public int Update(NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable table)
        {
            return Update(table, "Meal_UseGroupBuyCoupons");
        }
    }

    public class Meal_GroupBuyCouponsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// How many group-buy coupons were used on the table session (and those merged into it).
        /// </summary>
        public object CheckTableUseGroupBuy(Guid arrangedTableId)
        {
            // Counts coupons of the session itself and of every session whose primary it is; the
            // count comes back as Scalar's raw object, not converted to int.
            return Scalar("select count(*) from dbo.Meal_UseGroupBuyCoupons u join dbo.Meal_ArrangedTables a on a.Id = u.ArrangedTableId "
                + "where a.Id = @p0 or a.PrimaryArrangedTableId = @p0", arrangedTableId);
        }

        /// <summary>
        /// How many were used at the one table of the session.
        /// </summary>
        public object CheckOneTableUseGroupBuy(Guid arrangedTableId, Guid diningTableId)
        {
            // The same sessions narrowed to those at the given dining table.
            return Scalar("select count(*) from dbo.Meal_UseGroupBuyCoupons u join dbo.Meal_ArrangedTables a on a.Id = u.ArrangedTableId "
                + "where (a.Id = @p0 or a.PrimaryArrangedTableId = @p0) and a.DiningTableId = @p1", arrangedTableId, diningTableId);
        }

        /// <summary>
        /// The cash coupons (代金券).
        /// </summary>
        public NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable GetCashCoupons()
        {
            return GetData<NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable>("select * from dbo.Meal_GroupBuyCoupons where ItemType = 0 order by No");
        }

        /// <summary>
        /// The set-meal coupons (ItemType 1).
        /// </summary>
        public NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable GetSuitCoupons()
        {
            // Both coupon lists come in coupon number order.
            return GetData<NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable>("select * from dbo.Meal_GroupBuyCoupons where ItemType = 1 order by No");
        }
    }

    public class Meal_WhyClubPriceTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_WhyClubPriceDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_WhyClubPriceDataTable>("select * from dbo.Meal_WhyClubPrice where BillId = @p0", billId);
        }

        public int DeleteDataByBillId(Guid billId)
        {
            // Removes every row of the bill and returns how many went.
            return Execute("delete from dbo.Meal_WhyClubPrice where BillId = @p0", billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_WhyClubPriceDataTable table)
        {
            return Update(table, "Meal_WhyClubPrice");
        }
    }

    public class Meal_BillRemarksTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_BillRemarksDataTable GetDataByBillId(Guid billId)
        {
            return GetData<NewMealBusinessDataSet.Meal_BillRemarksDataTable>("select * from dbo.Meal_BillRemarks where BIllId = @p0", billId);
        }

        public int UpdateBillRemark(string billRemark, Guid billId)
        {
            // Only updates: a bill with no remark row gets none and 0 comes back, unlike
            // UpdateSerialNo, which inserts.
            return Execute("update dbo.Meal_BillRemarks set BillRemark = @p0 where BIllId = @p1", billRemark, billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_BillRemarksDataTable table)
        {
            return Update(table, "Meal_BillRemarks");
        }
    }

    /// <summary>
    /// The mobile-wallet payment log of a bill's table sessions.
    /// </summary>
    public class Meal_AliPayLogsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetABillPayData(Guid billId)
        {
            // Every log row of the bill, oldest first; the session forms below filter by
            // ArrangedTableId instead.
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where BillId = @p0 order by OperateDatetime", billId);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where ArrangedTableId = @p0 order by OperateDatetime", arrangedTableId);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetHisDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_History_AliPayLogs where ArrangedTableId = @p0 order by OperateDatetime", arrangedTableId);
        }

        /// <summary>
        /// Drops the handheld's payment of the bill with that voucher (PayText).
        /// </summary>
        public int DeleteAPdaPay(Guid billId, string payText)
        {
            // Every log row of the bill with that PayText goes, and the count comes back.
            return Execute("delete from dbo.Meal_AliPayLogs where BillId = @p0 and PayText = @p1", billId, payText);
        }

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetDataByBillNo(string billNo)
        {
            return GetData<NewMealBusinessDataSet.Meal_AliPayLogsDataTable>("select * from dbo.Meal_AliPayLogs where BillNo = @p0", billNo);
        }

        public int Update(NewMealBusinessDataSet.Meal_AliPayLogsRow row)
        {
            // Writes the row's whole table, so every other changed row of it goes too;
            // OrderFoodsTableAdapter.Update(row) writes only the one row.
            return Update(row.Table, "Meal_AliPayLogs");
        }

        public int Update(NewMealBusinessDataSet.Meal_AliPayLogsDataTable table)
        {
            return Update(table, "Meal_AliPayLogs");
        }
    }

    /// <summary>
    /// Payments taken on the Lakala terminal at a handheld checkout, by bill.
    /// </summary>
    public class Meal_LKLSavingLogsTableAdapter : TableAdapterBase
    {
        public int Update(NewMealBusinessDataSet.Meal_LKLSavingLogsDataTable table)
        {
            return Update(table, "Meal_LKLSavingLogs");
        }
    }

    public class Meal_MKPaymentListTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_MKPaymentListDataTable GetData()
        {
            // Every scan-pay payment method, by number; FindByPayMentNo searches the loaded table.
            return GetData<NewMealBusinessDataSet.Meal_MKPaymentListDataTable>("select * from dbo.Meal_MKPaymentList order by PayMentNo");
        }
    }

    public class Meal_MKArrangedTablesTableAdapter : TableAdapterBase
    {
        public int? IsExistsArrangeTabelId(Guid arrangedTableId)
        {
            // The count of the session's rows in dbo.Meal_MKArrangedTables as an int, never null.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_MKArrangedTables where ArrangedTableId = @p0", arrangedTableId));
        }
    }

    /// <summary>
    /// What the bill charged to hotel rooms (ufnGetHotelChargePayments).
    /// </summary>
    public class Meal_ufnGetHotelChargePaymentsTableAdapter : TableAdapterBase
    {
        public NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable GetData(string billId)
        {
            // The bill Id goes to the database function as a string.
            return GetData<NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable>("select * from dbo.ufnGetHotelChargePayments(@p0)", billId);
        }

        /// <summary>
        /// The group account the bill was charged to: its name as GuestName.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable GetGroupNameByBillId(string billId)
        {
            // Only the function's rows flagged IsGroup.
            return GetData<NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable>("select * from dbo.ufnGetHotelChargePayments(@p0) where IsGroup", billId);
        }
    }

    public class Meal_ScoreExchangeFoodTableAdapter : TableAdapterBase
    {

        /// <summary>
        /// The points exchanges of the ordered dish.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable GetData(Guid orderFoodId)
        {
            // Score is cast to int and read as Scores, the column SaveBill uses to take points off
            // a card or give them back.
            return GetData<NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable>("select s.*, s.Score::int as Scores from dbo.Meal_ScoreExchangeFood s where s.OrderFoodId = @p0", orderFoodId);
        }
    }

    public class Meal_ScoreCompensateTableAdapter : TableAdapterBase
    {
    }

    public partial class Meal_BillsTableAdapter
    {
        /// <summary>
        /// 1 while the bill has not been moved to history by the day's end, else 0.
        /// </summary>
        public int? CheckBillNotDayMove(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_Bills where Id = @p0", billId));
        }

        public void CancelATakeAwayBill(Guid billId, string reason, Guid operatorId, ref int? id)
        {
            // Both "changed by" texts are passed as null.
            CancelATakeAwayBill(billId, reason, null, null, operatorId, ref id);
        }

        /// <summary>
        /// Deletes the takeaway bill with its table sessions, slips, dishes and payments, and logs
        /// why with the cancel notices (Meal_TakeAwayReasonReturns, whose Id comes back in id). One
        /// transaction.
        /// </summary>
        public void CancelATakeAwayBill(Guid billId, string reason, string changedByHsOther, string changedByWmOther, Guid operatorId, ref int? id)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The log is written first because it copies the bill's number from
                // dbo.Meal_Bills, which is deleted at the end; the log's generated Id, converted
                // to int, comes back through id.
                id = Convert.ToInt32(TableAdapterBase.Scalar(transaction, "insert into dbo.Meal_TakeAwayReasonReturns (BillId, BillNo, Reason, ChangedByHsOther, ChangedByWmOther, OperatorId) "
                    + "select Id, No, @p1, @p2, @p3, @p4 from dbo.Meal_Bills where Id = @p0 returning Id", billId, reason, changedByHsOther, changedByWmOther, operatorId));
                // Dishes, slips and set meals are found through the bill's sessions, so they are
                // deleted while the sessions still exist.
                const string sessions = "select Id from dbo.Meal_ArrangedTables where BillId = @p0";
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_OrderFoods where ArrangedTableId in (" + sessions + ")", billId);
                // Set meals are found through their slips, so they go before the slips.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_CaptainsOrders4Suits where CaptainsOrderId in (select Id from dbo.Meal_CaptainsOrders where ArrangedTableId in (" + sessions + "))", billId);
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_CaptainsOrders where ArrangedTableId in (" + sessions + ")", billId);
                // Paid and unpaid payment rows of the bill alike.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_PaymentList where BillId = @p0", billId);
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_ArrangedTables where BillId = @p0", billId);
                // The bill goes last, after every row that is reached through it.
                TableAdapterBase.Execute(transaction, "delete from dbo.Meal_Bills where Id = @p0", billId);
                // Nothing is removed unless every step succeeds; disposing an uncommitted
                // transaction rolls it back.
                transaction.Commit();
            }
        }

        public NewMealBusinessDataSet.Meal_BillsDataTable GetBillbyNo(string no)
        {
            // Live bills with that number; empty when it was moved at day end.
            return GetData<NewMealBusinessDataSet.Meal_BillsDataTable>("select * from dbo.Meal_Bills where No = @p0", no);
        }

        /// <summary>
        /// Whether the employee holds the action (1) or not (0).
        /// </summary>
        public int? CheckEmPower(string controlName, string employeeNo)
        {
            // The action is matched by its ControlName and the employee by number.
            return Convert.ToInt32(Scalar("select count(*) from dbo.EmployeeActions e join dbo.Actions a on a.Id = e.ActionId where a.ControlName = @p0 and e.EmployeeNo = @p1",
                controlName, employeeNo));
        }

        /// <summary>
        /// What the open bills on the member card have ordered (free dishes left out); null when
        /// nothing.
        /// </summary>
        public decimal? GetCardOrderFoodSum(string clubCardNo)
        {
            // Dishes reach the card's bills through their slip and its session; only bills not yet
            // checked out count.
            return (decimal?)Scalar("select sum(o.Dues4Food) from dbo.Meal_OrderFoods o join dbo.Meal_CaptainsOrders c on c.Id = o.CaptainsOrderId "
                + "join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId "
                + "where b.ClubCardNo = @p0 and not b.IsCheckedOut and o.OrderFoodCategory <> 2", clubCardNo);
        }

        public int UpdateTakeAwayPlatTypeId(int? takeAwayPlatTypeId, Guid billId)
        {
            return Execute("update dbo.Meal_Bills set TakeAwayPlatTypeId = @p0 where Id = @p1", takeAwayPlatTypeId, billId);
        }

        public int Update(NewMealBusinessDataSet.Meal_BillsDataTable table)
        {
            // Writes the bill table through the base update, outside any SaveBill transaction.
            return Update(table, "Meal_Bills");
        }

        /// <summary>
        /// Whether the dish can be returned in that quantity: "1" when it can, else why not (it
        /// is gone, not on the table's open bill, or less of it is left).
        /// </summary>
        public string CheckFoodCanReturn(Guid orderFoodId, Guid diningTableId, decimal returnQuantity)
        {
            // The dish is read from live rows only; the checks run in order and the first that
            // fails returns its message.
            NewMealBusinessDataSet.OrderFoodsDataTable food = new OrderFoodsTableAdapter().GetDataByOrderFoodId(orderFoodId);
            if (food.Rows.Count == 0)
            {
                return "菜例已被删除";
            }
            // The dish's slip must belong to a session at this dining table on a bill not checked
            // out.
            if (Convert.ToInt64(Scalar("select count(*) from dbo.Meal_CaptainsOrders c join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId "
                + "join dbo.Meal_Bills b on b.Id = a.BillId where c.Id = @p0 and a.DiningTableId = @p1 and not b.IsCheckedOut", food[0].CaptainsOrderId, diningTableId)) == 0)
            {
                return "菜例不在本台位的账单中";
            }
            // What is left adds the quantities of the return rows pointing at this dish through
            // ReactOnId (coalesce gives 0 when there are none). The dish's own row is excluded
            // because a row can point at itself, as the part split off by Meal_TransferOrderFood
            // does. With returns stored as negative quantities, 3 ordered and -1 returned leaves
            // 2.
            decimal left = food[0].Quantity + Convert.ToDecimal(Scalar("select coalesce(sum(Quantity), 0) from dbo.Meal_OrderFoods where ReactOnId = @p0 and IsReturnSale and Id <> @p0", orderFoodId));
            if (returnQuantity > left)
            {
                // Up to two decimals are shown: 2.5 gives "2.5", 2 gives "2".
                return "可退数量只有" + left.ToString("0.##");
            }
            return "1";
        }

        /// <summary>
        /// Moves a quantity of the ordered dish to the open bill of another table, on a new slip
        /// of the same kind there: the whole dish, or a copy with that quantity (the dish keeps
        /// the rest). A submitted dish is announced to the kitchen (ChangedTable). One
        /// transaction.
        /// </summary>
        public void Meal_TransferOrderFood(Guid orderFoodId, Guid fromDiningTableId, Guid toDiningTableId, Guid operatorId, decimal quantity)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Only the primary session of the target table's open bill is taken: the one whose
                // Id equals PrimaryArrangedTableId, as NewOpenTable sets it.
                DataTable target = Query(transaction, "select a.Id, a.BillId from dbo.Meal_ArrangedTables a join dbo.Meal_Bills b on b.Id = a.BillId "
                    + "where a.DiningTableId = @p0 and not b.IsCheckedOut and a.Id = a.PrimaryArrangedTableId", toDiningTableId);
                if (target.Rows.Count == 0)
                {
                    throw new Exception("转入台位未开台");
                }
                Guid arrangedTableId = (Guid)target.Rows[0]["Id"];
                DataTable food = Query(transaction, "select * from dbo.Meal_OrderFoods where Id = @p0", orderFoodId);
                if (food.Rows.Count == 0)
                {
                    throw new Exception("菜例已被删除");
                }
                DataRow row = food.Rows[0];
                // The dish's slip supplies the slip kind (CaptainsOrderId) that the new slip
                // repeats.
                DataTable slip = Query(transaction, "select * from dbo.Meal_CaptainsOrders where Id = @p0", row["CaptainsOrderId"]);
                Guid slipId = Guid.NewGuid();
                // The new slip on the target session has an empty number and sequence '0', keeps
                // the dish's orderer and records the operator making the move.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, No, SequenceNo, OrdererId, OperatorId, OrderDatetime) "
                    + "values (@p0, @p1, @p2, '', '0', @p3, @p4, localtimestamp)", slipId, arrangedTableId, slip.Rows[0]["CaptainsOrderId"], row["OrdererId"], operatorId);
                Guid movedId = orderFoodId;
                // Moving the whole quantity or more moves the row itself: 2 of 2 moves it, 2 of 5
                // splits it.
                if (quantity >= (decimal)row["Quantity"])
                {
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods set CaptainsOrderId = @p1, ArrangedTableId = @p2 where Id = @p0", orderFoodId, slipId, arrangedTableId);
                    // Its cooking methods follow to the target bill, and the dish's kitchen row
                    // takes the target session and the new table's Id, number and name.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoodProductionMethods set BillId = @p1 where OrderFoodId = @p0", orderFoodId, target.Rows[0]["BillId"]);
                    TableAdapterBase.Execute(transaction, "update dbo.KitchenFoods k set ArrangeTableId = @p1, DiningTableId = t.Id, DiningTableNo = t.DiningTableNo, DiningTableName = t.DiningTableName "
                        + "from dbo.DiningTables t where k.OrderFoodId = @p0 and t.Id = @p2", orderFoodId, arrangedTableId, toDiningTableId);
                }
                else
                {
                    // Split with price 10, quantity 5, moving 2: this dish keeps 3 at 30 and a new
                    // row of 2 at 20; dues and charge are both set to price times quantity.
                    decimal price = (decimal)row["Price"], left = (decimal)row["Quantity"] - quantity;
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods set Quantity = @p1, Dues4Food = @p2, Charge4Food = @p2 where Id = @p0", orderFoodId, left, price * left);
                    movedId = Guid.NewGuid();
                    // The copy takes a new Id and points ReactOnId at itself; its other columns
                    // are the original's.
                    row["Id"] = movedId;
                    row["ReactOnId"] = movedId;
                    row["CaptainsOrderId"] = slipId;
                    row["ArrangedTableId"] = arrangedTableId;
                    row["Quantity"] = quantity;
                    row["Dues4Food"] = price * quantity;
                    row["Charge4Food"] = price * quantity;
                    // SetAdded only works on an Unchanged row, so the edits are accepted first;
                    // Save then inserts the row under its new Id.
                    food.AcceptChanges();
                    row.SetAdded();
                    Save(food, "Meal_OrderFoods", transaction);
                }
                // Only a dish already submitted to the kitchen gets a notice; for a split it names
                // the new row.
                if ((bool)row["IsSubmitted"])
                {
                    Obneza.Meal.FoodPrintNotice notice = new Obneza.Meal.FoodPrintNotice();
                    notice.Ids.Add(movedId);
                    notice.PrintCause = Obneza.Meal.EnumPrintCause.ChangedTable;
                    notice.ArrangeTableId = arrangedTableId;
                    notice.CurDiningTableId = toDiningTableId;
                    // The old table's number is read in the same transaction.
                    notice.OldDiningTableNo = Convert.ToString(Query(transaction, "select DiningTableNo from dbo.DiningTables where Id = @p0", fromDiningTableId).Rows[0][0]);
                    notice.IsTransferred = true;
                    // The serialized notice is queued as unresolved in dbo.Production_Messages
                    // inside the transaction, so it exists only if the move commits.
                    TableAdapterBase.Execute(transaction, "insert into dbo.Production_Messages (Id, FpMessage, CreateTime, IsResolved) values (@p0, @p1, localtimestamp, false)",
                        Guid.NewGuid(), notice.GetSerializeMessage());
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Saves the table's bill and all that was changed on it, in one transaction: the bill, its
        /// table sessions, slips, set meals, dishes (then the sold-out counts of their dishes),
        /// the table's tastes, the kitchen messages, the points exchanges (taking the points off
        /// the cards, or giving them back for an exchange undone), the kitchen's list of the
        /// dishes submitted (orderList) and returned (returnList), the operation log, the kitchen
        /// slips' details, the handheld terminal's print jobs, the mobile payments, the coupons,
        /// the dishes' cooking methods, and the payments a takeaway-platform order brought
        /// (EnvironmentClass, emptied once saved). isScoreShowOut (a bill settled as it is saved:
        /// handheld checkout, shared table, takeaway platform) changes nothing here: such a bill's
        /// payments are those in EnvironmentClass.
        /// </summary>
        public void SaveBill(NewMealBusinessDataSet.Meal_BillsDataTable billDT, NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT,
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable capDT, NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable cap4suitDT,
            NewMealBusinessDataSet.OrderFoodsDataTable orderFoodsDT, NewMealBusinessDataSet.Meal_AvoidCertainsDataTable avoidDT,
            NewMealBusinessDataSet.Meal_TastesDataTable tastDT, NewMealBusinessDataSet.Production_MessagesDataTable proDT,
            NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable scoreExchangeDT, List<Guid> orderList, List<Guid> returnList,
            NewMealBusinessDataSet.OperateLogsDataTable operateLogDT, NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable foodsPrintDT, bool isScoreShowOut,
            ProductionDataSet.PdaPrintConsumBillDataTable pdaPrintDT, NewMealBusinessDataSet.Meal_AliPayLogsDataTable aliPayLogsDT,
            NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable useCouponsDT, NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable productionDT)
        {
            // billDT must hold the bill as its first row; its Id scopes every bill-wide statement
            // below.
            Guid billId = billDT[0].Id;
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Rows are written bill first, then sessions, slips, set meals and dishes, each in
                // the order its rows refer upward.
                Save(billDT, "Meal_Bills", transaction);
                Save(arrDT, "Meal_ArrangedTables", transaction);
                Save(capDT, "Meal_CaptainsOrders", transaction);
                // Set meals need the rename that maps Meal_CaptainsOrderId to CaptainsOrderId, as
                // in the set-meal adapter's Update.
                Save(cap4suitDT, "Meal_CaptainsOrders4Suits", transaction, "Meal_CaptainsOrderId", "CaptainsOrderId");
                Save(orderFoodsDT, "Meal_OrderFoods", transaction);
                // Any dish of the bill whose ArrangedTableId differs from its slip's session (is
                // distinct from also catches null) is realigned; the sale count and the kitchen
                // insert below reach dishes through o.ArrangedTableId.
                TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoods o set ArrangedTableId = c.ArrangedTableId from dbo.Meal_CaptainsOrders c, dbo.Meal_ArrangedTables a "
                    + "where c.Id = o.CaptainsOrderId and a.Id = c.ArrangedTableId and a.BillId = @p0 and o.ArrangedTableId is distinct from c.ArrangedTableId", billId);
                // For each dish on the bill, the estimate row of the bill's business date and hour
                // gets SaleQuantity recounted over all bills of that date and hour, not only this
                // one: 2 here and 3 on another bill give 5.
                TableAdapterBase.Execute(transaction, "update dbo.EstimateFoods e set SaleQuantity = (select coalesce(sum(o.Quantity), 0) from dbo.Meal_OrderFoods o "
                    + "join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId "
                    + "where o.FoodId = e.FoodId and b.BusinessDate = e.BusinessDate and b.BusinessHourId = e.BusinessHourId) "
                    + "where e.FoodId in (select o.FoodId from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId where a.BillId = @p0) "
                    + "and (e.BusinessDate, e.BusinessHourId) = (select BusinessDate, BusinessHourId from dbo.Meal_Bills where Id = @p0)", billId);
                Save(avoidDT, "Meal_AvoidCertains", transaction);
                Save(tastDT, "Meal_Tastes", transaction);
                // Typed SendTime and IsEnded are written to CreateTime and IsResolved.
                Save(proDT, "Production_Messages", transaction, "SendTime", "CreateTime", "IsEnded", "IsResolved");
                foreach (NewMealBusinessDataSet.Meal_ScoreExchangeFoodRow exchange in scoreExchangeDT)
                {
                    // Points move by direct SQL, not through Save: an added exchange is inserted
                    // under this bill and its Scores taken off the card's Score.
                    if (exchange.RowState == DataRowState.Added)
                    {
                        // The typed getters throw on DBNull, so a null operator or time is checked
                        // first and sent as null.
                        TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ScoreExchangeFood (Id, BillId, ClubCardId, OrderFoodId, Score, OperatorId, OperatTime, ClubCardNo, StrComment) "
                            + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", exchange.Id, billId, exchange.ClubcardId, exchange.OrderFoodId, exchange.Scores,
                            exchange.IsOperatorIdNull() ? (object)null : exchange.OperatorId, exchange.IsOperatTimeNull() ? (object)null : exchange.OperatTime, exchange.clubcardno, exchange.StrComment);
                        TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Score = Score - @p1 where Id = @p0", exchange.ClubcardId, exchange.Scores);
                    }
                    else if (exchange.RowState != DataRowState.Deleted)
                    {
                        TableAdapterBase.Execute(transaction, "delete from dbo.Meal_ScoreExchangeFood where Id = @p0", exchange.Id);
                        TableAdapterBase.Execute(transaction, "update dbo.ClubCards set Score = Score + @p1 where Id = @p0", exchange.ClubcardId, exchange.Scores);
                    }
                }
                // Each submitted dish gets one KitchenFoods row unless it already has one, so a
                // dish listed again is not doubled; the list goes as an array for any().
                if (orderList != null && orderList.Count > 0)
                {
                    TableAdapterBase.Execute(transaction, "insert into dbo.KitchenFoods (Id, OrderFoodId, FoodId, ArrangeTableId, ArrangeDatetime, DiningTableId, DiningTableNo, DiningTableName, "
                        + "OrderQuantity, BusinessDate, BusinessHourId) select gen_random_uuid(), o.Id, o.FoodId, a.Id, a.ArrangeDatetime, t.Id, coalesce(t.DiningTableNo, ''), t.DiningTableName, "
                        + "o.Quantity, b.BusinessDate, b.BusinessHourId from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId "
                        + "join dbo.Meal_Bills b on b.Id = a.BillId join dbo.DiningTables t on t.Id = a.DiningTableId "
                        + "where o.Id = any(@p0) and not exists (select 1 from dbo.KitchenFoods k where k.OrderFoodId = o.Id)", orderList.ToArray());
                }
                if (returnList != null && returnList.Count > 0)
                {
                    // Each returned row's Quantity is subtracted from ReturnQuantity of the
                    // kitchen row of the dish it returns (matched by ReactOnId).
                    TableAdapterBase.Execute(transaction, "update dbo.KitchenFoods k set ReturnQuantity = k.ReturnQuantity - o.Quantity from dbo.Meal_OrderFoods o "
                        + "where o.Id = any(@p0) and k.OrderFoodId = o.ReactOnId", returnList.ToArray());
                }
                Save(operateLogDT, "OperateLogs", transaction);
                Save(foodsPrintDT, "Meal_FoodsPrintInfo", transaction);
                // Null tables are skipped by Save anyway; these two checks make that explicit.
                if (pdaPrintDT != null)
                {
                    Save(pdaPrintDT, "PdaPrintConsumBill", transaction);
                }
                // Id is not written for new rows (renamed to null), leaving it to the database;
                // updates and deletes still match by the row's Id.
                Save(aliPayLogsDT, "Meal_AliPayLogs", transaction, "Id", null);
                Save(useCouponsDT, "Meal_UseGroupBuyCoupons", transaction);
                if (productionDT != null)
                {
                    // Every stored method of the bill is deleted first and the kept ones are
                    // reinserted below.
                    TableAdapterBase.Execute(transaction, "delete from dbo.Meal_OrderFoodProductionMethods where BillId = @p0", billId);
                    // The bill's methods are written afresh: those of the dishes still on it.
                    List<Guid> methodFoods = new List<Guid>();
                    foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow method in productionDT)
                    {
                        // Deleted rows stay deleted; Save's delete by Id then finds nothing, as
                        // the bulk delete already removed them.
                        if (method.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        // orderFoodsDT must not be null here; a method is kept when its dish is
                        // found there and not deleted.
                        NewMealBusinessDataSet.OrderFoodsRow food = orderFoodsDT.FindById(method.OrderFoodId);
                        bool isOnBill = food != null && food.RowState != DataRowState.Deleted;
                        // Rows not to be inserted end Unchanged so Save skips them: a kept
                        // Modified or Unchanged row is accepted here and set Added below (SetAdded
                        // needs Unchanged), a kept Added row stays Added, and a row whose dish is
                        // gone is dropped.
                        if (method.RowState != DataRowState.Added || !isOnBill)
                        {
                            method.AcceptChanges();
                        }
                        if (isOnBill)
                        {
                            if (method.RowState == DataRowState.Unchanged)
                            {
                                method.SetAdded();
                            }
                            methodFoods.Add(method.OrderFoodId);
                        }
                    }
                    // Id is not written, so each reinserted method gets a new Id from the
                    // database.
                    Save(productionDT, "Meal_OrderFoodProductionMethods", transaction, "Id", null);
                    // Methods stored without a BillId take this bill, limited to the kept dishes;
                    // rows that already carry a BillId keep it.
                    TableAdapterBase.Execute(transaction, "update dbo.Meal_OrderFoodProductionMethods set BillId = @p0 where BillId is null and OrderFoodId = any(@p1)", billId, methodFoods.ToArray());
                }
                // Written in the same transaction as the bill, so a failed save leaves these
                // static tables and their row states untouched for another try.
                Save(Obneza.Meal.EnvironmentClass.PaymentListDT, "Meal_PaymentList", transaction);
                Save(Obneza.Meal.EnvironmentClass.AliPayLogsDT, "Meal_AliPayLogs", transaction, "Id", null);
                Save(Obneza.Meal.EnvironmentClass.HocCarPayDT, "Meal_WhyCardPayMents", transaction);
                Save(Obneza.Meal.EnvironmentClass.HocCardDT, "Meal_WshCards", transaction);
                Save(Obneza.Meal.EnvironmentClass.HocCouponsDT, "Meal_WhyUseCoupons", transaction);
                Save(Obneza.Meal.EnvironmentClass.OrderIdDT, "Meal_MobileOrederIdList", transaction);
                transaction.Commit();
            }
            // Only after commit: rows become Unchanged and deleted ones vanish, so a second
            // SaveBill writes nothing twice; if any step threw, none of this runs and the rows
            // keep their states.
            foreach (DataTable table in new DataTable[] { billDT, arrDT, capDT, cap4suitDT, orderFoodsDT, avoidDT, tastDT, proDT, operateLogDT, foodsPrintDT, pdaPrintDT, aliPayLogsDT, useCouponsDT, productionDT })
            {
                if (table != null)
                {
                    table.AcceptChanges();
                }
            }
            // Exchanges are cleared rather than accepted, as their points have already moved;
            // scoreExchangeDT must not be null, unlike the tables checked here.
            scoreExchangeDT.Clear();
            // The static tables are emptied so that the next bill does not save their rows again.
            foreach (DataTable table in new DataTable[] { Obneza.Meal.EnvironmentClass.PaymentListDT, Obneza.Meal.EnvironmentClass.AliPayLogsDT, Obneza.Meal.EnvironmentClass.HocCarPayDT,
                Obneza.Meal.EnvironmentClass.HocCardDT, Obneza.Meal.EnvironmentClass.HocCouponsDT, Obneza.Meal.EnvironmentClass.OrderIdDT })
            {
                if (table != null)
                {
                    table.Clear();
                }
            }
        }

        /// <summary>
        /// Runs a select inside the caller's transaction; arguments bind as p0, p1 and so on in
        /// order, a null as DBNull.
        /// </summary>
        private static DataTable Query(NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            DataTable table = new DataTable();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of a table to dbo.tableName by their Id, in
        /// the caller's transaction: every column the database table has (a typed column may be
        /// named otherwise there: pairs of typed name and database name; a database name of null
        /// leaves the column out). An added row's empty values are left to the database's
        /// defaults. The rows keep their state; the caller accepts them once committed.
        /// </summary>
        internal static void Save(DataTable table, string tableName, NpgsqlTransaction transaction, params string[] renames)
        {
            // Nothing to write for a null table or one with no changes.
            if (table == null || table.GetChanges() == null)
            {
                return;
            }
            Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // renames come as pairs of typed name and database name; an odd last entry is ignored.
            for (int i = 0; i + 1 < renames.Length; i += 2)
            {
                names[renames[i]] = renames[i + 1];
            }
            HashSet<string> dbColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The name is lower-cased to match information_schema, where PostgreSQL keeps unquoted
            // names in lower case; only columns found there are written, so joined or alias-only
            // columns of a typed table are skipped.
            foreach (DataRow column in Query(transaction, "select column_name from information_schema.columns where table_schema = 'dbo' and table_name = @p0", tableName.ToLowerInvariant()).Rows)
            {
                dbColumns.Add((string)column[0]);
            }
            List<DataColumn> columns = new List<DataColumn>();
            List<string> columnNames = new List<string>();
            HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int pass = 0; pass < 2; pass++)
            {
                // Renamed columns first, so that they win over a column of the database's name
                // that a "select *" added to the table.
                foreach (DataColumn column in table.Columns)
                {
                    bool renamed = names.ContainsKey(column.ColumnName);
                    string name = renamed ? names[column.ColumnName] : column.ColumnName;
                    // For set meals, pass 0 takes Meal_CaptainsOrderId as CaptainsOrderId; in pass
                    // 1 the typed CaptainsOrderId column fails used.Add and is skipped. A rename
                    // to null drops the column altogether.
                    if (renamed == (pass == 0) && name != null && dbColumns.Contains(name) && used.Add(name))
                    {
                        columns.Add(column);
                        columnNames.Add(name);
                    }
                }
            }
            // Unchanged rows fall through the switch untouched.
            foreach (DataRow row in table.Rows)
            {
                List<string> set = new List<string>();
                List<object> values = new List<object>();
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // DBNull values are left out of the column list so the database
                            // default applies; the rest bind as p0, p1 and so on in column order.
                            if (row[columns[i]] != DBNull.Value)
                            {
                                set.Add(columnNames[i]);
                                values.Add(row[columns[i]]);
                            }
                        }
                        string[] parameters = new string[set.Count];
                        for (int i = 0; i < set.Count; i++)
                        {
                            parameters[i] = "@p" + i;
                        }
                        TableAdapterBase.Execute(transaction, "insert into dbo." + tableName + " (" + string.Join(", ", set) + ") values (" + string.Join(", ", parameters) + ")", values.ToArray());
                        break;
                    case DataRowState.Modified:
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Every mapped column is set, changed or not: with 3 columns the
                            // values are p0 to p2 and the Id is p3.
                            set.Add(columnNames[i] + " = @p" + i);
                            values.Add(row[columns[i]]);
                        }
                        // The original Id finds the stored row even when the row's Id was edited.
                        values.Add(row["Id", DataRowVersion.Original]);
                        TableAdapterBase.Execute(transaction, "update dbo." + tableName + " set " + string.Join(", ", set) + " where Id = @p" + columns.Count, values.ToArray());
                        break;
                    case DataRowState.Deleted:
                        // A deleted row only has its original version, so the Id is read from it.
                        TableAdapterBase.Execute(transaction, "delete from dbo." + tableName + " where Id = @p0", row["Id", DataRowVersion.Original]);
                        break;
                }
            }
        }
    }

    public class OperateLogsTableAdapter : TableAdapterBase
    {
        public int Insert(string operateModule, string operatorNo, string clientComputer, string clientIP, string tag, string description)
        {
            // Only these six columns are written; the others are left to the database.
            return Execute("insert into dbo.OperateLogs (OperateModule, Operator, ClientComputer, ClientIP, Tag, Description) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                operateModule, operatorNo, clientComputer, clientIP, tag, description);
        }
    }
}
