using System;

namespace Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters
{
    public class EstimateFoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.EstimateFoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods order by BusinessDate, BusinessHourId");
        }

        public MealKitchenDataSet.EstimateFoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where Id = @p0", id);
        }

        public MealKitchenDataSet.EstimateFoodsDataTable GetDataByFood(Guid foodId, int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where FoodId = @p0 and BusinessHourId = @p1 and BusinessDate = @p2",
                foodId, businessHourId, businessDate.Date);
        }

        public MealKitchenDataSet.EstimateFoodsDataTable GetDataByBusinessHour(int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.EstimateFoodsDataTable>("select * from dbo.EstimateFoods where BusinessHourId = @p0 and BusinessDate = @p1",
                businessHourId, businessDate.Date);
        }

        /// <summary>
        /// Writes one limit by its state: a new row is inserted, a changed one updated, a deleted
        /// one removed; what has been sold stays as it is.
        /// </summary>
        public int Save(System.Data.DataRowState state, Guid id, Guid foodId, int businessHourId, DateTime businessDate, decimal estimateQuantity, string comment)
        {
            switch (state)
            {
                case System.Data.DataRowState.Added:
                    return Execute("insert into dbo.EstimateFoods (Id, FoodId, BusinessHourId, BusinessDate, EstimateQuantity, Comment) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                        id, foodId, businessHourId, businessDate.Date, estimateQuantity, comment);
                case System.Data.DataRowState.Modified:
                    return Execute("update dbo.EstimateFoods set FoodId = @p1, BusinessHourId = @p2, BusinessDate = @p3, EstimateQuantity = @p4, Comment = @p5 where Id = @p0",
                        id, foodId, businessHourId, businessDate.Date, estimateQuantity, comment);
                case System.Data.DataRowState.Deleted:
                    return DeleteById(id);
                default:
                    return 0;
            }
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.EstimateFoods where Id = @p0", id);
        }

        public int DeleteBeforeBusinessDate(DateTime businessDate)
        {
            return Execute("delete from dbo.EstimateFoods where BusinessDate < @p0", businessDate.Date);
        }
    }

    public class V_EstimateFoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods order by BusinessDate, BusinessHourNo, FoodNo");
        }

        public MealKitchenDataSet.V_EstimateFoodsDataTable GetDataByFood(Guid foodId, int businessHourId, DateTime businessDate)
        {
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods where FoodId = @p0 and BusinessHourId = @p1 and BusinessDate = @p2",
                foodId, businessHourId, businessDate.Date);
        }

        /// <summary>
        /// The dish (number, name or spelling) and the period (number or name) are LIKE patterns;
        /// the business dates run from beginDate to endDate.
        /// </summary>
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetDataByQuery(string food, string businessHour, DateTime beginDate, DateTime endDate)
        {
            return GetData<MealKitchenDataSet.V_EstimateFoodsDataTable>("select * from dbo.V_EstimateFoods where (FoodNo like @p0 or FoodName like @p0 or Spell like @p0) "
                + "and (BusinessHourNo like @p1 or BusinessHourName like @p1) and BusinessDate between @p2 and @p3 order by BusinessDate, BusinessHourNo, FoodNo",
                food, businessHour, beginDate.Date, endDate.Date);
        }
    }

    public class Chef4FoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.Chef4FoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods");
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataByChefId(Guid chefId)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where ChefId = @p0", chefId);
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where Id = @p0", id);
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetDataByFoodId(Guid foodId)
        {
            return GetData<MealKitchenDataSet.Chef4FoodsDataTable>("select * from dbo.Chef4Foods where FoodId = @p0", foodId);
        }

        public int DeleteByChefId(Guid chefId)
        {
            return Execute("delete from dbo.Chef4Foods where ChefId = @p0", chefId);
        }
    }

    public class V_Chef4FoodsTableAdapter : TableAdapterBase
    {
        public MealKitchenDataSet.V_Chef4FoodsDataTable GetData()
        {
            return GetData<MealKitchenDataSet.V_Chef4FoodsDataTable>("select * from dbo.V_Chef4Foods order by EmployeeNo, FoodNo");
        }
    }

    public class KitchenFoodsLogsTableAdapter : TableAdapterBase
    {
        public int Update(MealKitchenDataSet.KitchenFoodsLogsRow row)
        {
            return Update(row.Table, "KitchenFoodsLogs");
        }
    }

    public class Meal_KitchenCompleteFoodsTableAdapter : TableAdapterBase
    {
    }

    public partial class KitchenFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Takes the ordered dish off the kitchen's list.
        /// </summary>
        public int DeleteByOrderFoodId(Guid orderFoodId)
        {
            return Execute("delete from dbo.KitchenFoods where OrderFoodId = @p0", orderFoodId);
        }
    }
}
