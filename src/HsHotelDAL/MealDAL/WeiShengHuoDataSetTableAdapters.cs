/*
 * Stores the member-card side of bills and the records waiting to be sent to the member cloud, on
 * PostgreSQL through Npgsql. Most adapters run a single statement through the base class.
 * Meal_WshCardsTableAdapter instead opens its own connection and transaction, so that deleting a
 * bill's old card and coupons, optionally unlinking its payments, inserting the new rows and
 * linking the payments commit together or not at all. The log and bill queues are read one oldest
 * row at a time and marked IsUpdate once handled.
 */
using System;
using System.Data;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters
{
    public class Meal_HocOperateLogsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Only these three columns are supplied; Id, OperateTime and the flags are not set here.
        /// </summary>
        public int InsertHocOperateLog(string operateType, string operateTypeName, string operateMessage)
        {
            return Execute("insert into dbo.Meal_HocOperateLogs (OperateType, OperateTypeName, OperateMessage) values (@p0, @p1, @p2)",
                operateType, operateTypeName, operateMessage);
        }

        /// <summary>
        /// The oldest log not yet sent to the member cloud.
        /// </summary>
        public WeiShengHuoDataSet.Meal_HocOperateLogsDataTable GetOneNoUpdateLog()
        {
            // Logs with the same OperateTime come back in no set order.
            return GetData<WeiShengHuoDataSet.Meal_HocOperateLogsDataTable>("select * from dbo.Meal_HocOperateLogs where not IsUpdate order by OperateTime limit 1");
        }

        public int UpdateLog(Guid id)
        {
            return Execute("update dbo.Meal_HocOperateLogs set IsUpdate = true where Id = @p0", id);
        }

        /// <summary>
        /// A log the cloud refused: marked as sent, with the error flag.
        /// </summary>
        public int UpdateErr(Guid id)
        {
            return Execute("update dbo.Meal_HocOperateLogs set IsUpdate = true, IsHappenErr = true where Id = @p0", id);
        }
    }

    /// <summary>
    /// The member card read for a bill: its row's Id is the bill's Id.
    /// </summary>
    public class Meal_WshCardsTableAdapter : TableAdapterBase
    {
        public WeiShengHuoDataSet.Meal_WshCardsDataTable GetDataByBillId(Guid billId)
        {
            // Matches the row's Id against the bill id, since the card row has no separate BillId
            // column.
            return GetData<WeiShengHuoDataSet.Meal_WshCardsDataTable>("select * from dbo.Meal_WshCards where Id = @p0", billId);
        }

        /// <summary>
        /// Replaces the bill's card and coupons with these, and links the card payments to the bill.
        /// </summary>
        public void SaveWshCards(Guid billId, WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable payments,
            WeiShengHuoDataSet.Meal_WshCardsDataTable cards, WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons)
        {
            Save(billId, payments, cards, coupons, false);
        }

        /// <summary>
        /// The same, after unlinking the payments that were linked to the bill before.
        /// </summary>
        public void ReSetWshCardsByHKY(Guid billId, WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable payments,
            WeiShengHuoDataSet.Meal_WshCardsDataTable cards, WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons)
        {
            Save(billId, payments, cards, coupons, true);
        }

        public void DeleteWshCards(Guid billId)
        {
            // Both deletes share one transaction: if one fails, the using block disposes the
            // transaction without a Commit and nothing is removed.
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Delete(connection, transaction, billId);
                transaction.Commit();
            }
        }

        private void Delete(NpgsqlConnection connection, NpgsqlTransaction transaction, Guid billId)
        {
            // Coupons go first, then the card.
            foreach (string sql in new[] { "delete from dbo.Meal_WshCoupons where BillId = @p0", "delete from dbo.Meal_WshCards where Id = @p0" })
            {
                NpgsqlCommand command = CreateCommand(connection, sql, new object[] { billId });
                // Binds the command to the transaction so it commits or rolls back with the rest.
                command.Transaction = transaction;
                command.ExecuteNonQuery();
            }
        }

        private void Save(Guid billId, WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable payments,
            WeiShengHuoDataSet.Meal_WshCardsDataTable cards, WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons, bool unlink)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The old rows go first, so the rows inserted below replace them rather than add
                // to them.
                Delete(connection, transaction, billId);
                if (unlink)
                {
                    // Clears BillId on the payments linked before, so a payment missing from the
                    // new table no longer points at the bill.
                    NpgsqlCommand command = CreateCommand(connection, "update dbo.Meal_WhyCardPayMents set BillId = null where BillId = @p0", new object[] { billId });
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                }
                // AsAdded makes every remaining row an insert, even rows read unchanged from the
                // database, because their stored copies were just deleted.
                Update(AsAdded(cards), "Meal_WshCards", transaction);
                Update(AsAdded(coupons), "Meal_WshCoupons", transaction);
                // payments may be null; cards and coupons are always used.
                if (payments != null)
                {
                    foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow row in payments)
                    {
                        // Links every payment row given to this bill before it is written.
                        row.BillId = billId;
                    }
                    Update(payments, "Meal_WhyCardPayMents", transaction);
                }
                // Nothing done above is kept unless this line is reached.
                transaction.Commit();
            }
            // The copies, not these tables, were written, so only after the commit are the
            // caller's tables marked unchanged; if anything failed, they keep their pending
            // changes.
            cards.AcceptChanges();
            coupons.AcceptChanges();
        }

        /// <summary>
        /// A copy of the table whose rows are all to be inserted.
        /// </summary>
        private static DataTable AsAdded(DataTable table)
        {
            // Clone copies the schema only, with no rows.
            DataTable copy = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                // Deleted rows are skipped: their stored copies are already gone, and they are not
                // inserted again.
                if (row.RowState != DataRowState.Deleted)
                {
                    copy.ImportRow(row);
                    // ImportRow keeps the source row's state, and SetAdded accepts only an
                    // unchanged row, so the row is first accepted and then marked Added, whatever
                    // state it had.
                    copy.Rows[copy.Rows.Count - 1].AcceptChanges();
                    copy.Rows[copy.Rows.Count - 1].SetAdded();
                }
            }
            return copy;
        }
    }

    public class Meal_WshCouponsTableAdapter : TableAdapterBase
    {
        public WeiShengHuoDataSet.Meal_WshCouponsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<WeiShengHuoDataSet.Meal_WshCouponsDataTable>("select * from dbo.Meal_WshCoupons where BillId = @p0", billId);
        }
    }

    public class Meal_WhyUseCouponsTableAdapter : TableAdapterBase
    {
        public WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // Coupon uses recorded for one table session.
            return GetData<WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable>("select * from dbo.Meal_WhyUseCoupons where ArrangedTableId = @p0", arrangedTableId);
        }

        public WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable>("select * from dbo.Meal_WhyUseCoupons where BillId = @p0", billId);
        }

        public int Update(WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable table)
        {
            return Update(table, "Meal_WhyUseCoupons");
        }
    }

    /// <summary>
    /// Payments made with member cards, per table session (the cloud records them) and per bill.
    /// </summary>
    public class Meal_WhyCardPayMentsTableAdapter : TableAdapterBase
    {
        public WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // Payments of one table session, in payment order.
            return GetData<WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable>("select * from dbo.Meal_WhyCardPayMents where ArrangedTableId = @p0 order by PayDateTime", arrangedTableId);
        }

        public WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable>("select * from dbo.Meal_WhyCardPayMents where BillId = @p0 order by PayDateTime", billId);
        }

        public int Update(WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable table)
        {
            return Update(table, "Meal_WhyCardPayMents");
        }
    }

    /// <summary>
    /// The queue of bills to upload to the member cloud.
    /// </summary>
    public class Meal_WhyUpdateMsgTableAdapter : TableAdapterBase
    {
        public WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable GetOneNoUpData()
        {
            // Id settles ties in AddDateTime, so repeated calls return the same next row.
            return GetData<WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable>("select * from dbo.Meal_WhyUpdateMsg where not IsUpdate order by AddDateTime, Id limit 1");
        }

        public int UpdateComplete(int id)
        {
            // Stamps UpdateDateTime with the database server's local time.
            return Execute("update dbo.Meal_WhyUpdateMsg set IsUpdate = true, UpdateDateTime = localtimestamp where Id = @p0", id);
        }

        public int Update(WeiShengHuoDataSet.Meal_WhyUpdateMsgDataTable table)
        {
            return Update(table, "Meal_WhyUpdateMsg");
        }

        /// <summary>
        /// What the bill's payments add up to.
        /// </summary>
        public decimal GetBillPayAmount(Guid billId)
        {
            // coalesce makes a bill with no payments sum to 0 rather than null.
            return (decimal)(Scalar("select coalesce(sum(PayAmount), 0) from dbo.Meal_PaymentList where BillId = @p0", billId) ?? 0m);
        }
    }

    public class UseCouponsListTableAdapter : TableAdapterBase
    {
    }

    public class UseWhyCardPayMentsTableAdapter : TableAdapterBase
    {
    }
}
