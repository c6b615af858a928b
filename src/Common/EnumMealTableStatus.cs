namespace Obneza.Common
{
    /// <summary>
    /// A table's status as the ordering code names it (the values of EnumDiningTableStatus): an
    /// opened table is dining.
    /// </summary>
    public enum EnumMealTableStatus
    {
        Free = 1,
        DiningTable = 2,
        JustOpenedTable = DiningTable,
        Reserved = 4,
        Settle = 8
    }
}
