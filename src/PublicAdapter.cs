/*
 * Holds one instance of each table adapter the meal code queries, as public static fields. The
 * runtime fills them once, in the order written, the first time the class is touched, and every
 * later read in the process gets those same objects. The fields are neither readonly nor private,
 * so any code can swap an adapter for all its users at once. If one constructor throws, type
 * initialization fails, and every later use of any field throws TypeInitializationException.
 */
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// The table adapters that every NewMealBusiness shares.
    /// </summary>
    public static class PublicAdapter
    {
        /// <summary>
        /// Meal_Bills, Meal_ArrangedTables, Meal_Meal_CaptainsOrders and OrderFoods (this line
        /// through orderfoodsTa) come from NewMealBusinessDataSet. So do the other fields, except
        /// the two area adapters and the kitchen one.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter billTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter arrTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter captainTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter orderfoodsTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter cap4suit = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter avoidTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter tastTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter foodTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter foodtypeTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter();
        /// <summary>
        /// The DiningAreas and DiningTables adapters come from AreasManageDataSet rather than
        /// NewMealBusinessDataSet, so their rows are typed by that dataset's classes.
        /// </summary>
        public static HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter diningareaTa = new HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter();
        public static HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter diningtableTa = new HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter seTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodsPrintInfoTableAdapter printInfoTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodsPrintInfoTableAdapter();
        /// <summary>
        /// serianoTA, with its capital A, is the adapter for Meal_SerialNo and must be referred to
        /// by that exact name.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter serianoTA = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter();
        /// <summary>
        /// There are two coupon adapters: gbCouponsTa over Meal_GroupBuyCoupons and useCouponsTa
        /// over Meal_UseGroupBuyCoupons.
        /// </summary>
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter gbCouponsTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter useCouponsTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter();
        public static HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter ofProductionTa = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter();
        /// <summary>
        /// The only adapter from MealKitchenDataSet, over Meal_KitchenCompleteFoods.
        /// </summary>
        public static HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters.Meal_KitchenCompleteFoodsTableAdapter kitchenCompleteFoodTa = new HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters.Meal_KitchenCompleteFoodsTableAdapter();
    }
}
