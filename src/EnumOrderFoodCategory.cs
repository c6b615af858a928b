namespace Obneza.Meal
{
    /// <summary>
    /// An ordered dish's category (Meal_OrderFoods.OrderFoodCategory): sold, given free, or a
    /// priced condiment. The code names each category in several ways; the names share its value.
    /// </summary>
    public enum EnumOrderFoodCategory : byte
    {
        Food = 1,
        Normal = Food,
        NormalFoods = Food,
        Sale = Food,
        点菜 = Food,

        Gratis = 2,
        GratisFood = Gratis,
        Present = Gratis,
        PresentedFoods = Gratis,
        Gift = Gratis,
        GiftFood = Gratis,
        赠菜 = Gratis,

        PriceCondimentFood = 3
    }
}
