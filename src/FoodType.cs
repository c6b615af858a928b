using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    public class FoodType
    {
        /// <summary>
        /// The dish types (isServing false) or the service items (true).
        /// </summary>
        public FoodDataSet.FoodTypesDataTable GetFoodTypes(bool isServing)
        {
            return new FoodTypesTableAdapter().GetDataByIsServing(isServing);
        }
    }
}
