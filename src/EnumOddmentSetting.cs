namespace Obneza.Meal
{
    /// <summary>
    /// How a bill's amount is rounded (the setting OddmentSetting, saved by the basic settings
    /// page as Remain, Round, Truncate or Carry). The code names each way in several ways.
    /// </summary>
    public enum EnumOddmentSetting
    {
        Remain = 0,

        Round = 1,
        MoneyRound = Round,
        Round01 = Round,

        Truncate = 2,
        MoneyOdd = Truncate,
        TruncateAll = Truncate,

        Carry = 3,
        MoneyDrop = Carry,
        RoundUpAll = Carry
    }
}
