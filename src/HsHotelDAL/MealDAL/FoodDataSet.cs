namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class FoodDataSet
    {
        public partial class FoodDiscountsRow
        {
            /// <summary>
            /// The scheme's rate per dish type, saved with the scheme.
            /// </summary>
            public FoodDiscountSettingDataTable FoodDiscountSetting { get; set; }
        }
    }
}
