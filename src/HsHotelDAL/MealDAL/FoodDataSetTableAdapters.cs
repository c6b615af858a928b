namespace Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters
{
    public class FoodTypesTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodTypesDataTable GetDataByIsServing(bool isServing)
        {
            return GetData<FoodDataSet.FoodTypesDataTable>("select Id, FoodTypeNo, FoodTypeName, IsServing from dbo.FoodTypes where IsServing = @p0 order by FoodTypeNo", isServing);
        }
    }
}
