namespace Obneza.Meal
{
    /// <summary>
    /// How a bill was sold (Meal_Bills.SaleType): a takeaway platform's order is 10.
    /// </summary>
    public enum EnumSaleType
    {
        TakeAway = 10
    }
}
