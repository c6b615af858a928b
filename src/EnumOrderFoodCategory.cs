namespace Obneza.Meal
{
    /// <summary>
    /// What an ordered dish is on the bill (OrderFoods.OrderFoodCategory): ordered and charged,
    /// or given free.
    /// </summary>
    public enum EnumOrderFoodCategory : byte
    {
        Food = 1,
        Normal = Food,
        GratisFood = 2,
        GiftFood = GratisFood
    }
}
