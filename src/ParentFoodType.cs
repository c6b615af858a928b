using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The parent dish types a bill sums its dishes by.
    /// </summary>
    public class ParentFoodType
    {
        /// <summary>
        /// Each parent type with each dish type under it (FoodTypeId), in the parents' order.
        /// </summary>
        public FoodDataSet.OP_ParentFoodTypeDataTable GetParentFoodTypeDisPlay()
        {
            return new OP_ParentFoodTypeTableAdapter().GetDataByDisplay();
        }
    }
}
