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
