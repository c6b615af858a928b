/*
 * Data access for timed charging. It covers rules with their TimeConsumeByTime and
 * TimeConsumeByClock lines, programs with their ordinary and special date lines, and the lookup of
 * the segment that applies to a dining table at a given moment. Reads go through a new table
 * adapter on each call. Every write goes through the private Save helper, which writes a parent
 * table and up to two line tables on one connection and in one transaction, parent first.
 * GetTimeConsumeByTime chains three lookups: the table's room-fee program, that program's rule for
 * the business day, then that rule's segments filtered by time of day.
 */
using System;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ITimeConsume
    {
        TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRule(string no, string timeConsumeRuleName, string spell);

        TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRuleById(Guid id);

        void SaveTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow);

        bool CheckDeleteTimeConsumeRule(Guid timeConsumeRuleId);

        void DeleteTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow);

        TimeConsumeDataSet.TimeConsumeByTimeDataTable QueryTimeConsumeByTime(Guid timeConsumeRuleId);

        TimeConsumeDataSet.TimeConsumeByClockDataTable QueryTimeConsumeByClock(Guid timeConsumeRuleId);

        TimeConsumeDataSet.TimeConsumeProgramDataTable QueryTimeConsumeProgram(string no, string timeConsumeProgramName, string spell);

        TimeConsumeDataSet.TimeConsumeProgramDataTable GetTimeConsumeProgramById(Guid id);

        void SaveTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow);

        bool CheckDeleteTimeConsumeProgram(Guid TimeConsumeProgramId);

        void DeleteTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow);

        TimeConsumeDataSet.OrdinaryDateProgramDataTable QueryOrdinaryDateProgram(Guid timeConsumeProgramId);

        TimeConsumeDataSet.SpecialDateProgramDataTable QuerySpecialDateProgram(Guid timeConsumeProgramId);

        TimeConsumeDataSet.TimeConsumeByTimeDataTable GetTimeConsumeByTime(Guid DiningTableId, DateTime BeginTime);
    }

    public class DBTimeConsume : ITimeConsume
    {
        public TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRule(string no, string timeConsumeRuleName, string spell)
        {
            return new TimeConsumeRuleTableAdapter().GetDataByQuery(no, timeConsumeRuleName, spell);
        }

        public TimeConsumeDataSet.TimeConsumeRuleDataTable QueryTimeConsumeRuleById(Guid id)
        {
            return new TimeConsumeRuleTableAdapter().GetDataById(id);
        }

        /// <summary>
        /// Saves the rule's table together with the segment and package lines set on the row, in
        /// one transaction.
        /// </summary>
        public void SaveTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow)
        {
            // The row's whole table is saved, not only this row, so any other pending rule changes
            // in it go in the same transaction. A line table left null on the row is skipped.
            Save(timeConsumeRuleRow.Table, "TimeConsumeRule", timeConsumeRuleRow.TimeConsumeByTime, "TimeConsumeByTime", timeConsumeRuleRow.TimeConsumeByClock, "TimeConsumeByClock");
        }

        /// <summary>
        /// A rule may be deleted while no program's date line uses it.
        /// </summary>
        public bool CheckDeleteTimeConsumeRule(Guid timeConsumeRuleId)
        {
            return new TimeConsumeRuleTableAdapter().CountUses(timeConsumeRuleId) == 0;
        }

        /// <summary>
        /// Deletes the rule; its lines go with it.
        /// </summary>
        public void DeleteTimeConsumeRule(TimeConsumeDataSet.TimeConsumeRuleRow timeConsumeRuleRow)
        {
            // The table is kept before Delete because Save needs it. A row that was never saved
            // (Added) is detached by Delete, so Save has nothing to send for it; a stored row is
            // marked Deleted, and its delete goes out in Save.
            DataTable rules = timeConsumeRuleRow.Table;
            timeConsumeRuleRow.Delete();
            // The lines are passed as null, so only the rule table is written, together with any
            // other pending changes in it.
            Save(rules, "TimeConsumeRule", null, null, null, null);
        }

        public TimeConsumeDataSet.TimeConsumeByTimeDataTable QueryTimeConsumeByTime(Guid timeConsumeRuleId)
        {
            return new TimeConsumeByTimeTableAdapter().GetDataByRuleId(timeConsumeRuleId);
        }

        public TimeConsumeDataSet.TimeConsumeByClockDataTable QueryTimeConsumeByClock(Guid timeConsumeRuleId)
        {
            return new TimeConsumeByClockTableAdapter().GetDataByRuleId(timeConsumeRuleId);
        }

        public TimeConsumeDataSet.TimeConsumeProgramDataTable QueryTimeConsumeProgram(string no, string timeConsumeProgramName, string spell)
        {
            return new TimeConsumeProgramTableAdapter().GetDataByQuery(no, timeConsumeProgramName, spell);
        }

        public TimeConsumeDataSet.TimeConsumeProgramDataTable GetTimeConsumeProgramById(Guid id)
        {
            return new TimeConsumeProgramTableAdapter().GetDataById(id);
        }

        /// <summary>
        /// Saves the program's table together with the date lines set on the row, in one
        /// transaction.
        /// </summary>
        public void SaveTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow)
        {
            // As with rules, the whole program table and the two date-line tables set on the row
            // are written, the program table first.
            Save(timeConsumeProgramRow.Table, "TimeConsumeProgram", timeConsumeProgramRow.OrdinaryDateProgram, "OrdinaryDateProgram", timeConsumeProgramRow.SpecialDateProgram, "SpecialDateProgram");
        }

        /// <summary>
        /// A program may be deleted while no table's charge item bills by it.
        /// </summary>
        public bool CheckDeleteTimeConsumeProgram(Guid TimeConsumeProgramId)
        {
            return new TimeConsumeProgramTableAdapter().CountUses(TimeConsumeProgramId) == 0;
        }

        /// <summary>
        /// Deletes the program; its date lines go with it.
        /// </summary>
        public void DeleteTimeConsumeProgram(TimeConsumeDataSet.TimeConsumeProgramRow timeConsumeProgramRow)
        {
            DataTable programs = timeConsumeProgramRow.Table;
            timeConsumeProgramRow.Delete();
            // Follows the same pattern as DeleteTimeConsumeRule: the table is taken before Delete,
            // and only that table is written.
            Save(programs, "TimeConsumeProgram", null, null, null, null);
        }

        public TimeConsumeDataSet.OrdinaryDateProgramDataTable QueryOrdinaryDateProgram(Guid timeConsumeProgramId)
        {
            return new OrdinaryDateProgramTableAdapter().GetDataByProgramId(timeConsumeProgramId);
        }

        public TimeConsumeDataSet.SpecialDateProgramDataTable QuerySpecialDateProgram(Guid timeConsumeProgramId)
        {
            return new SpecialDateProgramTableAdapter().GetDataByProgramId(timeConsumeProgramId);
        }

        /// <summary>
        /// The day segment in force at BeginTime for the table's room fee: the segments, holding
        /// BeginTime's time of day, of the rule that the room fee's time program bills that
        /// business day by (the business day starts at the first period's begin time). Empty when
        /// the table has no timed room fee.
        /// </summary>
        public TimeConsumeDataSet.TimeConsumeByTimeDataTable GetTimeConsumeByTime(Guid DiningTableId, DateTime BeginTime)
        {
            TimeConsumeProgramTableAdapter programs = new TimeConsumeProgramTableAdapter();
            // Starts empty, so each early return hands back a table with no rows rather than null.
            TimeConsumeDataSet.TimeConsumeByTimeDataTable segments = new TimeConsumeDataSet.TimeConsumeByTimeDataTable();
            Guid? programId = programs.GetRoomFeeProgramId(DiningTableId);
            if (programId == null)
            {
                return segments;
            }
            // A time of day earlier than the first period's begin time belongs to the previous
            // date. With a begin time of 06:00, a BeginTime at 02:30 counts toward the day before,
            // and one at 07:00 toward its own date. TimeSpan.Parse throws FormatException if the
            // configured begin time isn't a valid time.
            DateTime businessDay = BeginTime.TimeOfDay < TimeSpan.Parse(new BusinessHours().GetBeginTime()) ? BeginTime.Date.AddDays(-1) : BeginTime.Date;
            // The program selects a rule per business day; when that day has no rule, the empty
            // table is returned as well.
            Guid? ruleId = programs.GetRuleIdOfDay(programId.Value, businessDay);
            if (ruleId == null)
            {
                return segments;
            }
            // segments is replaced by all segments of the rule. Only the time of day of each
            // BeginTime and EndTime is compared; their dates are ignored.
            segments = QueryTimeConsumeByTime(ruleId.Value);
            TimeSpan at = BeginTime.TimeOfDay;
            // Walks backwards so that removing row i doesn't shift the rows still to be checked.
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                TimeSpan begin = segments[i].BeginTime.TimeOfDay, end = segments[i].EndTime.TimeOfDay;
                // A segment whose begin is before its end holds for begin <= at < end. Otherwise
                // it runs past midnight and holds from begin onward or before end. For
                // 22:00–02:00, an at of 01:00 holds and 10:00 doesn't. Equal begin and end fall in
                // the second case and hold all day.
                bool holds = begin < end ? at >= begin && at < end : at >= begin || at < end;
                if (!holds)
                {
                    segments.RemoveTimeConsumeByTimeRow(segments[i]);
                }
            }
            // Marks the kept rows Unchanged, so the result carries no pending changes.
            segments.AcceptChanges();
            return segments;
        }

        /// <summary>
        /// Writes table, then lines1 and then lines2 when they are not null, each under its name
        /// through TableAdapterBase.Update, all in one transaction; the names pair with the tables
        /// in argument order. If any write throws, Commit isn't reached and the transaction is
        /// rolled back on dispose.
        /// </summary>
        private static void Save(DataTable table, string tableName, DataTable lines1, string lines1Name, DataTable lines2, string lines2Name)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                TableAdapterBase.Update(table, tableName, transaction);
                if (lines1 != null)
                {
                    TableAdapterBase.Update(lines1, lines1Name, transaction);
                }
                if (lines2 != null)
                {
                    TableAdapterBase.Update(lines2, lines2Name, transaction);
                }
                transaction.Commit();
            }
        }
    }
}
