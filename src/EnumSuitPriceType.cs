namespace Obneza.Meal
{
    /// <summary>
    /// How a set meal's price was set (Meal_CaptainsOrders4Suits.PriceType): its fixed price after
    /// discount, or spread over its dishes as their details (at the dining area's prices) set it.
    /// </summary>
    public enum EnumSuitPriceType
    {
        AfterDiscount = 0,
        Fixed = AfterDiscount,
        明细设置摊派 = 1,
        DiningArea = 明细设置摊派
    }
}
