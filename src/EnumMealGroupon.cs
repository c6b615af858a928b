namespace Obneza.Meal
{
    /// <summary>
    /// The kinds of group-buy coupon (Meal_GroupBuyCoupons.ItemType).
    /// </summary>
    public enum EnumMealGroupon
    {
        代金券 = 0,
        套餐券 = 1
    }
}
