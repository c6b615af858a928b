namespace Obneza.Meal
{
    /// <summary>
    /// The restaurant's shared enumerations.
    /// </summary>
    public class CommonEnumerator
    {
        /// <summary>
        /// The price a member card's type gives: the dish's Price, or Price2 to Price5.
        /// </summary>
        public enum PriceType
        {
            OriginalPrice = 0,
            VipPrice1 = 1,
            VipPrice2 = 2,
            VipPrice3 = 3,
            VipPrice4 = 4
        }

        /// <summary>
        /// An ordered dish's category (OrderFoodCategory): 1 sold, 2 given free.
        /// </summary>
        public enum OrderFoodCategory
        {
            Gratis = 2
        }

        /// <summary>
        /// How a bill's service charge is set (Meal_ServiceCharges.SericeChargeType).
        /// </summary>
        public enum MealServiceChargeBillType
        {
            Percent = 1,
            Actual = 2
        }
    }
}
