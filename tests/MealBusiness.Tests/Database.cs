using System;
using System.IO;
using System.Reflection;
using Npgsql;
using Obneza.HsHotelDAL;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Makes the test database afresh from db/schema.sql and db/data.sql, once for the tests of
    /// the "Database" collection.
    /// </summary>
    public class Database
    {
        public Database()
        {
            // The program's base directory ends with a separator, which the code relies on
            // (BaseDirectory + "TxtLogs\\"); the test runner's AppDomain gives it without one.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                setup.ApplicationBase += Path.DirectorySeparatorChar;
            }
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(TableAdapterBase.ConnectionString);
            string name = builder.Database;
            builder.Database = "postgres";
            Run(builder.ConnectionString, "drop database if exists " + name + " with (force)", "create database " + name);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            Run(TableAdapterBase.ConnectionString, File.ReadAllText(Path.Combine(dir, "db", "schema.sql")), File.ReadAllText(Path.Combine(dir, "db", "data.sql")));
        }

        public static void Run(string connectionString, params string[] sqls)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in sqls)
                {
                    new NpgsqlCommand(sql, connection).ExecuteNonQuery();
                }
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<Database>
    {
    }
}
