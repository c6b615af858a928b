using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Obneza.HsHotelDAL
{
    /// <summary>
    /// The base of every TableAdapter: owns the connection (the HsHotelDALConnectionString
    /// setting) and runs the adapters' SQL. Values are passed as parameters @p0, @p1, ...
    /// in the order given.
    /// </summary>
    public abstract class TableAdapterBase
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["HsHotelDALConnectionString"].ConnectionString; }
        }

        private int commandTimeout = 30;

        public int CommandTimeout
        {
            get { return commandTimeout; }
            set { commandTimeout = value; }
        }

        public static NpgsqlConnection OpenConnection()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        protected NpgsqlCommand CreateCommand(NpgsqlConnection connection, string sql, object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            command.CommandTimeout = commandTimeout;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        protected int Fill(DataTable table, string sql, params object[] values)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(CreateCommand(connection, sql, values)))
            {
                return adapter.Fill(table);
            }
        }

        protected T GetData<T>(string sql, params object[] values) where T : DataTable, new()
        {
            T table = new T();
            Fill(table, sql, values);
            return table;
        }

        protected int Execute(string sql, params object[] values)
        {
            using (NpgsqlConnection connection = OpenConnection())
            {
                return CreateCommand(connection, sql, values).ExecuteNonQuery();
            }
        }

        protected object Scalar(string sql, params object[] values)
        {
            using (NpgsqlConnection connection = OpenConnection())
            {
                object result = CreateCommand(connection, sql, values).ExecuteScalar();
                return result == DBNull.Value ? null : result;
            }
        }

        /// <summary>
        /// Runs one statement inside the caller's transaction; values bind as @p0, @p1, ...
        /// </summary>
        public static int Execute(NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Fills the table with one query inside the caller's transaction; values bind as @p0, @p1, ...
        /// </summary>
        public static int Fill(DataTable table, NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
            {
                return adapter.Fill(table);
            }
        }

        /// <summary>
        /// One value inside the caller's transaction (DBNull gives null).
        /// </summary>
        public static object Scalar(NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            object result = command.ExecuteScalar();
            return result == DBNull.Value ? null : result;
        }

        private static readonly Dictionary<string, List<string>> tableColumns = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The columns of dbo.tableName that the row's table holds too.
        /// </summary>
        private static List<string> CommonColumns(NpgsqlTransaction transaction, DataRow row, string tableName)
        {
            List<string> all;
            lock (tableColumns)
            {
                if (!tableColumns.TryGetValue(tableName, out all))
                {
                    all = new List<string>();
                    NpgsqlCommand schema = new NpgsqlCommand("select column_name from information_schema.columns where table_schema = 'dbo' and table_name = @p0",
                        transaction.Connection, transaction);
                    schema.Parameters.AddWithValue("p0", tableName.ToLowerInvariant());
                    using (NpgsqlDataReader reader = schema.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            all.Add(reader.GetString(0));
                        }
                    }
                    tableColumns[tableName] = all;
                }
            }
            return all.FindAll(c => row.Table.Columns.Contains(c));
        }

        /// <summary>
        /// Inserts the row's current values into dbo.tableName (the columns both have), inside the
        /// caller's transaction.
        /// </summary>
        public static int InsertRow(NpgsqlTransaction transaction, DataRow row, string tableName)
        {
            List<string> columns = CommonColumns(transaction, row, tableName);
            List<object> values = new List<object>();
            List<string> names = new List<string>();
            // An empty value is left to the database's default.
            columns.RemoveAll(column => row[column] == DBNull.Value);
            foreach (string column in columns)
            {
                names.Add("@p" + values.Count);
                values.Add(row[column]);
            }
            return Execute(transaction, "insert into dbo." + tableName + " (" + string.Join(", ", columns) + ") values (" + string.Join(", ", names) + ")", values.ToArray());
        }

        /// <summary>
        /// Writes the row's current values to its row of dbo.tableName, found by keyColumn, inside
        /// the caller's transaction.
        /// </summary>
        public static int UpdateRow(NpgsqlTransaction transaction, DataRow row, string tableName, string keyColumn = "Id")
        {
            List<string> sets = new List<string>();
            List<object> values = new List<object> { row[keyColumn] };
            foreach (string column in CommonColumns(transaction, row, tableName))
            {
                if (!string.Equals(column, keyColumn, StringComparison.OrdinalIgnoreCase))
                {
                    sets.Add(column + " = @p" + values.Count);
                    values.Add(row[column]);
                }
            }
            return Execute(transaction, "update dbo." + tableName + " set " + string.Join(", ", sets) + " where " + keyColumn + " = @p0", values.ToArray());
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the table back to dbo.tableName by its
        /// primary key.
        /// </summary>
        protected int Update(DataTable table, string tableName)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                int count = Update(table, tableName, transaction);
                transaction.Commit();
                return count;
            }
        }

        /// <summary>
        /// The number that follows current, or follows the highest number in column when current
        /// is empty: its trailing digits plus one, at the same width ("09" gives "10", "A19"
        /// gives "A20"); "01" when there is none yet.
        /// </summary>
        protected string NextNo(string tableName, string column, string current)
        {
            if (string.IsNullOrEmpty(current))
            {
                current = (string)Scalar("select " + column + " from dbo." + tableName + " order by length(" + column + ") desc, " + column + " desc limit 1");
                if (string.IsNullOrEmpty(current))
                {
                    return "01";
                }
            }
            int digits = current.Length;
            while (digits > 0 && char.IsDigit(current[digits - 1]))
            {
                digits--;
            }
            string number = current.Substring(digits);
            long next = (number.Length == 0 ? 0 : long.Parse(number)) + 1;
            return current.Substring(0, digits) + next.ToString().PadLeft(number.Length, '0');
        }

        /// <summary>
        /// The same on the caller's connection, inside its transaction or, when that is null, in
        /// one of its own.
        /// </summary>
        public static int Update(DataTable table, string tableName, NpgsqlConnection connection, NpgsqlTransaction transaction)
        {
            if (transaction != null)
            {
                return Update(table, tableName, transaction);
            }
            using (NpgsqlTransaction own = connection.BeginTransaction())
            {
                int count = Update(table, tableName, own);
                own.Commit();
                return count;
            }
        }

        /// <summary>
        /// The same as Update, inside the caller's transaction (for DB* classes that write several
        /// tables at once).
        /// </summary>
        public static int Update(DataTable table, string tableName, NpgsqlTransaction transaction)
        {
            // Only the columns the typed table holds: the database table may have more, which
            // other DataSets use.
            List<string> columns = new List<string>();
            NpgsqlCommand schema = new NpgsqlCommand("select column_name from information_schema.columns where table_schema = 'dbo' and table_name = @p0",
                transaction.Connection, transaction);
            schema.Parameters.AddWithValue("p0", tableName.ToLowerInvariant());
            using (NpgsqlDataReader reader = schema.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (table.Columns.Contains(reader.GetString(0)))
                    {
                        columns.Add(reader.GetString(0));
                    }
                }
            }
            NpgsqlCommand select = new NpgsqlCommand("select " + string.Join(", ", columns) + " from dbo." + tableName, transaction.Connection, transaction);
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(select))
            using (NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder(adapter))
            {
                return adapter.Update(table);
            }
        }
    }
}
