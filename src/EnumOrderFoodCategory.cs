namespace Obneza.Meal
{
    /// <summary>
    /// What an ordered dish is on the bill (OrderFoods.OrderFoodCategory): ordered and charged,
    /// or given free.
    /// </summary>
    public enum EnumOrderFoodCategory
    {
        Food = 1,
        GratisFood = 2
    }
}
