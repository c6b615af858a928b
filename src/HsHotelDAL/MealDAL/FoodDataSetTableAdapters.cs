using System;

namespace Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters
{
    public class FoodsTableAdapter : TableAdapterBase
    {
        public FoodDataSet.FoodsDataTable GetDataById(Guid id)
        {
            return GetData<FoodDataSet.FoodsDataTable>("select * from dbo.Foods where Id = @p0", id);
        }
    }
}
