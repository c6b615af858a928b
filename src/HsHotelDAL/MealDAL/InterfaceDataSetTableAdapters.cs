namespace Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters
{
    public class Meal_CorrelationFoodAndPlateTableAdapter : TableAdapterBase
    {
        public InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable GetData()
        {
            return GetData<InterfaceDataSet.Meal_CorrelationFoodAndPlateDataTable>("select * from dbo.Meal_CorrelationFoodAndPlate");
        }
    }
}
