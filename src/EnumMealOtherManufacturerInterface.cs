namespace Obneza.Meal
{
    /// <summary>
    /// Another maker's system joined to the checkout (MealEnvironment.MealOtherManufacturer).
    /// </summary>
    public enum EnumMealOtherManufacturerInterface
    {
        None,
        厦门乙烯软件,
        Jinder
    }
}
