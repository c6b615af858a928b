/*
 * Runs card queries and two card-changing operations against PostgreSQL through Npgsql and the
 * shared base adapter. Each read sends one parameterized select and returns a typed table, empty
 * when nothing matches. AdjustScore and RefundPayment open their own connection and transaction,
 * run two statements that share one value array, and commit only after both have run; an exception
 * before Commit leaves the transaction to be rolled back when it is disposed.
 */
using System;
using Npgsql;

namespace Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters
{
    public class V_ClubCardSavingLogsTableAdapter : TableAdapterBase
    {
        public CRMBLLDataSet.V_ClubCardSavingLogsDataTable GetLastByConsumeNo(string consumeNo)
        {
            // Sorting newest first with limit 1 yields at most one row, the latest log of that
            // consume number.
            return GetData<CRMBLLDataSet.V_ClubCardSavingLogsDataTable>("select * from dbo.V_ClubCardSavingLogs where ConsumeNo = @p0 order by OccurDateTime desc limit 1", consumeNo);
        }
    }

    public class V_ClubCardsTableAdapter : TableAdapterBase
    {
        public CRMBLLDataSet.V_ClubCardsDataTable GetDataByClubCardNo(string clubCardNo)
        {
            return GetData<CRMBLLDataSet.V_ClubCardsDataTable>("select * from dbo.V_ClubCards where ClubCardNo = @p0", clubCardNo);
        }

        public CRMBLLDataSet.V_ClubCardsDataTable GetDataByClubCardId(Guid clubCardId)
        {
            return GetData<CRMBLLDataSet.V_ClubCardsDataTable>("select * from dbo.V_ClubCards where ClubCardId = @p0", clubCardId);
        }

        public CRMBLLDataSet.V_ClubCardsDataTable GetDataByOwnerId(Guid ownerId)
        {
            // The cards of one owner come back in card-number order.
            return GetData<CRMBLLDataSet.V_ClubCardsDataTable>("select * from dbo.V_ClubCards where OwnerId = @p0 order by ClubCardNo", ownerId);
        }

        public int GetMealClubPriceType(Guid clubCardTypeId)
        {
            return Convert.ToInt32(Scalar("select MealClubPriceType from dbo.ClubCardTypes where Id = @p0", clubCardTypeId));
        }

        /// <summary>
        /// Changes the card's score and writes the change to ClubCardScoreLogs, in one transaction.
        /// </summary>
        public void AdjustScore(string clubCardNo, string billNo, decimal score, string reason)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // One array feeds both statements, so in each of them @p0 is the card number, @p1
                // the bill, @p2 the score and @p3 the reason.
                object[] values = { clubCardNo, billNo, score, reason };
                // A negative score lowers the card's score.
                CreateCommand(connection, "update dbo.ClubCards set Score = Score + @p2 where ClubCardNo = @p0", values).ExecuteNonQuery();
                CreateCommand(connection, "insert into dbo.ClubCardScoreLogs (Id, ClubCardNo, BillNo, Score, Reason, LogTime) values (gen_random_uuid(), @p0, @p1, @p2, @p3, localtimestamp)", values).ExecuteNonQuery();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Puts a card payment of the bill back on the card and writes it to the card's saving
        /// log, in one transaction; the number of cards changed.
        /// </summary>
        public int RefundPayment(string clubCardNo, string billNo, decimal amount, Guid operatorId)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                object[] values = { clubCardNo, billNo, amount, operatorId };
                // count is the number of cards updated, 0 when no card has that number.
                int count = CreateCommand(connection, "update dbo.ClubCards set Balance = Balance + @p2 where ClubCardNo = @p0", values).ExecuteNonQuery();
                // The saving log is written only when a card was changed.
                if (count > 0)
                {
                    // The select runs after the update in the same transaction, so the logged
                    // Balance is the new one: a balance of 50 and a refund of 20 log Balance 70,
                    // AdjustmentValue 20 and PayAmount -20.
                    CreateCommand(connection, "insert into dbo.CRM_ClubCardSavingLogs (Id, ClubCardNo, OccurDateTime, AdjustmentValue, Balance, PayAmount, ConsumeNo, OperatorId, Comment) "
                        + "select gen_random_uuid(), ClubCardNo, localtimestamp, @p2, Balance, -@p2, @p1, @p3, '餐饮退款' from dbo.ClubCards where ClubCardNo = @p0", values).ExecuteNonQuery();
                }
                transaction.Commit();
                return count;
            }
        }

        public CRMBLLDataSet.V_ClubCardsDataTable GetDataByNo(string no)
        {
            // Matches the No column, not ClubCardNo.
            return GetData<CRMBLLDataSet.V_ClubCardsDataTable>("select * from dbo.V_ClubCards where No = @p0", no);
        }
    }
}
