using System;
using System.Collections.Generic;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL
{
    /// <summary>
    /// The day-end close (日结): a closed business date is a row of Meal_DayMoves, and its settled
    /// bills go with their rows from the current tables Meal_X into the history tables
    /// Meal_History_X, for each X that has one.
    /// </summary>
    public class DayMoveTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The day after the last closed one; before any close, the earliest business date of a
        /// current bill, else the business date given.
        /// </summary>
        public DateTime GetMinBusinessDate(DateTime businessDate)
        {
            return (DateTime)Scalar("select coalesce((select max(BusinessDate) + 1 from dbo.Meal_DayMoves), (select min(BusinessDate) from dbo.Meal_Bills), @p0::date)", businessDate.Date);
        }

        /// <summary>
        /// The bills of the business dates from beginDate to endDate that are not settled yet.
        /// </summary>
        public int GetOpenBillsCount(DateTime beginDate, DateTime endDate)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_Bills where not IsCheckedOut and BusinessDate between @p0 and @p1", beginDate.Date, endDate.Date));
        }

        /// <summary>
        /// Gives each history table the columns of its current table that it lacks, then returns
        /// the current tables that have a history table, with their columns.
        /// </summary>
        public Dictionary<string, string[]> PrepareHistoryTables()
        {
            const string from = "from information_schema.tables h join information_schema.tables t on t.table_schema = 'dbo' and t.table_type = 'BASE TABLE' "
                + "and t.table_name = 'meal_' || substr(h.table_name, 14) join information_schema.columns c on c.table_schema = 'dbo' and c.table_name = t.table_name ";
            const string where = "where h.table_schema = 'dbo' and h.table_type = 'BASE TABLE' and h.table_name like 'meal\\_history\\_%' ";
            List<string> alters = new List<string>();
            Dictionary<string, string[]> tables = new Dictionary<string, string[]>();
            using (NpgsqlConnection connection = OpenConnection())
            {
                using (NpgsqlDataReader reader = CreateCommand(connection, "select format('alter table dbo.%I add column %I %s', h.table_name, c.column_name, format_type(a.atttypid, a.atttypmod)) "
                    + from + "join pg_attribute a on a.attrelid = ('dbo.' || t.table_name)::regclass and a.attname = c.column_name " + where
                    + "and not exists (select 1 from information_schema.columns x where x.table_schema = 'dbo' and x.table_name = h.table_name and x.column_name = c.column_name)",
                    new object[0]).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        alters.Add(reader.GetString(0));
                    }
                }
                foreach (string alter in alters)
                {
                    CreateCommand(connection, alter, new object[0]).ExecuteNonQuery();
                }
                using (NpgsqlDataReader reader = CreateCommand(connection, "select t.table_name, array_agg(c.column_name::text order by c.ordinal_position) " + from + where + "group by t.table_name",
                    new object[0]).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tables.Add(reader.GetString(0), (string[])reader.GetValue(1));
                    }
                }
            }
            return tables;
        }

        /// <summary>
        /// Closes the business date in one transaction: its settled bills, the rows of their table
        /// sessions (by ArrangedTableId) and the rows of the bills (by BillId) move to the history
        /// tables of the current tables given, and the date is written closed.
        /// </summary>
        public void DayMove(DateTime businessDate, Dictionary<string, string[]> tables)
        {
            // Rows that point at a table session go before the sessions, and those before their bills.
            List<string> order = new List<string>();
            List<string> byBill = new List<string>();
            foreach (KeyValuePair<string, string[]> table in tables)
            {
                if (table.Key == "meal_bills")
                {
                    continue;
                }
                if (Array.IndexOf(table.Value, "billid") >= 0)
                {
                    byBill.Add(table.Key);
                }
                else if (Array.IndexOf(table.Value, "arrangedtableid") >= 0)
                {
                    order.Add(table.Key);
                }
            }
            order.AddRange(byBill);
            if (tables.ContainsKey("meal_bills"))
            {
                order.Add("meal_bills");
            }
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Execute(transaction, "create temp table daymove_bills on commit drop as select Id from dbo.Meal_Bills where IsCheckedOut and BusinessDate = @p0", businessDate.Date);
                Execute(transaction, "create temp table daymove_arranged on commit drop as select Id from dbo.Meal_ArrangedTables where BillId in (select Id from daymove_bills)");
                foreach (string table in order)
                {
                    string where = table == "meal_bills" ? "Id in (select Id from daymove_bills)"
                        : byBill.Contains(table) ? "BillId in (select Id from daymove_bills)" : "ArrangedTableId in (select Id from daymove_arranged)";
                    string columns = "\"" + string.Join("\", \"", tables[table]) + "\"";
                    Execute(transaction, string.Format("insert into dbo.meal_history_{0} ({1}) select {1} from dbo.{2} where {3}", table.Substring(5), columns, table, where));
                    Execute(transaction, string.Format("delete from dbo.{0} where {1}", table, where));
                }
                Execute(transaction, "insert into dbo.Meal_DayMoves (BusinessDate, MoveTime) values (@p0, localtimestamp)", businessDate.Date);
                transaction.Commit();
            }
        }
    }
}
