namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class MealBusinessBaseInfoDataSet
    {
        public partial class SuitsRow
        {
            /// <summary>
            /// The set meal's dishes, saved with it.
            /// </summary>
            public SuitDetailsDataTable SuitDetails { get; set; }
        }
    }
}
