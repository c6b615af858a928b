namespace Obneza.Meal
{
    /// <summary>
    /// A set meal's price (Meal_CaptainsOrders4Suits.PriceType): its fixed price, or the sum of
    /// its dishes at the dining area's prices.
    /// </summary>
    public enum EnumSuitPriceType
    {
        Fixed = 0,
        DiningArea = 1
    }
}
