namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class TimeConsumeDataSet
    {
        public partial class TimeConsumeRuleRow
        {
            /// <summary>
            /// The rule's day segments (by-time billing), when loaded or set for saving.
            /// </summary>
            public TimeConsumeByTimeDataTable TimeConsumeByTime { get; set; }

            /// <summary>
            /// The rule's clock packages (by-clock billing), when loaded or set for saving.
            /// </summary>
            public TimeConsumeByClockDataTable TimeConsumeByClock { get; set; }
        }

        public partial class TimeConsumeProgramRow
        {
            /// <summary>
            /// The program's weekday lines, when loaded or set for saving.
            /// </summary>
            public OrdinaryDateProgramDataTable OrdinaryDateProgram { get; set; }

            /// <summary>
            /// The program's special-date lines, when loaded or set for saving.
            /// </summary>
            public SpecialDateProgramDataTable SpecialDateProgram { get; set; }
        }
    }
}
