namespace Obneza.Meal
{
    /// <summary>
    /// Promotion sale kinds an ordered dish's category can take beyond EnumOrderFoodCategory:
    /// buy one, get one free.
    /// </summary>
    public enum FoodSaleClass
    {
        sBuyOne = 3
    }
}
