namespace Obneza.Meal
{
    /// <summary>
    /// How a set meal's price was set (Meal_CaptainsOrders4Suits.PriceType): the price after
    /// discount, or spread over its dishes as their details set it.
    /// </summary>
    public enum EnumSuitPriceType
    {
        AfterDiscount = 0,
        明细设置摊派 = 1
    }
}
