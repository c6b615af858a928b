namespace Obneza.Meal
{
    /// <summary>
    /// What is done with the fraction of a bill's amount (the setting OddmentSetting, saved by
    /// TabPageMealSettings as "Remain", "Round", "Truncate" or "Carry").
    /// </summary>
    public enum EnumOddmentSetting
    {
        /// <summary>
        /// 不处理
        /// </summary>
        Remain = 0,

        /// <summary>
        /// 四舍五入
        /// </summary>
        Round = 1,
        Round01 = Round,
        FiveCents = Round,
        MoneyRound = Round,

        /// <summary>
        /// 去掉小数
        /// </summary>
        Truncate = 2,
        TruncateAll = Truncate,
        MoneyOdd = Truncate,

        /// <summary>
        /// 进一位
        /// </summary>
        Carry = 3,
        RoundUpAll = Carry,
        NegativesRoundDown = Carry,
        MoneyDrop = Carry
    }
}
