namespace Obneza.Meal
{
    /// <summary>
    /// A table arrangement's status (Meal_ArrangedTables.Status), the values of
    /// EnumDiningTableStatus: seated (open), reserved.
    /// </summary>
    public enum EnumArrangedTableStatus
    {
        Free = 1,
        Dining = 2,
        SittedDown = Dining,
        Ordered = 4,
        Settle = 8
    }
}
