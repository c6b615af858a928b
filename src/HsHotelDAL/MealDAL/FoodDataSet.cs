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

        public partial class OP_ParentFoodTypeDataTable
        {
            /// <summary>
            /// The parent type the dish type is under; null when it is under none.
            /// </summary>
            public OP_ParentFoodTypeRow GetRowByFoodTypeId(System.Guid foodTypeId)
            {
                foreach (OP_ParentFoodTypeRow row in this)
                {
                    if (!row.IsFoodTypeIdNull() && row.FoodTypeId == foodTypeId)
                    {
                        return row;
                    }
                }
                return null;
            }
        }
    }
}
