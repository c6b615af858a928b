using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The running program's state that its hosts set (the handheld terminal's card payment, the
    /// takeaway-platform receiver), and the platform order's payments waiting for the next save
    /// of the bill (NewMealBusiness.SaveBill writes them with the bill and empties them).
    /// </summary>
    public static class EnvironmentClass
    {
        /// <summary>
        /// True while the handheld terminal pays a loaded bill with a member card.
        /// </summary>
        public static bool IsPdaClubCardPay { get; set; }

        /// <summary>
        /// True while the handheld terminal saves a bill it does not check out.
        /// </summary>
        public static bool IsPdaUnCheckOut { get; set; }

        /// <summary>
        /// The amount the handheld terminal checks the bill against when it checks it out.
        /// </summary>
        public static decimal PdaCheckAmount { get; set; }

        /// <summary>
        /// True in the takeaway-platform receiver (NewMealBusiness.IniMKBaseInfo sets it).
        /// </summary>
        public static bool IsTakeAwayPlat { get; set; }

        /// <summary>
        /// The takeaway platform (Meal_TakeAwayPlatTypes.Id) of the order being booked.
        /// </summary>
        public static int PlatTypeId { get; set; }

        /// <summary>
        /// True when a chat-app order paid in full clears its table when it is booked.
        /// </summary>
        public static bool EasyOrderAutoClearTable { get; set; }

        /// <summary>
        /// True when a chat-app order on a table is paid partly in cash.
        /// </summary>
        public static bool WaiterAPPByCashPartPay { get; set; }

        /// <summary>
        /// True while several parties share the table (each its own bill).
        /// </summary>
        public static bool IsSharingTable { get; set; }

        /// <summary>
        /// The kitchen slip's extra title and comment lines of a platform order.
        /// </summary>
        public static string AddTitleString { get; set; }

        public static string AddCommentString { get; set; }

        /// <summary>
        /// The name the platform order's bill is shown under, and the platform's order id.
        /// </summary>
        public static string TableAwayBillNo { get; set; }

        public static System.Guid TakeAwayOrderId { get; set; }

        /// <summary>
        /// The platform order's payments (Meal_PaymentList), mobile-payment logs
        /// (Meal_AliPayLogs), member-card payments, cards and coupons (Meal_WhyCardPayMents,
        /// Meal_WshCards, Meal_WhyUseCoupons) and order ids (Meal_MobileOrederIdList).
        /// </summary>
        public static NewMealBusinessDataSet.Meal_PaymentListDataTable PaymentListDT = new NewMealBusinessDataSet.Meal_PaymentListDataTable();

        public static NewMealBusinessDataSet.Meal_AliPayLogsDataTable AliPayLogsDT = new NewMealBusinessDataSet.Meal_AliPayLogsDataTable();

        public static WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable HocCarPayDT = new WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable();

        public static WeiShengHuoDataSet.Meal_WshCardsDataTable HocCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();

        public static WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable HocCouponsDT = new WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable();

        public static MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable OrderIdDT = new MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable();
    }
}
