using System;

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters
{
    public class Meal_CaptainsOrdersTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>("select * from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0 order by OrderDatetime", arrangedTableId);
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetDataById(Guid id)
        {
            return GetData<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>("select * from dbo.Meal_CaptainsOrders where Id = @p0", id);
        }

        public int CountByOrdererAndSequenceNo(Guid arrangedTableId, Guid ordererId, string sequenceNo)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_CaptainsOrders where ArrangedTableId = @p0 and OrdererId = @p1 and SequenceNo = @p2",
                arrangedTableId, ordererId, sequenceNo));
        }

        /// <summary>
        /// The EmployeeNo or EmployeeName (returnColumn) of the employee who took the table's
        /// first slip.
        /// </summary>
        public string GetFirstOrderer(Guid arrangedTableId, string returnColumn)
        {
            return (string)Scalar("select e." + (returnColumn == "EmployeeName" ? "EmployeeName" : "EmployeeNo")
                + " from dbo.Meal_CaptainsOrders c join dbo.Employees e on e.Id = c.OrdererId where c.ArrangedTableId = @p0 order by c.OrderDatetime limit 1", arrangedTableId);
        }

        public int Update(MealBusinessDataSet.Meal_CaptainsOrdersDataTable table)
        {
            return Update(table, "Meal_CaptainsOrders");
        }
    }

    public class Meal_OrderFoodsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetDataById(Guid id)
        {
            return GetData<MealBusinessDataSet.Meal_OrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where Id = @p0", id);
        }

        /// <summary>
        /// The table the ordered dish was ordered at; null when there is no such dish.
        /// </summary>
        public Guid? GetDiningTableId(Guid id)
        {
            return (Guid?)Scalar("select a.DiningTableId from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId where o.Id = @p0", id);
        }

        /// <summary>
        /// How many earlier sessions the ordered dish's table had on the same business date
        /// (the table was opened again).
        /// </summary>
        public int CountEarlierSessions(Guid id)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId "
                + "join dbo.Meal_ArrangedTables e on e.DiningTableId = a.DiningTableId and e.ArrangeDatetime < a.ArrangeDatetime join dbo.Meal_Bills eb on eb.Id = e.BillId and eb.BusinessDate = b.BusinessDate "
                + "where o.Id = @p0", id));
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters
{
    public class V_Foods4OrderTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.V_Foods4OrderDataTable GetData()
        {
            return GetData<MealBusinessDataSet.V_Foods4OrderDataTable>("select * from dbo.V_Foods4Order order by FoodNo");
        }

        /// <summary>
        /// The dishes orderable in the area: all but those set as not valid there.
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable GetDataByAreaId(Guid areaId)
        {
            return GetData<MealBusinessDataSet.V_Foods4OrderDataTable>("select * from dbo.V_Foods4Order where Id not in "
                + "(select FoodId from dbo.FoodRegions where RegionId = @p0 and not IsValid) order by FoodNo", areaId);
        }
    }

    public class Meal_CaptainsOrders4SuitsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable GetDataByCaptainsOrderId(Guid captainsOrderId)
        {
            return GetData<MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable>("select * from dbo.Meal_CaptainsOrders4Suits where CaptainsOrderId = @p0", captainsOrderId);
        }
    }
}
