namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class FoodsCostCartsDataSet
    {
        public partial class FoodsCostCartsRow
        {
            /// <summary>
            /// The card's materials, saved with the card.
            /// </summary>
            public FoodsCostCartsDetailsDataTable FoodsCostCartsDetails { get; set; }
        }
    }
}
