namespace Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters
{
    public class Meal_TakeAwayPlatTypesTableAdapter : TableAdapterBase
    {
        public MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetData()
        {
            return GetData<MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable>("select * from dbo.Meal_TakeAwayPlatTypes order by PlatTypeNo");
        }

        public MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable GetAllTakeAwayPlatTypes()
        {
            return GetData<MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable>("select * from dbo.Meal_TakeAwayPlatTypes order by Id");
        }
    }
}
