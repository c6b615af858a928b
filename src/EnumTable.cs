namespace Obneza.Meal
{
    /// <summary>
    /// A table session's state (Meal_ArrangedTables.Status) as the ordering code names it: the
    /// guests are at the table (EnumDiningTableStatus.Dining). Both names stand for that state.
    /// </summary>
    public enum EnumTable
    {
        OnTable = 2,
        Approch = 2
    }
}
