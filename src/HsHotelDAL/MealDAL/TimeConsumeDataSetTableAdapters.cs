using System;

namespace Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSetTableAdapters
{
    public class TimeConsumeRuleTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The rules whose number, name and spelling contain the texts given (an empty or null
        /// text matches all).
        /// </summary>
        public TimeConsumeDataSet.TimeConsumeRuleDataTable GetDataByQuery(string no, string name, string spell)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeRuleDataTable>("select * from dbo.TimeConsumeRule where No like @p0 and TimeConsumeRuleName like @p1 and coalesce(Spell, '') like @p2 order by No",
                "%" + no + "%", "%" + name + "%", "%" + spell + "%");
        }

        public TimeConsumeDataSet.TimeConsumeRuleDataTable GetDataById(Guid id)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeRuleDataTable>("select * from dbo.TimeConsumeRule where Id = @p0", id);
        }

        /// <summary>
        /// How many date lines of programs use the rule.
        /// </summary>
        public int CountUses(Guid id)
        {
            return Convert.ToInt32(Scalar("select (select count(*) from dbo.OrdinaryDateProgram where TimeConsumeRuleId = @p0) + (select count(*) from dbo.SpecialDateProgram where TimeConsumeRuleId = @p0)", id));
        }
    }

    public class TimeConsumeByTimeTableAdapter : TableAdapterBase
    {
        public TimeConsumeDataSet.TimeConsumeByTimeDataTable GetDataByRuleId(Guid ruleId)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeByTimeDataTable>("select * from dbo.TimeConsumeByTime where TimeConsumeRuleId = @p0 order by BeginTime", ruleId);
        }
    }

    public class TimeConsumeByClockTableAdapter : TableAdapterBase
    {
        public TimeConsumeDataSet.TimeConsumeByClockDataTable GetDataByRuleId(Guid ruleId)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeByClockDataTable>("select * from dbo.TimeConsumeByClock where TimeConsumeRuleId = @p0 order by ClockQuantity", ruleId);
        }
    }

    public class TimeConsumeProgramTableAdapter : TableAdapterBase
    {
        public TimeConsumeDataSet.TimeConsumeProgramDataTable GetDataByQuery(string no, string name, string spell)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeProgramDataTable>("select * from dbo.TimeConsumeProgram where No like @p0 and TimeConsumeProgramName like @p1 and coalesce(Spell, '') like @p2 order by No",
                "%" + no + "%", "%" + name + "%", "%" + spell + "%");
        }

        public TimeConsumeDataSet.TimeConsumeProgramDataTable GetDataById(Guid id)
        {
            return GetData<TimeConsumeDataSet.TimeConsumeProgramDataTable>("select * from dbo.TimeConsumeProgram where Id = @p0", id);
        }

        /// <summary>
        /// How many tables' charge items bill by the program.
        /// </summary>
        public int CountUses(Guid id)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.DiningTablesChargeItems where TimeConsumProgramId = @p0", id));
        }

        /// <summary>
        /// The time program of the table's room-fee item ("fj" billed by time); null when it has
        /// none.
        /// </summary>
        public Guid? GetRoomFeeProgramId(Guid diningTableId)
        {
            return (Guid?)Scalar("select d.TimeConsumProgramId from dbo.DiningTablesChargeItems d join dbo.ChargeItems c on c.Id = d.ChargeItemsId where d.DiningTableId = @p0 and c.No = 'fj' and d.ChargeFashion = 3 limit 1", diningTableId);
        }

        /// <summary>
        /// The rule the program bills the business day by: its special-date line covering the day,
        /// else its line for the weekday (1 Sunday to 7 Saturday), else its line for every day
        /// (0); null when none.
        /// </summary>
        public Guid? GetRuleIdOfDay(Guid programId, DateTime businessDay)
        {
            return (Guid?)Scalar("select coalesce((select TimeConsumeRuleId from dbo.SpecialDateProgram where TimeConsumeProgramId = @p0 and BeginDate <= @p1 and EndDate >= @p1 limit 1), "
                + "(select TimeConsumeRuleId from dbo.OrdinaryDateProgram where TimeConsumeProgramId = @p0 and WeekNo = @p2 limit 1), "
                + "(select TimeConsumeRuleId from dbo.OrdinaryDateProgram where TimeConsumeProgramId = @p0 and WeekNo = 0 limit 1))",
                programId, businessDay.Date, (int)businessDay.DayOfWeek + 1);
        }
    }

    public class OrdinaryDateProgramTableAdapter : TableAdapterBase
    {
        public TimeConsumeDataSet.OrdinaryDateProgramDataTable GetDataByProgramId(Guid programId)
        {
            return GetData<TimeConsumeDataSet.OrdinaryDateProgramDataTable>("select * from dbo.OrdinaryDateProgram where TimeConsumeProgramId = @p0 order by WeekNo", programId);
        }
    }

    public class SpecialDateProgramTableAdapter : TableAdapterBase
    {
        public TimeConsumeDataSet.SpecialDateProgramDataTable GetDataByProgramId(Guid programId)
        {
            return GetData<TimeConsumeDataSet.SpecialDateProgramDataTable>("select * from dbo.SpecialDateProgram where TimeConsumeProgramId = @p0 order by BeginDate", programId);
        }
    }
}
