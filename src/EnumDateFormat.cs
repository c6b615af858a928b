namespace Obneza.Meal
{
    /// <summary>
    /// The date part of a bill number; None gives none.
    /// </summary>
    public enum EnumDateFormat
    {
        None,
        YearMonth,
        YearMonthDay
    }
}
