/*
 * Runs a complete SQL text with no parameters on a connection from
 * TableAdapterBase.OpenConnection. It either fills a new DataTable or returns ExecuteNonQuery's
 * result. Each call creates its own connection and disposes it.
 */
using System.Data;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL
{
    /// <summary>
    /// Runs a whole SQL text, as ChangedProcess builds it, on the program's database.
    /// </summary>
    public static class DBHelper
    {
        public static DataTable ExecuteQuery(string sql)
        {
            DataTable table = new DataTable();
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, connection))
            {
                // An empty result leaves the table without rows; the method still returns the
                // table, not null.
                adapter.Fill(table);
            }
            return table;
        }

        public static int ExecuteNonQuery(string sql)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
