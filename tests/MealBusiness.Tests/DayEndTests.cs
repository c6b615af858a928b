/*
 * Tests the automatic day-end close against the shared database, with two stations competing for
 * one run. The helpers run raw SQL, read a single value as text, read a station's private stop
 * flag, and poll with a 90-second limit. The test seeds a last close date, three settled bills and
 * one table, dish and payment. It then checks CheckCanCarryOver's codes, the date window, the
 * history tables and the day's log. The log is read only from the length it had before the run.
 * The business date and remain-days settings it changes are put back in finally, and the second
 * station is stopped there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The automatic day-end close: one station at a time moves the business dates forward.
    /// </summary>
    [Collection("Database")]
    public class DayEndTests
    {
        /// <summary>
        /// Each call opens its own connection through Database.Run. Values go in by string.Format,
        /// so only Guids and fixed dates are passed.
        /// </summary>
        private static void Sql(string format, params object[] args)
        {
            Database.Run(TableAdapterBase.ConnectionString, string.Format(format, args));
        }

        private static string Scalar(string format, params object[] args)
        {
            // Returns the first column of the first row as text, so counts are compared as "1" and
            // amounts as "30.00".
            return Convert.ToString(DBHelper.ExecuteQuery(string.Format(format, args)).Rows[0][0]);
        }

        private static bool Stopped(AutomaticCarryOver station)
        {
            // isCarryOverStop is private, so it is read by reflection; WaitFor uses it to see when
            // a station has finished.
            return (bool)typeof(AutomaticCarryOver).GetField("isCarryOverStop", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(station);
        }

        /// <summary>
        /// Checks every 200 ms and fails the test once 90 seconds have passed, so a close that
        /// never ends cannot hang the run.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(90), "timed out");
                Thread.Sleep(200);
            }
        }

        [Fact]
        public void StationsCloseDaysUpToTheRemainDaysOneStationAtATime()
        {
            DateTime businessDate = MealEnvironment.BusinessDate;
            int remainDays = MealEnvironment.MealRemainDays;
            // The base directory ends with a separator, which the Database fixture ensures, so
            // this builds the path of the day's log under TxtLogs.
            string log = AppDomain.CurrentDomain.BaseDirectory + "TxtLogs/自动日结" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            // Only text written after this length is read later, so lines from earlier runs on the
            // same day are not counted.
            long logStart = File.Exists(log) ? new FileInfo(log).Length : 0;
            // The server's time at the start is used both as the first RunTime and as the lower
            // bound for the claim row checked later.
            DateTime start = HsHotelEnvironment.GetServerDatetime();
            Guid[] bills = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            Guid table = Guid.NewGuid(), dish = Guid.NewGuid();
            // Closed up to 1999-03-04; settled bills of the 5th, 6th and 7th.
            Sql("insert into dbo.Meal_DayMoves (BusinessDate, MoveTime) values ('1999-03-04', localtimestamp)");
            for (int i = 0; i < 3; i++)
            {
                // Bills i = 0, 1, 2 get the dates 1999-03-05, -06 and -07.
                Sql("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, PayAmount) values ('{0}', '1999-03-0{1}', true, 30)", bills[i], 5 + i);
            }
            Sql("insert into dbo.Meal_ArrangedTables (Id, BillId) values ('{0}', '{1}')", table, bills[0]);
            Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, Dues4Food) values ('{0}', '{1}', 30)", dish, table);
            Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('DE1', '日结现金')");
            Sql("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, 30 from dbo.PaymentMethods where PaymentMethodNo = 'DE1'", bills[0]);
            AutomaticCarryOver first = new AutomaticCarryOver(), second = new AutomaticCarryOver();
            try
            {
                // Three days stay open: with business date the 10th, the last to close is the 6th.
                MealEnvironment.BusinessDate = new DateTime(1999, 3, 10);
                MealEnvironment.MealRemainDays = 3;
                // Not within five minutes of the station's start, nor while a bill of a day to close is open.
                MealEnvironment.RunTime = start;
                // With RunTime at the start itself the code is 2. An hour earlier clears that
                // check; the bill of the 6th, reopened, then gives 1, and settling it again gives
                // 0.
                Assert.Equal(2, first.CheckCanCarryOver());
                MealEnvironment.RunTime = start.AddHours(-1);
                Sql("update dbo.Meal_Bills set IsCheckedOut = false where Id = '{0}'", bills[1]);
                Assert.Equal(1, first.CheckCanCarryOver());
                Sql("update dbo.Meal_Bills set IsCheckedOut = true where Id = '{0}'", bills[1]);
                Assert.Equal(0, first.CheckCanCarryOver());
                // The window runs from the 5th, the day after the closed 4th, to the 6th; the 7th,
                // 8th and 9th are the three days before the 10th that stay open.
                Assert.Equal(new DateTime(1999, 3, 5), first.GetCarryOverMinDate());
                Assert.Equal(new DateTime(1999, 3, 6), first.GetCarryOverMaxDate());

                first.CompeteAutomaticCarryOver();
                // A row with Id 10 whose RunTime is no earlier than the start shows that a station
                // has claimed the run. Microseconds are kept in the literal so the bound matches
                // the start exactly.
                WaitFor(() => Scalar("select count(*) from dbo.Meal_WXThreadRunTime where Id = 10 and RunTime >= '{0:yyyy-MM-dd HH:mm:ss.ffffff}'", start) == "1");
                // The second station finds the run claimed while the first keeps it.
                second.CompeteAutomaticCarryOver();
                // The first station's stop flag is set once its run has ended; only then are the
                // results read.
                WaitFor(() => Stopped(first));

                // The filter keeps only rows before the year 2000. It shows the 5th and 6th added
                // after the seeded 4th, each once.
                Assert.Equal("1999-03-04,1999-03-05,1999-03-06", Scalar("select string_agg(to_char(BusinessDate, 'YYYY-MM-DD'), ',' order by BusinessDate) from dbo.Meal_DayMoves where BusinessDate < '2000-01-01'"));
                // After the close, the next day to close is the 7th.
                Assert.Equal(new DateTime(1999, 3, 7), first.GetCarryOverMinDate());
                // The closed days' bills went to the history tables with their table, dish and payment.
                Assert.Equal("0", Scalar("select count(*) from dbo.Meal_Bills where Id in ('{0}', '{1}')", bills[0], bills[1]));
                Assert.Equal("30.00", Scalar("select PayAmount from dbo.Meal_History_Bills where Id = '{0}'", bills[0]));
                Assert.Equal("1", Scalar("select count(*) from dbo.Meal_History_Bills where Id = '{0}'", bills[1]));
                Assert.Equal("1", Scalar("select count(*) from dbo.Meal_History_ArrangedTables where Id = '{0}' and BillId = '{1}'", table, bills[0]));
                Assert.Equal("1", Scalar("select count(*) from dbo.Meal_History_OrderFoods where Id = '{0}'", dish));
                Assert.Equal("1", Scalar("select count(*) from dbo.Meal_History_PaymentList where BillId = '{0}'", bills[0]));
                // The bill of the 7th lies among the days that stay open, so it stays in the live
                // table.
                Assert.Equal("1", Scalar("select count(*) from dbo.Meal_Bills where Id = '{0}'", bills[2]));
                // Each day was closed once, by the one station that ran the close, without error.
                string lines;
                // FileShare.ReadWrite lets the log be read while the writer may still have it
                // open.
                using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Seek(logStart, SeekOrigin.Begin);
                    lines = new StreamReader(stream).ReadToEnd();
                }
                // One line each shows that the second station did not close the days again; no
                // line may name the 7th or report an error.
                Assert.Equal(1, lines.Split('\n').Count(l => l.Contains("预加载数据：1999")));
                Assert.Equal(1, lines.Split('\n').Count(l => l.Contains("日结完成：1999-03-05")));
                Assert.Equal(1, lines.Split('\n').Count(l => l.Contains("日结完成：1999-03-06")));
                Assert.DoesNotContain("日结错误", lines);
                Assert.DoesNotContain("1999-03-07", lines);
            }
            finally
            {
                // Sets the second station's private stop flag, since the test never waits for it
                // to end, and then restores the settings changed above.
                typeof(AutomaticCarryOver).GetField("isCarryOverStop", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(second, true);
                MealEnvironment.BusinessDate = businessDate;
                MealEnvironment.MealRemainDays = remainDays;
            }
        }
    }
}
