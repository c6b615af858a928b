/*
 * Reads payment methods, hotel base info and business income types, and writes payment method
 * changes back row by row. Update sends one statement per added, changed or deleted row inside one
 * transaction, then accepts the table's changes once committed.
 */
namespace Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters
{
    public class PaymentMethodsTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.PaymentMethodsDataTable GetData()
        {
            // Payment methods come back in PaymentMethodNo order.
            return GetData<HotelBaseInfoDataSet.PaymentMethodsDataTable>("select * from dbo.PaymentMethods order by PaymentMethodNo");
        }

        /// <summary>
        /// Writes the added, changed and deleted rows in one transaction; an added row's Id is the
        /// database's.
        /// </summary>
        public int Update(HotelBaseInfoDataSet.PaymentMethodsDataTable table)
        {
            int count = 0;
            using (Npgsql.NpgsqlConnection connection = OpenConnection())
            using (Npgsql.NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                foreach (HotelBaseInfoDataSet.PaymentMethodsRow row in table)
                {
                    Npgsql.NpgsqlCommand command;
                    switch (row.RowState)
                    {
                        case System.Data.DataRowState.Added:
                            // The insert sends no Id and reads none back; a null Spell goes as
                            // empty text and a null IsInActive as false.
                            command = CreateCommand(connection, "insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName, Spell, IsInActive) values (@p0, @p1, @p2, @p3)",
                                new object[] { row.PaymentMethodNo, row.PaymentMethodName, row.IsSpellNull() ? "" : row.Spell, !row.IsIsInActiveNull() && row.IsInActive });
                            break;
                        case System.Data.DataRowState.Modified:
                            command = CreateCommand(connection, "update dbo.PaymentMethods set PaymentMethodNo = @p0, PaymentMethodName = @p1, Spell = @p2, IsInActive = @p3 where Id = @p4",
                                new object[] { row.PaymentMethodNo, row.PaymentMethodName, row.IsSpellNull() ? "" : row.Spell, !row.IsIsInActiveNull() && row.IsInActive, row.Id });
                            break;
                        case System.Data.DataRowState.Deleted:
                            // A deleted row's current values cannot be read, so its Id is taken
                            // from the Original version.
                            command = CreateCommand(connection, "delete from dbo.PaymentMethods where Id = @p0", new object[] { row["Id", System.Data.DataRowVersion.Original] });
                            break;
                        default:
                            // Unchanged rows are skipped.
                            continue;
                    }
                    command.Transaction = transaction;
                    // count sums the rows each statement changed.
                    count += command.ExecuteNonQuery();
                }
                // Committed only after every row has run; an exception before this skips
                // AcceptChanges, so the table keeps its pending changes and the disposed
                // transaction rolls back.
                transaction.Commit();
            }
            // Deleted rows leave the table and the rest become Unchanged.
            table.AcceptChanges();
            return count;
        }
    }

    public class HotelBaseInfoTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.HotelBaseInfoDataTable GetData()
        {
            return GetData<HotelBaseInfoDataSet.HotelBaseInfoDataTable>("select * from dbo.HotelBaseInfo");
        }
    }

    /// <summary>
    /// The income types of each business (a department type).
    /// </summary>
    public class V_AllBusinessChageTypesTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.V_AllBusinessChageTypesDataTable GetData()
        {
            // Ordered by department name, then by income type name.
            return GetData<HotelBaseInfoDataSet.V_AllBusinessChageTypesDataTable>("select * from dbo.V_AllBusinessChageTypes order by DepartmentName, ChargeTypeName");
        }
    }
}
