namespace Obneza.Meal
{
    /// <summary>
    /// How a bill is discounted (Meal_Bills.DiscountCategory): none, by member card, by private
    /// room, as a whole by an approver, or by a discount promotion.
    /// </summary>
    public enum EnumDiscountCategory
    {
        None = 0,
        ClubCard = 1,
        PrivateRoom = 2,
        Whole = 3,
        DiscountInPromotion = 4
    }
}
