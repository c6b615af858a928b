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

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters
{
    /// <summary>
    /// The amount of each table session of a bill (its dishes' dues, set-meal dishes counted in
    /// their set meal's price).
    /// </summary>
    public class CombinedTablesAmountTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.CombinedTablesAmountDataTable GetData(Guid billId)
        {
            return GetData<MealBusinessDataSet.CombinedTablesAmountDataTable>("select a.Id as ArrangedTableId, a.DiningTableId, t.DiningTableNo, t.DiningTableName, "
                + "coalesce((select sum(o.Dues4Food) from dbo.Meal_OrderFoods o where o.ArrangedTableId = a.Id and not o.IsSuitDetail), 0) "
                + "+ coalesce((select sum(s.Price4Suit * s.Quantity) from dbo.Meal_CaptainsOrders4Suits s join dbo.Meal_CaptainsOrders c on c.Id = s.CaptainsOrderId where c.ArrangedTableId = a.Id), 0) as Amount "
                + "from dbo.Meal_ArrangedTables a left join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = @p0 order by a.ArrangeDatetime", billId);
        }
    }

    /// <summary>
    /// Member prices: the dish price column (Price2 to Price5) the card type gives
    /// (ClubCardTypes.MealClubPriceType, CommonEnumerator.PriceType); set meals have one price only.
    /// </summary>
    public class ClubPriceFoodsTableAdapter : TableAdapterBase
    {
        public MealBusinessDataSet.ClubPriceFoodsDataTable GetDataByClubCardTypeId(Guid clubCardTypeId)
        {
            return GetData<MealBusinessDataSet.ClubPriceFoodsDataTable>("select f.Id as foodid, 0 as SpecificationNo, case t.MealClubPriceType when 1 then f.Price2 "
                + "when 2 then f.Price3 when 3 then f.Price4 when 4 then f.Price5 end as Price from dbo.Foods f, dbo.ClubCardTypes t "
                + "where t.Id = @p0 and t.MealClubPriceType between 1 and 4 and not f.IsInActive", clubCardTypeId);
        }

        public MealBusinessDataSet.ClubPriceFoodsDataTable GetSuitsByClubCardTypeId(Guid clubCardTypeId)
        {
            return new MealBusinessDataSet.ClubPriceFoodsDataTable();
        }
    }

    public class Meal_BillsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bill's table sessions whose table is charged by time (a charge item of fashion 3).
        /// </summary>
        public int QueryTimeTableCount(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ArrangedTables a where a.BillId = @p0 and exists "
                + "(select 1 from dbo.DiningTablesChargeItems c where c.DiningTableId = a.DiningTableId and c.ChargeFashion = 3)", billId));
        }

        /// <summary>
        /// Of those, the sessions whose timing has not been stopped.
        /// </summary>
        public int QueryNoStopTimeTableCount(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_ArrangedTables a where a.BillId = @p0 and exists "
                + "(select 1 from dbo.DiningTablesChargeItems c where c.DiningTableId = a.DiningTableId and c.ChargeFashion = 3) "
                + "and not exists (select 1 from dbo.ArrangedTableState s where s.ArrangedTableId = a.Id and s.IsLastState and s.IsStopTime)", billId));
        }

        /// <summary>
        /// How often the bill was printed as settled.
        /// </summary>
        public int GetPayBillPrintCount(Guid billId)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Meal_BillPrintLogs where BillId = @p0", billId));
        }
    }
}
