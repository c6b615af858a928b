namespace Obneza.Meal
{
    /// <summary>
    /// How a bill is discounted (Meal_Bills.DiscountCategory, stored as a byte). The code names
    /// each kind in several ways; names of one kind share its value.
    /// </summary>
    public enum EnumDiscountCategory : byte
    {
        /// <summary>
        /// 无折
        /// </summary>
        None = 0,
        Empty = None,
        NoneDiscount = None,
        NoDiscount = None,
        Normal = None,

        /// <summary>
        /// 贵宾卡: the member card's own discount scheme.
        /// </summary>
        OfClub = 1,
        Card = OfClub,
        Member = OfClub,

        /// <summary>
        /// 整单折扣: a discount scheme an approver gives the bill (or a single dish's).
        /// </summary>
        Whole = 2,
        FoodDiscount = Whole,
        Unconstrained = Whole,

        /// <summary>
        /// 促销折扣: the discount scheme of the table's time promotion.
        /// </summary>
        OfTablePromotionFood = 4,
        DiscountInPromotion = OfTablePromotionFood,

        /// <summary>
        /// 会员卡类型: the discount scheme of a card type, kept with no card on the bill.
        /// </summary>
        OfClubCardType = 8,
        ClubCard = OfClubCardType
    }
}
