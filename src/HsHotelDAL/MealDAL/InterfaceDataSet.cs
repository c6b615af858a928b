namespace Obneza.HsHotelDAL.MealDAL
{
    public partial class InterfaceDataSet
    {
        public partial class Meal_CorrelationFoodAndPlateDataTable
        {
            /// <summary>
            /// The plate's row, or null for a plate that is mapped to no dish.
            /// </summary>
            public Meal_CorrelationFoodAndPlateRow GetFoodIdByPlateUId(string plateUId)
            {
                return FindByPlateUId(plateUId);
            }
        }
    }
}
