namespace Obneza.Meal
{
    /// <summary>
    /// How a table's dishes are served (Meal_ArrangedTables.ServingFoodsSetting): held until the
    /// waiter calls them, by the dish type's own setting, or at once.
    /// </summary>
    public enum EnumServingSetting
    {
        Caption = 0,
        Custom = 1,
        Automatic = 2
    }
}
